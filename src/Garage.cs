/*
 * Runs the garage screen. It instantiates the chosen car prefab under this object and turns the
 * camera pivot around it from touch or mouse drags, or slowly on its own when idle. It also lets
 * the player spend the coins held on X.i on cars, rims, colors and stat upgrades. Awake builds the
 * palette, rims and league tables, then either loads the saved car or, when the "T_2" save flag is
 * false, zeroes coins and runs the Tutorial coroutine. LoadCar is the central refresh path, and
 * purchases pass through dialogs whose targets are kept in buyRimsID, buyColorID and selectedPart.
 * Mode and league choices end in SetLocation, which hands carSelected to X.i before calling its
 * StartGame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Garage : MonoBehaviour
{
	public Transform cameraT;
	public GameObject[] tutorialObjects;
	public GameObject carModel;
	public GameObject loadingLabel;
	/// <summary>
	/// PlayerCar component of the current carModel, replaced on every LoadCar; all color and rims
	/// calls in this class act on it.
	/// </summary>
	private PlayerCar carScript;
	/// <summary>
	/// Car part the paint controls act on, set by SelectBody, SelectBody2, SelectGlass or
	/// SelectRims. setColor, ColorOwned and ConfirmBuyColor read it, so it must be set before a
	/// color is picked or bought.
	/// </summary>
	private CarPart selectedPart;
	public tk2dUIToggleButton btnPaint;
	public tk2dUIToggleButton btnWheels;
	public tk2dUIToggleButton btnUpgrade;
	public UIItem paintController;
	public UIItem rimsController;
	public UIItem upgradeController;
	[HideInInspector]
	public List<SetRims> rimsScript ;

	/// <summary>
	/// The four palette arrays each hold eight SetPartColor entries filled by InitColors, where
	/// each entry's index equals its id and the column used in the matching paletteNOwned table.
	/// </summary>
	[HideInInspector]
	public SetPartColor[] palette1color;
	[HideInInspector]
	public SetPartColor[] palette2color;
	[HideInInspector]
	public SetPartColor[] palette3color;
	[HideInInspector]
	public SetPartColor[] palette4color;
	/// <summary>
	/// Index into X.i.prefabCars, playerCars, playerPrefabCars and carPrice. It reaches X.i only in
	/// SetLocation, and the tutorial sets it to -1 so that the first NextCar loads car 0.
	/// </summary>
	[HideInInspector]
	public int carSelected;
	/// <summary>
	/// Zero-based, one less than the rims id given to BuyRims; ConfirmBuyRims adds 1 back when it
	/// stores rimsSelected.
	/// </summary>
	[HideInInspector]
	public int buyRimsID;
	[HideInInspector]
	public int buyColorID;
	/// <summary>
	/// Set true at the start of LoadCar and false again before its one-frame yield; PreviousCar and
	/// NextCar return early while it is true.
	/// </summary>
	private bool loadingCar;
	public GameObject previousCar;
	public GameObject nextCar;
	public tk2dAlphaControl spriteBG;
	public tk2dAlphaControl spriteFG;
	public UIItem UIGameMode;
	public UIItem UIGameLocation;
	public UIItem backBanner;
	private Transform cameraPivotY;
	public Camera cam3D;
	public tk2dSprite splash;
	private bool rotate = false;
	private Vector2 touchPos ;
	private Vector2 lastTouchPos;
	/// <summary>
	/// Sentinel for "no touch" in touchPos and lastTouchPos. RotateModel drags only when
	/// lastTouchPos.x differs from it, so the first frame of a new touch never rotates by the jump
	/// from the old position.
	/// </summary>
	private float NULL = -9999;
	public tk2dTextMesh[] coinsTxt;
	public tk2dTextMesh textRecord0;
	public tk2dAlphaControl lockedCarAlpha;
	public tk2dTextMesh lockedCarPriceValue;

	public AlertDialogScript noMoney;
	public AlertDialogScript buyCar;
	public AlertDialogScript buyRims;
	public AlertDialogScript buyColor;

	public tk2dTextMesh upgradeSpeedText;
	public tk2dTextMesh upgradeHandlingText;
	public tk2dTextMesh upgradeBrakingText;
	
	public Transform rimsTransform;
	public Transform palette1Transform;
	public Transform palette2Transform;
	public Transform palette3Transform;
	public Transform palette4Transform;
	public GameObject btnBplay;
	/// <summary>
	/// btnUpgradeNitro is taken from the "braking/button" child, and UpdatePrices writes the nitro
	/// price into upgradeBrakingText, so the nitro upgrade lives in the braking slot.
	/// </summary>
	private GameObject btnUpgradeSpeed;
	private GameObject btnUpgradeHandling;
	private GameObject btnUpgradeNitro;
	public GameObject[] hideOnTutorial ;
	public SettingsGarage settings ;
	
	public GameObject objEndlessInfo ;
	public GameObject objRaceInfo ;
	public GameObject objEndlessInfoBtn ;
	public GameObject objRaceInfoBtn ;
	
	/// <summary>
	/// All four league arrays use index 0 for league 1. leaguePos holds the saved "league_N" value,
	/// and a value of 1 in one league unlocks the next.
	/// </summary>
	private List<Transform> leagueButtons;
	private int[] leaguePos ;
	private bool[] leagueUnlocked ;
	private List<tk2dSprite> leaguePosIcon ;
	
	/// <summary>
	/// Seconds since the last drag. Awake starts it at 15, the idle threshold in RotateModel, so
	/// auto-rotation begins on the first frame.
	/// </summary>
	private float lastRotation ;
	private float rotationSpeed; 
	private bool showingBG;
	/// <summary>
	/// Kept so StartGame can stop the ShowBG coroutine while showingBG is still true.
	/// </summary>
	private IEnumerator showBG;
	
	void Awake () 
	{
		SetQuality() ;
		X.i.garageScript = this ;
		
		RenderSettings.ambientIntensity = 1.17f ;
		RenderSettings.ambientLight = new Color(0.6392157f, 0.7490196f, 1f) ;
		
		// Each path must exist under upgradeController, because the FindChild result is
		// dereferenced directly.
		btnUpgradeSpeed = upgradeController.transform.FindChild("speed/button").gameObject ;
		btnUpgradeHandling = upgradeController.transform.FindChild("handling/button").gameObject ;
		btnUpgradeNitro = upgradeController.transform.FindChild("braking/button").gameObject ;
		
		lastRotation = 15 ;
		// Both overlay sprites start active at alpha 0; ShowBG then puts the foreground at 1 and
		// fades it out over 0.5 seconds.
		spriteBG.gameObject.SetActive(true) ;
		spriteBG.initLists() ;
		spriteBG.setAlpha(0f)  ;
		spriteFG.gameObject.SetActive(true) ;
		spriteFG.initLists() ;
		spriteFG.setAlpha(0f) ;
		showBG = ShowBG() ;
		StartCoroutine(showBG) ;
		
		lockedCarAlpha.initLists() ;
		lockedCarAlpha.gameObject.SetActive(false) ;
		
		InitRims() ;
		InitColors();
		
		X.i.PlayMusic(0) ;
		// A true "T_2" flag loads the saved car. Otherwise the tutorial setup zeroes coins, marks
		// car 0 unowned with no nitro upgrades, sets tutorialStep to 20 and hides the info
		// buttons, hideOnTutorial objects and both car arrows. No model is loaded on this path
		// until the tutorial calls for one.
		if(X.SaveGetBool("T_2") == true)
		{
			carSelected = X.i.carSelected ;
			StartCoroutine( LoadCar(carSelected) ) ;
		}else{
			X.i.coins = 0 ;
			X.i.playerCars[0].owned = false ;
			X.i.playerCars[0].upgradeNitro = 0 ;
			objEndlessInfoBtn.SetActive(false) ;
			objRaceInfoBtn.SetActive(false) ;
			X.i.tutorialStep = 20 ;
			foreach(GameObject obj in hideOnTutorial)
			{
				obj.SetActive(false) ;
			}
			nextCar.SetActive(false) ;
			previousCar.SetActive(false) ;
			StartCoroutine( Tutorial() ) ;
		}
		InitLeagues() ;
	}
	
	private void SetQuality()
	{
		// Only the two low modes switch the main camera to vertex-lit rendering; other modes keep
		// the rendering path as it is.
		if(X.i.quality == QualityMode.LOW || X.i.quality == QualityMode.LOW_NO_CUBE)
		{
			Camera.main.renderingPath = RenderingPath.VertexLit ;
		}
	}
	
	private void InitLeagues()
	{
		leagueUnlocked = new bool[4] ;
		leaguePos = new int[4] ;
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so an unplayed league reads as position
		// 0.
		leaguePos[0] = PlayerPrefs.GetInt("league_1") ;
		leaguePos[1] = PlayerPrefs.GetInt("league_2") ;
		leaguePos[2] = PlayerPrefs.GetInt("league_3") ;
		leaguePos[3] = PlayerPrefs.GetInt("league_4") ;
		leagueButtons = new List<Transform>() ;
		// Buttons are collected in child order of every name containing "league_". UnlockLeague
		// indexes this list by league, so that order must match leagues 1 to 4 and there must be
		// at least four. The icon list below needs four entries for the same reason.
		foreach(Transform item in transform.FindChild("tk2dCamera/Anchor (MiddleCenter)/game_location"))
		{
			if(item.name.Contains("league_"))
			{
				leagueButtons.Add(item);
			}
		}
		leaguePosIcon = new List<tk2dSprite>() ;
		foreach(Transform item in transform.FindChild("tk2dCamera/Anchor (MiddleCenter)/game_mode/race/ButtonGraphics/gameModeItem"))
		{
			if(item.name.Contains("league_"))
				leaguePosIcon.Add(item.gameObject.GetComponent<tk2dSprite>());
		}
		// Positions above 3 all share sprite "4": position 2 shows "2", while position 7 shows
		// "4".
		for(int i = 0 ; i < 4 ; i++)
		{
			if(leaguePos[i] > 3)
				leaguePosIcon[i].SetSprite("4") ;
			else
				leaguePosIcon[i].SetSprite("" + leaguePos[i]) ;
		}
		
		// League 1 is always open, and each later league opens only when the one before it has a
		// saved position of 1. For example, league_1 = 1 and league_2 = 2 opens leagues 1 and 2
		// but not 3 or 4.
		UnlockLeague(0,true);
		if(leaguePos[0] == 1)
			UnlockLeague(1,true);
		else
			UnlockLeague(1,false);
		if(leaguePos[1] == 1)
			UnlockLeague(2,true);
		else
			UnlockLeague(2,false);
		if(leaguePos[2] == 1)
			UnlockLeague(3,true);
		else
			UnlockLeague(3,false);
	}
	
	/// <summary>
	/// An unlocked button hides its lock overlay and shows the entry fee; a locked one hides the
	/// fee icon and text. Both kinds get their first-prize value from racePrize[id,0] and their
	/// best time.
	/// </summary>
	private void UnlockLeague(int id, bool unlock)
	{
		leagueUnlocked[id] = unlock ;
		if(unlock)
		{
			leagueButtons[id].FindChild("ButtonGraphics/locked").gameObject.SetActive(false) ;
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/entry_btn/txt_locked").gameObject.SetActive(false) ;
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/entry_btn/txt").gameObject.GetComponent<tk2dTextMesh>().text = "" + X.i.entryFee[id] ;
		}else{
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/entry_btn/icon").gameObject.SetActive(false) ;
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/entry_btn/txt").gameObject.SetActive(false) ;
		}
		leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/first_prize/first_prize_value").gameObject.GetComponent<tk2dTextMesh>().text = "" + X.i.racePrize[id,0] ;
		float fastest = PlayerPrefs.GetFloat("league_time_" + (id + 1)) ;
		
		// Only a stored time of exactly 99 shows "---". A missing key reads as 0 and is passed to
		// FormatFloatToRaceTime.
		if(fastest == 99)
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/best_time/best_time_value").gameObject.GetComponent<tk2dTextMesh>().text = "---" ;
		else
			leagueButtons[id].FindChild("ButtonGraphics/gameModeItem/best_time/best_time_value").gameObject.GetComponent<tk2dTextMesh>().text = X.i.FormatFloatToRaceTime(fastest);
	}
	
	private void InitRims()
	{
		rimsScript = new List<SetRims>() ;
		// One SetRims per child, in child order. UpdateRimSelection matches each entry by its id,
		// not by list position.
		foreach(Transform rims in rimsTransform)
		{
			rimsScript.Add(rims.gameObject.GetComponent<SetRims>()) ;
		}
	}
	
	private void InitColors()
	{
		palette1color = new SetPartColor[8] ;
		palette2color = new SetPartColor[8] ;
		palette3color = new SetPartColor[8] ;
		palette4color = new SetPartColor[8] ;
		// Each palette is read from its last child to its first: j = 0 takes child 7 and gets id
		// 0, and j = 7 takes child 0 and gets id 7. Each palette transform is therefore laid out
		// with eight children.
		int i = 0 ;
		for (int j = 0; j < palette1Transform.childCount ; j++) 
		{
			palette1color[i] = palette1Transform.GetChild(7 - j).gameObject.GetComponent<SetPartColor>() ;
			palette1color[i].id = i ;
			i++ ;
		}
		
		i = 0 ;
		for (int j = 0; j < palette2Transform.childCount ; j++) 
		{
			palette2color[i] = palette2Transform.GetChild(7 - j).gameObject.GetComponent<SetPartColor>() ;
			palette2color[i].id = i ;
			i++ ;
		}
		
		i = 0 ;
		for (int j = 0; j < palette3Transform.childCount ; j++) 
		{
			palette3color[i] = palette3Transform.GetChild(7 - j).gameObject.GetComponent<SetPartColor>() ;
			palette3color[i].id = i ;
			i++ ;
		}
		
		i = 0 ;
		for (int j = 0; j < palette4Transform.childCount ; j++) 
		{
			palette4color[i] = palette4Transform.GetChild(7 - j).gameObject.GetComponent<SetPartColor>() ;
			palette4color[i].id = i ;
			i++ ;
		}
	}
	
	void Start () 
	{
		// Found in Start, not Awake, and used every frame by RotateModel.
		cameraPivotY = transform.FindChild("CameraPivotY") ;
		textRecord0.text = "" + X.i.bestScoreMode0  ;
	}
	
	void OnEnable()
	{
	}

	void OnDisable()
	{
	}
	
	private void UpdateInput()
	{
		// The previous frame's position is saved before the new read. The first touch takes
		// priority over the mouse, and releasing both clears rotate and resets both positions to
		// the sentinel.
		lastTouchPos = touchPos  ;
		if(Input.touches.Length > 0)
		{
			touchPos = Input.touches[0].position  ;
		}
		else
		{ 
			if(Input.GetMouseButton(0))
			{
				touchPos = Input.mousePosition ;
			}else{
				rotate = false ;
				touchPos = new Vector2(NULL, NULL);
				lastTouchPos = new Vector2(NULL, NULL);
			}
			
		}
	}
	
	private void RotateModel()
	{
		if(rotate && lastTouchPos.x != NULL)
		{
			// Degrees of turn are deltaTime × horizontal pixel movement × 15, so 20 px at
			// deltaTime 0.02 gives 6 degrees. A drag also restarts the idle timer and the
			// auto-rotation ramp.
			cameraPivotY.Rotate(Vector3.up * Time.deltaTime * (touchPos.x - lastTouchPos.x) * 15 ) ;
			lastRotation = 0 ;
			rotationSpeed = 0 ;
		}else{
			// After more than 15 idle seconds, rotationSpeed grows by deltaTime each frame until
			// it is no longer below 2. At that speed the pivot turns deltaTime × 2 × 10, which is
			// 20 degrees per second.
			lastRotation += Time.deltaTime ;
			if(lastRotation > 15)
			{
				if(rotationSpeed < 2)
				{
					rotationSpeed += Time.deltaTime ;
				}
				cameraPivotY.Rotate(Vector3.up * Time.deltaTime * rotationSpeed * 10 ) ;
			}
		}
	}
	
	void Update()
	{
		UpdateInput() ;
		RotateModel() ;
		
		UpdateCoins();
		
		// Escape steps back through the mode and location panels while either is showing, and
		// quits the app otherwise.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(UIGameLocation.isShowed || UIGameMode.isShowed)
			{
				Back() ;
			}else{
				Application.Quit();
			}
		}
	}
	
	private void UpdateCoins()
	{
		// Coin labels are rewritten every frame from X.i.coins, so purchases and the tutorial
		// count-up show without an explicit refresh.
		for(int i = 0 ; i < coinsTxt.Length ; i++)
		{
			coinsTxt[i].text = "" + X.i.coins ;
		}
	}
	
	public void PreviousCar()
	{
		if(loadingCar)
			return ;
		// carSelected stays within 0 to prefabCars.Length - 1, and UpdateCarSelectors hides
		// whichever arrow points past an end.
		if(carSelected > 0)
		{
			carSelected -- ;
			StartCoroutine(LoadCar(carSelected)) ;
		}
	}
	
	public void NextCar()
	{
		if(loadingCar)
			return ;
		if(carSelected < X.i.prefabCars.Length - 1)
		{
			carSelected ++ ;
			StartCoroutine(LoadCar(carSelected)) ;
		}
	}
	
	private void UpdateCarSelectors()
	{
		nextCar.SetActive(true) ;
		previousCar.SetActive(true) ;
		if(carSelected == X.i.prefabCars.Length - 1)
			nextCar.SetActive(false) ;
		if(carSelected == 0)
			previousCar.SetActive(false) ;
	}
	
	private IEnumerator LoadCar( int id )
	{
		// At tutorialStep 22, loading a car reveals hideOnTutorial entries 2 and 1.
		if(X.i.tutorialStep == 22)
		{
			hideOnTutorial[2].SetActive(true) ;
			hideOnTutorial[1].SetActive(true) ;
		}
		ResetDialogs() ;
		
		loadingCar = true ;
		// The old model is destroyed before the new prefab is instantiated at the origin and
		// parented to this object.
		Destroy(carModel) ;
		
		UpdateCarSelectors() ;
		
		//		Instantiate the car model using the garage script
		carModel = Instantiate(X.i.prefabCars[id], Vector3.zero, Quaternion.identity) as GameObject ;
		carModel.transform.parent = transform ;
		carScript = carModel.GetComponent<PlayerCar>() ;
		
		// Upgrade bars show default stats plus upgrade levels read from PlayerPrefs keys such as
		// "playerCars[2].upgradeSpeed". UpdatePrices and Upgrade read the playerCars fields
		// instead.
		upgradeController.gameObject.GetComponent<UpgradeController>().SetUpgradeValues(X.i.playerPrefabCars[carSelected].defaultSpeed + PlayerPrefs.GetInt("playerCars["+carSelected+"].upgradeSpeed") , X.i.playerPrefabCars[carSelected].defaultHandling + PlayerPrefs.GetInt("playerCars["+carSelected+"].upgradeHandling"), X.i.playerPrefabCars[carSelected].defaultNitro + PlayerPrefs.GetInt("playerCars["+carSelected+"].upgradeNitro")) ;
		
		updateCarMaterials() ;

		loadingCar = false ;
		
		// An owned car shows the play and upgrade buttons. An unowned one shows the lock overlay
		// with its price, force-hides the paint and rims panels and turns their toggles off.
		if(X.i.playerCars[carSelected].owned)
		{
			lockedCarAlpha.gameObject.SetActive(false) ;
			btnBplay.SetActive(true) ;
			btnUpgradeSpeed.SetActive(true) ;
			btnUpgradeHandling.SetActive(true) ;
			btnUpgradeNitro.SetActive(true) ;
			
		}else{
			btnBplay.SetActive(false) ;
			lockedCarPriceValue.text = " " + X.i.carPrice[carSelected] + "$" ;
			lockedCarAlpha.setAlpha(1) ;
			lockedCarAlpha.gameObject.SetActive(true) ;
			StartCoroutine( rimsController.ForceHide() ) ;
			StartCoroutine( paintController.ForceHide() ) ;
			btnUpgradeSpeed.SetActive(false) ;
			btnUpgradeHandling.SetActive(false) ;
			btnUpgradeNitro.SetActive(false) ;
			btnPaint.IsOn = false ;
			btnWheels.IsOn = false ;
			// At tutorialStep -1, an unowned car also opens the upgrades panel with its toggle on.
			if(X.i.tutorialStep == -1)
			{
				btnUpgrade.IsOn = true ;
				ActivateUpgradesMenu() ;
			}
		}
		
		// The price, rims and palette refresh below runs one frame later, after the new model and
		// the coroutines started above have had a frame.
		yield return null ;
		
		UpdatePrices() ;
		// Reapplies the saved rims; for owned rims setRims also writes rimsSelected back to
		// PlayerPrefs.
		setRims(X.i.playerCars[carSelected].rimsSelected) ;
		UpdatePaletteSelection() ;
		UpdateRimSelection() ;
	}
	
	/// <summary>
	/// Puts only the selected part back to its saved palette color, passing false as the last
	/// argument, the value setColor uses for owned colors.
	/// </summary>
	public void SetOwnedColors()
	{
		if(selectedPart == CarPart.BODY)
		{
			carScript.SetPartColor(CarPart.BODY , palette1color[X.i.playerCars[carSelected].palette1Selected].sprite.color, false) ;
		}else if(selectedPart == CarPart.BODY2)
		{
			carScript.SetPartColor(CarPart.BODY2 , palette2color[X.i.playerCars[carSelected].palette2Selected].sprite.color, false) ;
		}else if(selectedPart == CarPart.GLASS)
		{
			carScript.SetPartColor(CarPart.GLASS , palette3color[X.i.playerCars[carSelected].palette3Selected].sprite.color, false) ;
		}else if(selectedPart == CarPart.RIMS)
		{
			carScript.SetPartColor(CarPart.RIMS , palette4color[X.i.playerCars[carSelected].palette4Selected].sprite.color, false) ;
		}
	}
	
	public void SetOwnedRims()
	{
		carScript.SetRims(X.i.playerCars[carSelected].rimsSelected) ;
	}
	
	public void setColor(int id)
	{	
		// An unowned color records buyColorID, opens the buy dialog and previews the color on the
		// model with true, leaving the saved selection alone. An owned color closes any buy
		// dialog, applies the color with false, stores the selection and refreshes the palettes,
		// which also writes them to PlayerPrefs.
		if(!ColorOwned(id))
		{
			buyColorID = id ;
			BuyColorDialog() ;
			
			if(selectedPart == CarPart.BODY)
			{
				carScript.SetPartColor(selectedPart , palette1color[id].sprite.color, true) ;
			}else if(selectedPart == CarPart.BODY2)
			{
				carScript.SetPartColor(selectedPart , palette2color[id].sprite.color, true) ;
			}else if(selectedPart == CarPart.GLASS)
			{
				carScript.SetPartColor(selectedPart , palette3color[id].sprite.color, true) ;
			}else if(selectedPart == CarPart.RIMS)
			{
				carScript.SetPartColor(selectedPart , palette4color[id].sprite.color, true) ;
			}
		}else{
			
			if(buyColor.gameObject.activeInHierarchy)
			{
				buyColor.gameObject.SetActive(false) ;
			}
			if(selectedPart == CarPart.BODY)
			{
				carScript.SetPartColor(selectedPart , palette1color[id].sprite.color, false) ;
				X.i.playerCars[carSelected].palette1Selected = id ;
			}else if(selectedPart == CarPart.BODY2)
			{
				carScript.SetPartColor(selectedPart , palette2color[id].sprite.color, false) ;
				X.i.playerCars[carSelected].palette2Selected = id ;
			}else if(selectedPart == CarPart.GLASS)
			{
				carScript.SetPartColor(selectedPart , palette3color[id].sprite.color, false) ;
				X.i.playerCars[carSelected].palette3Selected = id ;
			}else if(selectedPart == CarPart.RIMS)
			{
				carScript.SetPartColor(selectedPart , palette4color[id].sprite.color, false) ;
				X.i.playerCars[carSelected].palette4Selected = id ;
			}
			
			UpdatePaletteSelection() ;
		}
	}
	
	/// <summary>
	/// Checks only the owned table of selectedPart; any other selectedPart value returns false.
	/// </summary>
	private bool ColorOwned(int id)
	{
		if(selectedPart == CarPart.BODY)
		{
			if(X.i.palette1Owned[carSelected, id])
			{
				return true ;
			}
		}
		if(selectedPart == CarPart.BODY2)
		{
			if(X.i.palette2Owned[carSelected, id])
			{
				return true ;
			}
		}
		if(selectedPart == CarPart.GLASS)
		{
			if(X.i.palette3Owned[carSelected, id])
			{
				return true ;
			}
		}
		if(selectedPart == CarPart.RIMS)
		{
			if(X.i.palette4Owned[carSelected, id])
			{
				return true ;
			}
		}
		return false ;
	}
	
	public void setRims(int id)
	{
		Debug.Log("rims id " + id) ;
		// Rims ids are 1-based, so id 3 checks rimsOwned[car, 2]. Owned rims are applied, stored
		// and saved to PlayerPrefs; unowned rims only change the model.
		if(X.i.rimsOwned[carSelected, id - 1])
		{
			carScript.SetRims(id) ;
			X.i.playerCars[carSelected].rimsSelected = id ;
			PlayerPrefs.SetInt("playerCars["+carSelected+"].rimsSelected" , id) ;
			UpdateRimSelection() ;
		}else{
			carScript.SetRims(id) ;
		}
	}
	
	public void UpdateRimSelection()
	{
		for(int i = 0 ; i < rimsScript.Count ; i++)
		{
			if(rimsScript[i].id == X.i.playerCars[carSelected].rimsSelected)
			{
				rimsScript[i].Select(true) ;
			}else{
				rimsScript[i].Select(false) ;
			}
		}
	}
	
	private void UpdatePaletteSelection()
	{
		Debug.Log("UpdatePaletteSelection()") ;
		// In each palette, unowned colors are locked, and owned ones are selected only when they
		// match the saved index. The column count comes from the owned table's second dimension.
		for(int i = 0 ; i < X.i.palette1Owned.GetLength(1) ; i++)
		{
			if(!X.i.palette1Owned[carSelected,i])
			{
				palette1color[i].Lock() ;
			}else{
				if(X.i.playerCars[carSelected].palette1Selected == i)
				{
					palette1color[i].Select(true) ;
				}else{
					palette1color[i].Select(false) ;
				}
			}
		}
		
		for(int i = 0 ; i < X.i.palette2Owned.GetLength(1) ; i++)
		{
			if(!X.i.palette2Owned[carSelected,i])
			{
				palette2color[i].Lock() ;
			}else{
				if(X.i.playerCars[carSelected].palette2Selected == i)
				{
					palette2color[i].Select(true) ;
				}else{
					palette2color[i].Select(false) ;
				}
			}
		}
		
		for(int i = 0 ; i < X.i.palette3Owned.GetLength(1) ; i++)
		{
			if(!X.i.palette3Owned[carSelected,i])
			{
				palette3color[i].Lock() ;
			}else{
				if(X.i.playerCars[carSelected].palette3Selected == i)
				{
					palette3color[i].Select(true) ;
				}else{
					palette3color[i].Select(false) ;
				}
			}
		}
		
		for(int i = 0 ; i < X.i.palette4Owned.GetLength(1) ; i++)
		{
			if(!X.i.palette4Owned[carSelected,i])
			{
				palette4color[i].Lock() ;
			}else{
				if(X.i.playerCars[carSelected].palette4Selected == i)
				{
					palette4color[i].Select(true) ;
				}else{
					palette4color[i].Select(false) ;
				}
			}
		}
		// Saves the four selected indices for this car on every refresh, so both setColor and
		// ConfirmBuyColor persist through here.
		PlayerPrefs.SetInt("playerCars["+carSelected+"].palette1Selected" , X.i.playerCars[carSelected].palette1Selected) ;
		PlayerPrefs.SetInt("playerCars["+carSelected+"].palette2Selected" , X.i.playerCars[carSelected].palette2Selected) ;
		PlayerPrefs.SetInt("playerCars["+carSelected+"].palette3Selected" , X.i.playerCars[carSelected].palette3Selected) ;
		PlayerPrefs.SetInt("playerCars["+carSelected+"].palette4Selected", X.i.playerCars[carSelected].palette4Selected) ;
	}
	
	public void SelectBody()
	{
		selectedPart = CarPart.BODY ;
	}
	
	public void SelectBody2()
	{
		selectedPart = CarPart.BODY2 ;
	}
	
	public void SelectGlass()
	{
		selectedPart = CarPart.GLASS ;
	}
	
	public void SelectRims()
	{
		selectedPart = CarPart.RIMS ;
	}
	
	/// <summary>
	/// An unowned car opens the buy-car dialog. Otherwise every side panel, settings and both buy
	/// dialogs close, the background fades from its current alpha to 0.8 over 0.5 seconds, and the
	/// mode panel and back banner appear.
	/// </summary>
	public void StartGame()
	{
		if(!X.i.playerCars[carSelected].owned)
		{
			BuyCarDialog() ;
		}else{
			DeactivatePaintMenu() ;
			DeactivateWheelsMenu() ;
			DeactivateUpgradesMenu() ;
			DeactivateSettings() ;
			buyRims.CloseWindow() ;
			buyColor.CloseWindow() ;
			if(showingBG)
			{
				StopCoroutine(showBG) ;
			}
			
			StartCoroutine(UIGameMode.Show()) ;
			StartCoroutine( spriteBG.Fade(spriteBG.GetAlpha(), 0.8f , 0.5f)) ;
			StartCoroutine( backBanner.Show()) ;
		}
	}
	
	public void RotationClick()
	{
		rotate = true ;
	}
	
	public void RotationRelease()
	{
	}
	
	public void PaintClick()
	{
		// While any panel is animating, the toggle's IsOn is inverted and nothing opens or closes.
		// An unowned car forces the toggle off. Each path past those checks ends by hiding the buy
		// dialogs.
		if(paintController.animating || rimsController.animating || upgradeController.animating)
		{
			btnPaint.IsOn = !btnPaint.IsOn;
			return ;
		}
		
		if(!X.i.playerCars[carSelected].owned)
		{
			btnPaint.IsOn = false ;
			return ;
		}
		
		if(btnPaint.IsOn)
		{
			DeactivateWheelsMenu() ;
			DeactivateUpgradesMenu() ;
			DeactivateSettings() ;
			ActivatePaintMenu() ;
			paintController.gameObject.GetComponent<PaintController>().BodyClick() ;
		}else{
			DeactivatePaintMenu() ;
		}
		
		ResetDialogs() ;
	}
	
	public void WheelsClick()
	{
		if(paintController.animating || rimsController.animating || upgradeController.animating)
		{
			btnWheels.IsOn = !btnWheels.IsOn;
			return ;
		}
		
		if(!X.i.playerCars[carSelected].owned)
		{
			btnWheels.IsOn = false ;
			return ;
		}
		
		if(btnWheels.IsOn)
		{
			DeactivatePaintMenu() ;
			DeactivateUpgradesMenu() ;
			DeactivateSettings() ;
			ActivateWheelsMenu() ;
		}else{
			DeactivateWheelsMenu() ;
		}
		
		ResetDialogs() ;
	}
	
	/// <summary>
	/// Ownership is checked before animation here, so an unowned car turns the toggle off even
	/// while a panel is animating.
	/// </summary>
	public void UpgradeClick()
	{
		if(!X.i.playerCars[carSelected].owned)
		{
			btnUpgrade.IsOn = false ;
			return ;
		}
		if(paintController.animating || rimsController.animating || upgradeController.animating)
		{
			btnUpgrade.IsOn = !btnUpgrade.IsOn;
			return ;
		}
		
		if(btnUpgrade.IsOn)
		{
			DeactivatePaintMenu() ;
			DeactivateWheelsMenu() ;
			DeactivateSettings() ;
			ActivateUpgradesMenu() ;
		}else{
			DeactivateUpgradesMenu() ;
		}
		ResetDialogs() ;
	}
	
	private void ActivatePaintMenu()
	{
		StartCoroutine( paintController.Show() ) ;
	}
	
	/// <summary>
	/// Each Deactivate method also turns its toggle off, keeping at most one panel toggle on after
	/// another panel opens.
	/// </summary>
	private void DeactivatePaintMenu()
	{
		StartCoroutine( paintController.Hide() ) ;
		btnPaint.IsOn = false ;
	}
	
	private void ActivateWheelsMenu()
	{
		StartCoroutine( rimsController.Show() ) ;
	}
	
	private void DeactivateWheelsMenu()
	{
		StartCoroutine( rimsController.Hide() ) ;
		btnWheels.IsOn = false ;
	}
	
	private void ActivateUpgradesMenu()
	{
		StartCoroutine( upgradeController.Show() ) ;
	}
	
	private void DeactivateUpgradesMenu()
	{
		StartCoroutine( upgradeController.Hide() ) ;
		btnUpgrade.IsOn = false ;
	}
	
	public void SetGameMode1()
	{
		SetGameMode(RaceMode.ENDLESS) ;
	}
	
	/// <summary>
	/// SetGameMode acts only on ENDLESS and RACE, so CHASE just stores the mode.
	/// </summary>
	public void SetGameMode2()
	{
		SetGameMode(RaceMode.CHASE) ;
	}
	
	public void SetGameMode3()
	{
		SetGameMode(RaceMode.RACE) ;
	}
	
	public void SetLeague1()
	{
		StartLeague(1) ;
	}
	
	public void SetLeague2()
	{
		StartLeague(2) ;
	}
	
	public void SetLeague3()
	{
		StartLeague(3) ;
	}
	
	public void SetLeague4()
	{
		StartLeague(4) ;
	}
	
	/// <summary>
	/// League numbers are 1-based, and arrays are indexed with league - 1. A locked league with
	/// enough coins does nothing and shows no dialog. The fee is saved to PlayerPrefs before the
	/// race starts.
	/// </summary>
	private void StartLeague(int league)
	{
		if(X.i.coins >= X.i.entryFee[league - 1])
		{
			if(leagueUnlocked[league - 1])
			{
				// Every league race uses location 1, and the reduced coin total is saved under
				// "coins" before the race starts. For example, 500 coins with a 300 fee leaves
				// 200.
				X.i.coins -= X.i.entryFee[league - 1] ;
				PlayerPrefs.SetInt("coins" , X.i.coins) ;
				X.i.league = league ;
				SetLocation(1) ;
			}
		}else
			NoMoneyDialog() ;
	}
	
	public void SetLocation1()
	{
		SetLocation(0) ;
	}
	
	public void SetLocation2()
	{
		SetLocation(1) ;
	}
	
	public void SetLocation3()
	{
		SetLocation(2) ;
	}
	
	public void SetLocation4()
	{
		SetLocation(3) ;
	}
	
	private void SetGameMode(RaceMode mode)
	{
		X.i.gameMode = mode ;
		// ENDLESS starts at once at location 1. RACE opens the location panel, whose SetLocation1
		// to SetLocation4 map to locations 0 to 3.
		if(X.i.gameMode == RaceMode.ENDLESS)
		{
			StartCoroutine(UIGameMode.ForceHide()) ;
			SetLocation(1) ;
		}else if(X.i.gameMode == RaceMode.RACE)
		{
			StartCoroutine(UIGameMode.ForceHide()) ;
			StartCoroutine(UIGameLocation.Show()) ;
		}
	}
	
	public void Back()
	{
		// Location panel steps back to the mode panel; mode panel steps back to the garage,
		// clearing the background and hiding the banner. With neither showing, nothing happens.
		if(UIGameLocation.isShowed)
		{
			StartCoroutine(UIGameLocation.ForceHide()) ;
			StartCoroutine(UIGameMode.Show()) ;
		}else if(UIGameMode.isShowed)
		{
			StartCoroutine(UIGameMode.ForceHide()) ;
			spriteBG.setAlpha(0f) ;
			StartCoroutine( backBanner.ForceHide()) ;
		}
	}
	
	private void SetLocation(int location)
	{
		X.i.gameLocation = location ;
		X.i.carSelected = carSelected ;
		X.i.StartGame() ;
	}
	
	/// <summary>
	/// showingBG is cleared one frame after the fade coroutine starts, so StopCoroutine in
	/// StartGame only applies during that frame, and the fade runs as its own coroutine.
	/// </summary>
	private IEnumerator ShowBG()
	{
		splash.gameObject.SetActive(false) ;
		spriteFG.setAlpha(1) ;
		showingBG = true ;
		StartCoroutine(spriteFG.Fade(1f , 0f, 0.5f)) ;
		yield return null ;
		showingBG = false ;
	}
	
	public void updateCarMaterials()
	{
		// Outside HIGH quality the body color is multiplied by 1.5 on all four channels, alpha
		// included, so a channel of 0.4 becomes 0.6.
		carScript.carBody.material.color = X.i.playerCars[carSelected].colorBody * (X.i.quality == QualityMode.HIGH ? 1 : 1.5f) ;
		carScript.carBody2.material.color = X.i.playerCars[carSelected].colorBody2 ;
		carScript.carGlass.material.color = X.i.playerCars[carSelected].colorGlass ;
		carScript.rimsColor = X.i.playerCars[carSelected].colorRims ;
		carScript.UpdateRimsColor() ;
	}
	
	/// <summary>
	/// Returns at once for an owned car. A sale sets rims 1, saves, fades the lock overlay out over
	/// 0.3 seconds and shows the play and upgrade buttons.
	/// </summary>
	public void BuyCar()
	{
		if(X.i.playerCars[carSelected].owned)
		{
			return ;
		}
		if(X.i.coins >= X.i.carPrice[carSelected])
		{
			X.i.coins -= X.i.carPrice[carSelected] ;
			X.i.playerCars[carSelected].owned = true ;
			X.i.playerCars[carSelected].rimsSelected = 1 ;
			X.i.SaveGame() ;
			
			StartCoroutine(lockedCarAlpha.Fade(lockedCarAlpha.GetAlpha(), 0 , 0.3f)) ;
			btnBplay.SetActive(true) ;
			btnUpgradeSpeed.SetActive(true);
			btnUpgradeHandling.SetActive(true);
			btnUpgradeNitro.SetActive(true) ;
			
		}else{
			NoMoneyDialog() ;
		}
	}
	
	public void NoMoneyDialog()
	{
		// An already open dialog is disabled and enabled again rather than left as it is.
		if(noMoney.gameObject.activeInHierarchy)
		{
			noMoney.gameObject.SetActive(false) ;
		}
		noMoney.gameObject.SetActive(true) ;
	}
	
	public void BuyCarDialog()
	{
		if(buyCar.gameObject.activeInHierarchy)
		{
			buyCar.gameObject.SetActive(false) ;
		}
		buyCar.gameObject.SetActive(true) ;
	}
	
	public void BuyColorDialog()
	{
		// Every part uses the same colorPrice table, indexed by the id stored in buyColorID.
		buyColor.alertText[0].text = " " + X.i.colorPrice[buyColorID] + "$" ;
		buyColor.gameObject.SetActive(true) ;
	}
	
	public void UpdatePrices()
	{
		// Level is default plus upgrades and indexes the price table; when the level reaches the
		// car's maximum, the label shows "MAX.". With defaultSpeed 2, upgradeSpeed 1 and maxSpeed
		// 5, the label shows upgradePrice[3].
		if(X.i.playerPrefabCars[carSelected].defaultSpeed + X.i.playerCars[carSelected].upgradeSpeed < X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxSpeed)
		{
			upgradeSpeedText.text = "" + X.i.upgradePrice[X.i.playerPrefabCars[carSelected].defaultSpeed + X.i.playerCars[carSelected].upgradeSpeed] + "$" ;
		}else{
			upgradeSpeedText.text = "MAX." ;
		}
		
		if(X.i.playerPrefabCars[carSelected].defaultHandling + X.i.playerCars[carSelected].upgradeHandling < X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxHandling)
		{
			upgradeHandlingText.text = "" + X.i.upgradePrice[X.i.playerPrefabCars[carSelected].defaultHandling + X.i.playerCars[carSelected].upgradeHandling] + "$" ;
		}else{
			upgradeHandlingText.text = "MAX." ;
		}
		
		if(X.i.playerPrefabCars[carSelected].defaultNitro + X.i.playerCars[carSelected].upgradeNitro < X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxNitro)
		{
			upgradeBrakingText.text = "" + X.i.upgradeNitroPrice[X.i.playerPrefabCars[carSelected].defaultNitro + X.i.playerCars[carSelected].upgradeNitro] + "$" ;
		}else{
			upgradeBrakingText.text = "MAX." ;
		}
	}
	
	/// <summary>
	/// part 0 is speed, 1 is handling and 2 is nitro. Returns false without a dialog when the part
	/// is already at max. Any other part number, or too few coins, opens the no-money dialog.
	/// </summary>
	public bool Upgrade(int part)
	{
		bool success = false ;
		int level = 0 ;
		// Worked case: speed level 3, upgradePrice[3] = 400 and 1000 coins leaves 600 coins,
		// raises upgradeSpeed by 1 and saves. The label then shows upgradePrice[4].
		if(part == 0)
		{
			level = X.i.playerPrefabCars[carSelected].defaultSpeed + X.i.playerCars[carSelected].upgradeSpeed ;
			if(level >= X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxSpeed)
			{
				return false ;
			}
			if(X.i.coins >= X.i.upgradePrice[level])
			{
				X.i.coins -= X.i.upgradePrice[level] ;
				X.i.playerCars[carSelected].upgradeSpeed ++ ;
				Debug.Log("upgradespeed " + X.i.playerCars[carSelected].upgradeSpeed);
				success = true ;
			}
		}else if(part == 1)
		{
			level = X.i.playerPrefabCars[carSelected].defaultHandling + X.i.playerCars[carSelected].upgradeHandling ;
			if(level >= X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxHandling)
			{
				return false ;
			}
			if(X.i.coins >= X.i.upgradePrice[level])
			{
				X.i.coins -= X.i.upgradePrice[level] ;
				X.i.playerCars[carSelected].upgradeHandling ++ ;
				success = true ;
			}
		}else if(part == 2)
		{
			level = X.i.playerPrefabCars[carSelected].defaultNitro + X.i.playerCars[carSelected].upgradeNitro ;
			if(level >= X.i.prefabCars[carSelected].GetComponent<PlayerCar>().maxNitro)
			{
				return false ;
			}
			if(X.i.coins >= X.i.upgradeNitroPrice[level])
			{
				X.i.coins -= X.i.upgradeNitroPrice[level] ;
				X.i.playerCars[carSelected].upgradeNitro ++ ;
				success = true ;
			}
		}
		
		if(!success)
		{
			NoMoneyDialog() ;
		}else{
			X.i.SaveGame() ;
		}
		// Prices refresh after both success and no money, but not after a max-level early return.
		X.i.garageScript.UpdatePrices() ;
		return success ;
	}
	
	public void BuyRims(int rimsID)
	{
		// Converts the 1-based id: rims 2 shows rimsPrice[1] and stores buyRimsID 1.
		buyRims.alertText[0].text = " " + X.i.rimsPrice[rimsID - 1] + "$" ;
		buyRims.gameObject.SetActive(true) ;
		buyRimsID = rimsID - 1 ;
	}
	
	public void ConfirmBuyRims()
	{
		if(X.i.coins >= X.i.rimsPrice[buyRimsID])
		{
			// The model already shows these rims from the setRims preview. A purchase marks them
			// owned, selects them, saves and refreshes the highlight. The dialog closes either
			// way.
			X.i.playerCars[carSelected].rimsSelected = buyRimsID + 1 ;
			X.i.coins -= X.i.rimsPrice[buyRimsID] ;
			X.i.rimsOwned[carSelected, buyRimsID] = true ;
			X.i.SaveGame() ;
			UpdateRimSelection() ;
		}else{
			NoMoneyDialog() ;
		}
		buyRims.CloseWindow() ;
	}
	
	public void ConfirmBuyColor()
	{
		if(X.i.coins >= X.i.colorPrice[buyColorID])
		{
			X.i.coins -= X.i.colorPrice[buyColorID] ;
			// The part that gains the color is whatever selectedPart is at confirm time. It is
			// marked owned and selected, then applied, saved and shown in the palettes.
			if(selectedPart == CarPart.BODY)
			{
				X.i.palette1Owned[carSelected,buyColorID] = true ;
				X.i.playerCars[carSelected].palette1Selected = buyColorID ;
			}else if(selectedPart == CarPart.BODY2)
			{
				X.i.palette2Owned[carSelected,buyColorID] = true ;
				X.i.playerCars[carSelected].palette2Selected = buyColorID ;
			}else if(selectedPart == CarPart.GLASS)
			{
				X.i.palette3Owned[carSelected,buyColorID] = true ;
				X.i.playerCars[carSelected].palette3Selected = buyColorID ;
			}else if(selectedPart == CarPart.RIMS)
			{
				X.i.palette4Owned[carSelected,buyColorID] = true ;
				X.i.playerCars[carSelected].palette4Selected = buyColorID ;
			}
			SetOwnedColors() ;
			X.i.SaveGame() ;
			UpdatePaletteSelection() ;
		}else{
			NoMoneyDialog() ;
		}
		buyColor.CloseWindow() ;
	}
	
	public void OpenSettings()
	{
		// Clicks are ignored while any panel or settings is animating. The three side panels
		// always close, then settings toggles.
		if(paintController.animating || rimsController.animating || upgradeController.animating || settings.animating)
			return ;
		DeactivateWheelsMenu() ;
		DeactivateUpgradesMenu() ;
		DeactivatePaintMenu() ;
		if(settings.isShowed)
		{
			DeactivateSettings() ;
		}else{
			ActivateSettings() ;
		}
	}
	
	private void ActivateSettings()
	{
		StartCoroutine(settings.Show()) ;
	}

	private void DeactivateSettings()
	{
		StartCoroutine(settings.Hide()) ;
	}
	
	public void ResetDialogs()
	{
		// Only the rims and color buy dialogs close here; the no-money and buy-car dialogs are
		// left as they are.
		buyColor.gameObject.SetActive(false) ;
		buyRims.gameObject.SetActive(false) ;
	}
	
	private IEnumerator Tutorial()
	{
		// Waits 2 seconds, queues two screens, then polls each frame until tutorialStep reaches 22
		// before revealing hideOnTutorial[3].
		yield return new WaitForSeconds(2) ;
		X.i.AddTutorialScreen(new TutorialProperties("TUTORIAL_7" , null, false, 1f, true), 
			new TutorialProperties("TUTORIAL_8" , null, false, 1f, true)) ;
		
		while(X.i.tutorialStep < 22)
		{
			yield return null ;
		}
		yield return new WaitForSeconds(0.2f);
		hideOnTutorial[3].SetActive(true) ;
		yield return new WaitForSeconds(0.2f);
		// Coins rise by 4253 / 50 = 85 per frame, using integer division, and are clamped at the
		// target. From 0 that takes 51 frames: 50 steps reach 4250, and the 51st is clamped to
		// 4253.
		int startingMoney = 4253 ;
		while(X.i.coins < startingMoney)
		{
			X.i.coins += startingMoney / 50 ;
			if(X.i.coins > startingMoney)
				X.i.coins = startingMoney ;
			yield return null ;
		}
		yield return new WaitForSeconds(0.2f);
		// With carSelected at -1, the first NextCar press during the tutorial loads car 0. The
		// queued screens point at that arrow, the lock overlay and the play button.
		X.i.carSelected = -1 ;
		carSelected = -1 ;
		nextCar.SetActive(true) ;
		X.i.AddTutorialScreen(new TutorialProperties("TUTORIAL_9" , nextCar, true, 1f, true), 
			new TutorialProperties("NULL" , lockedCarAlpha.gameObject, true, 1f, true),
			new TutorialProperties("TUTORIAL_10" , tutorialObjects[1], true, 1f, true),
			new TutorialProperties("NULL" , tutorialObjects[2], true, 1f, true),
			new TutorialProperties("TUTORIAL_11" , null, false, 1f, true),
			new TutorialProperties("TUTORIAL_12" , null, false, 1f, true),
			new TutorialProperties("TUTORIAL_13" , btnBplay, true, 1f, true)) ;
		
		while(X.i.tutorialStep < 29)
		{
			yield return null ;
		}
		// UI input is blocked for half a second after step 29, before the last screen is queued.
		X.i.EnableUIInput(false) ;
		yield return new WaitForSeconds(0.5f) ;
		X.i.EnableUIInput(true) ;
		X.i.AddTutorialScreen(new TutorialProperties("NULL" , tutorialObjects[3], true, 1f, false)) ;
	}
	
	public void ShowEndlessInfo()
	{
		Debug.Log("ShowEndlessInfo()") ;
		// Only shows the info object; nothing in this class hides it.
		objEndlessInfo.SetActive(true) ;
	}
	
	public void ShowRaceInfo()
	{
		Debug.Log("ShowRaceInfo()") ;
		objRaceInfo.SetActive(true) ;
	}
	

}
