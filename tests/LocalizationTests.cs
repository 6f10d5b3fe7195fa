/*
 * Checks LocalizationManager's texts. Every LString key must give non-empty text in six languages,
 * an unknown language falls back to English and an unknown key gives an empty string. A second
 * test sets a German UI culture and compares garage labels with the texts in upper, lower and
 * capitalised case.
 */
using System.Globalization;
using System.Reflection;
using Xunit;

public class LocalizationTests {
	[Fact]
	public void EveryKeyHasATextInAllSixLanguagesAndUnknownsFallBack () {
		foreach (string language in new[] { "English", "German", "French", "Spanish", "Portuguese", "Italian" }) {
			LocalizationManager.i.init (language);
			// Static fields are read by reflection, so any key added to LString is covered.
			foreach (FieldInfo key in typeof (LString).GetFields ()) {
				Assert.NotEqual ("", LocalizationManager.i.GetText ((string)key.GetValue (null)));
			}
		}
		LocalizationManager.i.init ("German");
		Assert.Equal ("de", LocalizationManager.i.GetText ("lang_id"));
		LocalizationManager.i.init ("Klingon");
		Assert.Equal ("en", LocalizationManager.i.GetText ("lang_id"));
		Assert.Equal ("", LocalizationManager.i.GetText ("NO_SUCH_TEXT"));
	}

	[Fact]
	public void LabelsAreInTheMachinesLanguageInTheirLetterCase () {
		CultureInfo machine = CultureInfo.CurrentUICulture;
		// The machine's culture is restored in finally, so a failing assert cannot leave later
		// tests on German.
		try {
			CultureInfo.CurrentUICulture = new CultureInfo ("de-DE");
			Play.StartInGarage ();
			Play.Frames (3);
			Assert.Equal ("de", LocalizationManager.i.GetText ("lang_id"));
			Assert.Equal (LocalizationManager.i.GetText ("RECORD").ToUpper (), Play.Text ("record/label"));
			Assert.Equal (LocalizationManager.i.GetText ("WHEELS").ToLower (), Play.Text ("btn_wheels/label"));
			string paint = LocalizationManager.i.GetText ("PAINT").ToLower ();
			Assert.Equal (char.ToUpper (paint [0]) + paint.Substring (1), Play.Text ("btn_paint/label"));
		} finally {
			CultureInfo.CurrentUICulture = machine;
		}
	}
}
