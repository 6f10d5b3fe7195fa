/*
 * Loads translated strings from an XML resource into one dictionary per language code and returns
 * text by ID for the current language. The order is init first: it creates the outer dictionary,
 * calls initStrings to fill it, and then maps a Unity language name to a code. initStrings reads
 * the field named after each code from every deserialized node by reflection, so the node type
 * needs a public string field for each entry in languages. GetApplicationSystemLanguage asks
 * Android for the default locale's language name in English and parses it into SystemLanguage.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Reflection;

public class LocalizationManager {

	public static LocalizationManager instance;

	private Dictionary<string, Dictionary<string, string>> localizedContent;

	/// <summary>
	/// These codes must match the field names on the XML node type and the values in
	/// unityLanguages.
	/// </summary>
	private string[] languages = {"en", "de", "fr", "es", "pt", "it"};
	private Dictionary<string, string> unityLanguages = new Dictionary<string, string>();

	/// <summary>
	/// Stays "en" until init picks a language.
	/// </summary>
	private string _currentLanguage = "en";

	public LocalizationManager () {
		unityLanguages.Add ("English", "en");
		unityLanguages.Add ("German", "de");
		unityLanguages.Add ("French", "fr");
		unityLanguages.Add ("Spanish", "es");
		unityLanguages.Add ("Portuguese", "pt");
		unityLanguages.Add ("Italian", "it");
	}

	/// <summary>
	/// Lazily creates the shared instance on first access.
	/// </summary>
	public static LocalizationManager i {
		get{
			if(instance == null){
				instance = new LocalizationManager();
			}

			return instance;
		}
	}

	public string GetText (string ID) {
		try {
			// A missing language or ID throws KeyNotFoundException, which is turned into an empty
			// string.
			return localizedContent[_currentLanguage][ID];
		} catch (KeyNotFoundException e) {
			return string.Empty;
		}
	}

	public void initStrings () {
		XmlSerializer xmlser = new XmlSerializer(typeof(XMLLocalizedStringContainer));
		TextAsset ta = Resources.Load("localized_texts/LStrings") as TextAsset;
		Stream stream = new MemoryStream(ta.bytes, false);
		XMLLocalizedStringContainer container = xmlser.Deserialize(stream) as XMLLocalizedStringContainer;
		stream.Close();

		for(int i = 0;i < languages.Length;i++){
			Dictionary<string, string> tmp = new Dictionary<string, string>();

			string lang = languages[i];
			// A duplicate node id makes Add throw, which ends the load.
			for(int n = 0;n < container.xmlLocalizedStringNodes.Count;n++){
				System.Type myType = container.xmlLocalizedStringNodes[n].GetType();
				FieldInfo myFieldInfo = myType.GetField(lang);
				string loc = (string) myFieldInfo.GetValue(container.xmlLocalizedStringNodes[n]);

				tmp.Add(container.xmlLocalizedStringNodes[n].id, loc);
			}

			// Calling initStrings a second time without init throws here, because the language key
			// already exists.
			localizedContent.Add(lang, tmp);
		}
	}

	public static SystemLanguage GetApplicationSystemLanguage () {
		string locale = "English";

		try{
			// AndroidJavaClass - Bind to java classes
			AndroidJavaClass javaLocale = new AndroidJavaClass("java/util/Locale");
			// Call a static Method
			AndroidJavaObject aLocale = javaLocale.CallStatic<AndroidJavaObject>("getDefault");
			AndroidJavaObject USLocale = javaLocale.GetStatic<AndroidJavaObject>("US");
			// Passing the US locale gives the English name, such as "German", which matches a
			// SystemLanguage member name.
			locale = aLocale.Call<string> ("getDisplayLanguage", USLocale).ToString ();
		}catch (System.Exception e) {
			//Non-Android platforms return here, as they have no java Locale class
			return Application.systemLanguage;
		}

		SystemLanguage systemLanguage;
		try
		{
			// For example, "German" parses to SystemLanguage.German, and a name with no matching
			// member becomes Unknown.
			systemLanguage = (SystemLanguage) System.Enum.Parse(typeof(SystemLanguage), locale);
		}
		catch (System.Exception)
		{
			systemLanguage = SystemLanguage.Unknown;
		}

		return systemLanguage;
	}

	public void init (string currentLanguage) {
		localizedContent = new Dictionary<string, Dictionary<string, string>> ();

		initStrings();

		string tmp = string.Empty;
		// The argument is a Unity language name, not a code: "French" gives "fr", and any unlisted
		// name such as "Japanese" falls back to "en".
		if(unityLanguages.TryGetValue(currentLanguage, out tmp))
			_currentLanguage = tmp;
		else
			_currentLanguage = "en";
	}


}
