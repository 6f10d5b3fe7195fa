using UnityEngine;
using System.Collections;

/// <summary>
/// The game's manager, on the start object: holds the state every script shares through X.i, the
/// saved progress and settings and the price tables, and switches between the garage and the race.
/// </summary>
public class X : MonoBehaviour {
	public static X i;

	public GameObject garagePrefab;
	public GameObject gamePrefab;
	public GameObject tutorialScreenPrefab;
	public GameObject obj2DCam;
	public GameObject fabricPrefab;
	public AudioClip[] musicClips;
	public GameObject[] prefabCars;
	[HideInInspector ]public PlayerCar[] playerPrefabCars;
	[HideInInspector ]public PlayerCarData[] playerCars;
	[HideInInspector ]public Garage garageScript;
	[HideInInspector ]public Game gameScript;

	[HideInInspector ]public int carSelected;
	public RaceMode gameMode = RaceMode.ENDLESS;
	[HideInInspector ]public int gameLocation;
	[HideInInspector ]public int league = 1;
	[HideInInspector ]public int tutorialStep = -1;
	[HideInInspector ]public bool tutorialActive;
	[HideInInspector ]public int coins;
	[HideInInspector ]public int bestScoreMode0;
	public QualityMode quality = QualityMode.HIGH;
	[HideInInspector ]public bool music = true;
	[HideInInspector ]public bool sounds = true;
	[HideInInspector ]public bool swipe;
	[HideInInspector ]public int acc;
	[HideInInspector ]public float steering;
	[HideInInspector ]public float accCalibarationVal;
	[HideInInspector ]public bool blockedInput;
	[HideInInspector ]public bool gamePaused;

	// A race car's speed is defaultCarSpeed at speed level 3, and upgradeSpeedStep more for each
	// level above it.
	public int defaultCarSpeed = 45;
	public int upgradeSpeedStep = 3;

	// Prices by car, by upgrade level, by rim set (rim id - 1), by palette colour and by league.
	public int[] carPrice = {4000, 9000, 16000, 25000, 36000, 50000, 70000, 95000};
	public int[] upgradePrice = {50, 100, 150, 250, 400, 600, 900, 1300, 1800, 2500};
	public int[] upgradeNitroPrice = {40, 80, 120, 200, 320, 480, 720, 1000, 1400, 2000};
	public int[] rimsPrice = {0, 300, 600, 1000, 1500};
	public int[] colorPrice = {0, 150, 200, 250, 300, 400, 500, 750};
	public int[] entryFee = {100, 250, 500, 1000};
	public int[] firstPrize = {400, 1000, 2000, 4000};
	[HideInInspector ]public int[,] racePrize = new int[4, 5];

	[HideInInspector ]public bool[,] palette1Owned, palette2Owned, palette3Owned, palette4Owned;
	[HideInInspector ]public bool[,] rimsOwned;

	AudioSource soundSource;
	AudioSource musicSource;

	void Awake(){
		i = this;
		soundSource = gameObject.AddComponent<AudioSource> ();
		musicSource = gameObject.AddComponent<AudioSource> ();
		musicSource.loop = true;
		playerPrefabCars = new PlayerCar[prefabCars.Length];
		for (int n = 0; n < prefabCars.Length; n++) {
			playerPrefabCars [n] = prefabCars [n].GetComponent<PlayerCar> ();
		}
		music = PlayerPrefs.GetInt ("music", 1) == 1;
		sounds = PlayerPrefs.GetInt ("sounds", 1) == 1;
		fabricPrefab.SetActive (sounds);
		LoadGame ();
		UpdateRacePrize ();
		LocalizationManager.i.init (LocalizationManager.GetApplicationSystemLanguage ().ToString ());

		// The first run starts with the race tutorial, which opens the garage when it ends.
		if (!SaveGetBool ("T_1")) {
			tutorialStep = 1;
			gameMode = RaceMode.ENDLESS;
			league = 1;
			StartGame ();
		} else {
			tutorialStep = -1;
			StartGarage ();
		}
	}

