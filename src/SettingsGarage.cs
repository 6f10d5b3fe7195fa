/*
 * Garage music and sound toggles: Awake syncs the buttons with X.i, and each click flips the flag,
 * applies it and saves settings at once.
 */
using UnityEngine;

public class SettingsGarage : UIItem
{
	public tk2dUIToggleButton btnMusic, btnSound;

	// Use this for initialization
	void Awake ()
	{
		Init();
		
		btnMusic.IsOn = X.i.music;
		
		btnSound.IsOn = X.i.sounds;
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	public void MusicClick ()
	{
		X.i.music = !X.i.music;
		btnMusic.IsOn = X.i.music;
		
		if (X.i.music)
			X.i.ResumeMusic();
		else
			X.i.StopMusic();
		X.i.SaveSettings();
	}
	
	public void SoundsClick ()
	{
		X.i.sounds = !X.i.sounds;
		btnSound.IsOn = X.i.sounds;
		
		X.i.fabricPrefab.SetActive(X.i.sounds);
		X.i.SaveSettings();
	}
}
