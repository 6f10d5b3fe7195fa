/*
 * Pause window: Awake picks the mode or league icon and syncs the toggles, enabling it marks the
 * game paused, and Escape (unless input is blocked) or Close shuts it.
 */
using UnityEngine;
using System.Collections;

public class SettingsScript : MonoBehaviour
{	
	public tk2dSprite modeIcon;
	
	public tk2dAlphaControl btnQuit, btnContinue;
	
	public tk2dUIToggleButton btnMusic, btnSound;
	
	tk2dAlphaControl alphaControl;
	
	Animation anim;
	
	int maxSteering = 4;
	int maxAcc = 1;
	
	// Use this for initialization
	void Awake ()
	{
		if (X.i.gameMode == RaceMode.ENDLESS) {
			modeIcon.SetSprite("endless");
		} else if (X.i.gameMode == RaceMode.RACE) {
		
			if (X.i.league == 1) {
				modeIcon.SetSprite("race_bronze");
			} else if (X.i.league == 2) {
				modeIcon.SetSprite ("race_silver");
			} else if (X.i.league == 3) {
				modeIcon.SetSprite ("race_gold");
			} else if (X.i.league == 4) {
				modeIcon.SetSprite ("race_platinum");
			}
		}
		
		btnMusic.IsOn = X.i.music;
		
		btnSound.IsOn = X.i.sounds;
		
		alphaControl = GetComponent<tk2dAlphaControl>();
		alphaControl.initLists();
		
		anim = GetComponent<Animation>();
	}
	
	void OnEnable() {
		alphaControl.setAlpha(1f);
		X.i.gamePaused = true;
	}
	
	void OnDisable() {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape) && !X.i.blockedInput)
		{
			Close();
		}
	}
	
	/// <summary>
	/// Unlike the garage toggles these clicks don't save; CloseWindow saves once when the window
	/// shuts.
	/// </summary>
	public void MusicClick ()
	{
		X.i.music = !X.i.music;
		btnMusic.IsOn = X.i.music;
		
		if (X.i.music)
			X.i.ResumeMusic();
		else
			X.i.StopMusic();
	}
	
	public void SoundsClick ()
	{
		X.i.sounds = !X.i.sounds;
		btnSound.IsOn = X.i.sounds;
		
		X.i.fabricPrefab.SetActive(X.i.sounds);
		
		
	}
	
	public void Close()
	{
		StartCoroutine(CloseWindow());
		X.SetTimeScale(1f);
	}
	
	/// <summary>
	/// gamePaused clears one frame after the close request, then the time scale is reset again and
	/// the window is deactivated.
	/// </summary>
	IEnumerator CloseWindow() {
		X.i.SaveSettings();
		
		yield return null;
		X.i.gamePaused = false;
		
		X.SetTimeScale(1f);
		
		gameObject.SetActive(false);
	}
}