	/// <summary>
	/// Reads the progress back under the keys the scripts write. Nothing saved yet means a first run,
	/// whose defaults are written first: car 0 owned, rims 1 and palette colour 0 owned on every car,
	/// and a best time of 99 for each league, which the garage shows as no time yet.
	/// </summary>
	void LoadGame(){
		int cars = prefabCars.Length;
		if (!PlayerPrefs.HasKey ("coins")) {
			PlayerPrefs.SetInt ("coins", 0);
			SaveSetBool ("playerCars[0].owned", true);
			for (int n = 0; n < cars; n++) {
				PlayerPrefs.SetInt ("playerCars[" + n + "].rimsSelected", 1);
				SaveSetBool ("rimsOwned[" + n + ",0]", true);
				for (int p = 1; p <= 4; p++) {
					SaveSetBool ("palette" + p + "Owned[" + n + ",0]", true);
				}
			}
			for (int l = 1; l <= 4; l++) {
				PlayerPrefs.SetFloat ("league_time_" + l, 99);
			}
		}
		coins = PlayerPrefs.GetInt ("coins");
		bestScoreMode0 = PlayerPrefs.GetInt ("bestScoreEndless");
		playerCars = new PlayerCarData[cars];
		for (int n = 0; n < cars; n++) {
			string car = "playerCars[" + n + "].";
			playerCars [n] = new PlayerCarData ();
			playerCars [n].owned = SaveGetBool (car + "owned");
			playerCars [n].upgradeSpeed = PlayerPrefs.GetInt (car + "upgradeSpeed");
			playerCars [n].upgradeHandling = PlayerPrefs.GetInt (car + "upgradeHandling");
			playerCars [n].upgradeNitro = PlayerPrefs.GetInt (car + "upgradeNitro");
			playerCars [n].rimsSelected = PlayerPrefs.GetInt (car + "rimsSelected");
			playerCars [n].palette1Selected = PlayerPrefs.GetInt (car + "palette1Selected");
			playerCars [n].palette2Selected = PlayerPrefs.GetInt (car + "palette2Selected");
			playerCars [n].palette3Selected = PlayerPrefs.GetInt (car + "palette3Selected");
			playerCars [n].palette4Selected = PlayerPrefs.GetInt (car + "palette4Selected");
			playerCars [n].colorBody = LoadColor (car + "colorBody");
			playerCars [n].colorBody2 = LoadColor (car + "colorBody2");
			playerCars [n].colorGlass = LoadColor (car + "colorGlass");
			playerCars [n].colorRims = LoadColor (car + "colorRims");
		}
		palette1Owned = LoadOwned ("palette1Owned", colorPrice.Length);
		palette2Owned = LoadOwned ("palette2Owned", colorPrice.Length);
		palette3Owned = LoadOwned ("palette3Owned", colorPrice.Length);
		palette4Owned = LoadOwned ("palette4Owned", colorPrice.Length);
		rimsOwned = LoadOwned ("rimsOwned", rimsPrice.Length);
	}

	bool[,] LoadOwned(string name, int count){
		bool[,] owned = new bool[prefabCars.Length, count];
		for (int n = 0; n < owned.GetLength (0); n++) {
			for (int c = 0; c < count; c++) {
				owned [n, c] = SaveGetBool (name + "[" + n + "," + c + "]");
			}
		}
		return owned;
	}

	void SaveOwned(string name, bool[,] owned){
		for (int n = 0; n < owned.GetLength (0); n++) {
			for (int c = 0; c < owned.GetLength (1); c++) {
				SaveSetBool (name + "[" + n + "," + c + "]", owned [n, c]);
			}
		}
	}

	// A colour no car has saved yet is white, palette colour 0.
	Color LoadColor(string key){
		return new Color (PlayerPrefs.GetFloat (key + ".r", 1), PlayerPrefs.GetFloat (key + ".g", 1), PlayerPrefs.GetFloat (key + ".b", 1), PlayerPrefs.GetFloat (key + ".a", 1));
	}

	void SaveColor(string key, Color color){
		PlayerPrefs.SetFloat (key + ".r", color.r);
		PlayerPrefs.SetFloat (key + ".g", color.g);
		PlayerPrefs.SetFloat (key + ".b", color.b);
		PlayerPrefs.SetFloat (key + ".a", color.a);
	}

	public void SaveGame(){
		PlayerPrefs.SetInt ("coins", coins);
		for (int n = 0; n < playerCars.Length; n++) {
			string car = "playerCars[" + n + "].";
			SaveSetBool (car + "owned", playerCars [n].owned);
			PlayerPrefs.SetInt (car + "upgradeSpeed", playerCars [n].upgradeSpeed);
			PlayerPrefs.SetInt (car + "upgradeHandling", playerCars [n].upgradeHandling);
			PlayerPrefs.SetInt (car + "upgradeNitro", playerCars [n].upgradeNitro);
			PlayerPrefs.SetInt (car + "rimsSelected", playerCars [n].rimsSelected);
			PlayerPrefs.SetInt (car + "palette1Selected", playerCars [n].palette1Selected);
			PlayerPrefs.SetInt (car + "palette2Selected", playerCars [n].palette2Selected);
			PlayerPrefs.SetInt (car + "palette3Selected", playerCars [n].palette3Selected);
			PlayerPrefs.SetInt (car + "palette4Selected", playerCars [n].palette4Selected);
			SaveColor (car + "colorBody", playerCars [n].colorBody);
			SaveColor (car + "colorBody2", playerCars [n].colorBody2);
			SaveColor (car + "colorGlass", playerCars [n].colorGlass);
			SaveColor (car + "colorRims", playerCars [n].colorRims);
		}
		SaveOwned ("palette1Owned", palette1Owned);
		SaveOwned ("palette2Owned", palette2Owned);
		SaveOwned ("palette3Owned", palette3Owned);
		SaveOwned ("palette4Owned", palette4Owned);
		SaveOwned ("rimsOwned", rimsOwned);
	}

