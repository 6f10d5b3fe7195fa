/*
 * Fills the sibling tk2dTextMesh in Start with the localized string for StringID, turning literal
 * backslash-n sequences into line breaks and applying the chosen letter case.
 */
using UnityEngine;

public class SetLocalizedText : MonoBehaviour {

	public string StringID;
	public Letters letters = Letters.UPPER_FIRST;
	
	// Use this for initialization
	void Awake () {
		
	}
	
	void Start () {
		if (letters == Letters.UPPER_CASE) {
			GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToUpper();
		} else if (letters == Letters.LOWER_CASE) {
			GetComponent<tk2dTextMesh>().text = LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower();
		} else if (letters == Letters.UPPER_FIRST) {
			// Lowercased first because ToTitleCase leaves all-caps words as they are; "GOLD RACE"
			// becomes "Gold Race".
			GetComponent<tk2dTextMesh>().text = System.Threading.Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase( LocalizationManager.i.GetText(StringID).Replace("\\n", "\n").ToLower() );
		}
	}
}