	public void SaveSettings(){
		SaveSetBool ("music", music);
		SaveSetBool ("sounds", sounds);
	}

	public static void SaveSetBool(string key, bool value){
		PlayerPrefs.SetInt (key, value ? 1 : 0);
	}

	public static bool SaveGetBool(string key){
		return PlayerPrefs.GetInt (key) == 1;
	}

	/// <summary>
	/// racePrize [league - 1, position - 1]: the first prize falls by place, and a league already
	/// won pays a third of it.
	/// </summary>
	public void UpdateRacePrize(){
		float[] positionShare = {1f, 0.5f, 0.3f, 0.2f, 0.1f};
		for (int l = 0; l < 4; l++) {
			int prize = SaveGetBool ("LEAGUE_" + (l + 1) + "_WIN") ? firstPrize [l] / 3 : firstPrize [l];
			for (int p = 0; p < 5; p++) {
				racePrize [l, p] = Mathf.RoundToInt (prize * positionShare [p]);
			}
		}
	}

	/// <summary>
	/// As a scene load does, the garage comes in the next frame, once the caller has finished: the
	/// race tutorial's last screen counts its step on before the garage's tutorial sets its own.
	/// </summary>
	public void StartGarage(){
		StartCoroutine (LoadGarage ());
	}

	IEnumerator LoadGarage(){
		yield return null;
		if (gameScript != null) {
			Destroy (gameScript.gameObject);
		}
		// The garage sets garageScript itself, in its Awake.
		Instantiate (garagePrefab, Vector3.zero, Quaternion.identity);
	}

	/// <summary>
	/// Also called from the result screen, where time has slowed to 0. As a scene load does, the
	/// old garage and race go at the end of this frame and the race comes in the next, once every
	/// handler of the click has finished.
	/// </summary>
	public void StartGame(){
		if (garageScript != null) {
			Destroy (garageScript.gameObject);
		}
		if (gameScript != null) {
			Destroy (gameScript.gameObject);
		}
		SetTimeScale (1);
		gamePaused = false;
		StartCoroutine (LoadRace ());
	}

	IEnumerator LoadRace(){
		yield return null;
		gameScript = (Instantiate (gamePrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<Game> ();
	}

	public void AddTutorialScreen(TutorialProperties props){
		(Instantiate (tutorialScreenPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<TutorialScreen> ().SetTutorialScreen (props);
	}

	/// <summary>
	/// The chained screens open one after another, each when the one before it closes.
	/// </summary>
	public void AddTutorialScreen(TutorialProperties props, params TutorialProperties[] chain){
		(Instantiate (tutorialScreenPrefab, Vector3.zero, Quaternion.identity) as GameObject).GetComponent<TutorialScreen> ().SetTutorialScreen (props, chain);
	}

	public void PlaySND(AudioClip clip, float volume){
		if (sounds) {
			soundSource.PlayOneShot (clip, volume);
		}
	}

	/// <summary>
	/// Track 0 is the garage's, location + 1 a race's.
	/// </summary>
	public void PlayMusic(int track){
		musicSource.clip = musicClips [track];
		ResumeMusic ();
	}

	public void StopMusic(){
		musicSource.Stop ();
	}

	public void ResumeMusic(){
		if (music) {
			musicSource.Play ();
		}
	}

	/// <summary>
	/// Minutes, seconds and hundredths, such as 1:05.30 for 65.3.
	/// </summary>
	public string FormatFloatToRaceTime(float seconds){
		int hundredths = Mathf.RoundToInt (seconds * 100);
		return hundredths / 6000 + ":" + (hundredths / 100 % 60).ToString ("00") + "." + (hundredths % 100).ToString ("00");
	}

	public void EnableUIInput(bool on){
		tk2dUIManager.Instance.InputEnabled = on;
	}

	public static void SetTimeScale(float t){
		Time.timeScale = t;
	}

	/// <summary>
	/// Waits in real time, for screens that run while the time scale is near 0.
	/// </summary>
	public static IEnumerator WaitForUnscaledSeconds(float seconds){
		float time = 0;
		while (time < seconds) {
			yield return null;
			time += Time.unscaledDeltaTime;
		}
	}
}
