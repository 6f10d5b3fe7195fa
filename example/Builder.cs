// The engine's part that Unity's scene and prefab files would do: builds in code the objects that the
// game's scripts look up or bind, with their inspector fields set. Art is blank. The prefabs stay under
// an inactive holder, so they run nothing until they are instantiated.
using UnityEngine;

/// <summary>
/// Every helper below rests on Obj, which walks a slash path under a parent and reuses any child
/// that already has that name. Calls that share a prefix therefore build one tree. BuildGame and
/// BuildSnake are the entry points, and the private builders wire each script's fields to the
/// objects they create.
/// </summary>
public static class Builder {
	/// <summary>
	/// Palette swatch color_c is tinted swatches[c], for c from 0 to 7, in each of the four
	/// palettes, so colour 0 is white.
	/// </summary>
	static Color[] swatches = {
		Color.white, new Color (0.1f, 0.1f, 0.1f), new Color (0.8f, 0.1f, 0.1f), new Color (0.1f, 0.3f, 0.8f),
		new Color (0.1f, 0.6f, 0.2f), new Color (0.9f, 0.8f, 0.1f), new Color (0.9f, 0.5f, 0.1f), new Color (0.5f, 0.1f, 0.6f)
	};
	// Per garage car: speed, handling and nitro levels, then their maximums.
	static int[,] carStats = {
		{2, 2, 1, 6, 5, 5}, {3, 2, 2, 6, 6, 5}, {3, 3, 2, 7, 6, 6}, {4, 3, 3, 7, 7, 6},
		{5, 4, 3, 8, 7, 7}, {5, 4, 4, 8, 8, 7}, {6, 5, 5, 9, 9, 8}, {7, 6, 5, 10, 10, 10}
	};
	/// <summary>
	/// Rim sets are numbered from 1. Each garage car gets wheel_set_1 to wheel_set_5 with four
	/// wheels each, and the rims list gets buttons rims_1 to rims_5 whose SetRims id is the same
	/// number.
	/// </summary>
	const int rimSets = 5;

	/// <summary>
	/// The game's scene: the 2D camera, the Fabric object and the start object with X, which starts
	/// the game as it wakes.
	/// </summary>
	public static GameObject BuildGame () {
		GameObject cam2D = new GameObject ("tk2dCamera");
		// The anchor moves left and down from the camera object's origin by half of 12.8 by 7.2.
		Obj (cam2D.transform, "Anchor (LowerLeft)").transform.localPosition = new Vector3 (-6.4f, -3.6f, 0f);
		// An empty object with no components, handed over as fabricPrefab.
		GameObject fabric = new GameObject ("Fabric");

		GameObject start = new GameObject ("X");
		// Unity holds back Awake and OnEnable of components added to an inactive object until it
		// is switched on, so the start object stays off while every field below is filled.
		start.SetActive (false);
		Transform prefabs = Obj (start.transform, "prefabs").transform;
		// The holder is switched off before the start object goes on, so its own off flag keeps
		// everything under it inactive once the start object is activated.
		prefabs.gameObject.SetActive (false);
		X x = start.AddComponent<X> ();
		x.obj2DCam = cam2D;
		x.fabricPrefab = fabric;
		// The garage track is at index 0 and the four race tracks are at 1 to 4. Each clip is
		// empty and carries only its name.
		x.musicClips = new AudioClip[] { Clip ("garage"), Clip ("race_1"), Clip ("race_2"), Clip ("race_3"), Clip ("race_4") };
		// There is one garage car per carStats row, eight in all, and car_n is built from row n.
		x.prefabCars = new GameObject[carStats.GetLength (0)];
		for (int n = 0; n < x.prefabCars.Length; n++) {
			x.prefabCars [n] = GarageCar (prefabs, n);
		}
		x.garagePrefab = Garage (prefabs);
		x.gamePrefab = Race (prefabs);
		x.tutorialScreenPrefab = TutorialScreen (prefabs);
		// Activated last, once every prefab field is set, which is when the deferred wake-up of
		// the start object's components happens.
		start.SetActive (true);
		return start;
	}

	/// <summary>
	/// The second start: the particle snake alone.
	/// </summary>
	public static GameObject BuildSnake () {
		GameObject snake = new GameObject ("snake");
		// Same off-then-on order as BuildGame, so the snake's component wakes only when the object
		// is switched on.
		snake.SetActive (false);
		snake.AddComponent<Fkinpartika> ();
		snake.SetActive (true);
		return snake;
	}

	static GameObject GarageCar (Transform prefabs, int n) {
		// Stats come from row n. For example, car 0 gets speed 2, handling 2 and nitro 1, with
		// maximums 6, 5 and 5.
		GameObject car = Obj (prefabs, "car_" + n);
		PlayerCar script = car.AddComponent<PlayerCar> ();
		script.defaultSpeed = carStats [n, 0];
		script.defaultHandling = carStats [n, 1];
		script.defaultNitro = carStats [n, 2];
		script.maxSpeed = carStats [n, 3];
		script.maxHandling = carStats [n, 4];
		script.maxNitro = carStats [n, 5];
		Add<MeshRenderer> (car.transform, "body_" + n);
		// Add finds the body_n made on the line above, so the renderer and its mesh filter share
		// one object.
		Add<MeshFilter> (car.transform, "body_" + n);
		Add<MeshRenderer> (car.transform, "matte_" + n);
		Add<MeshRenderer> (car.transform, "glass_" + n);
		Add<MeshRenderer> (car.transform, "glass_light_" + n);
		for (int r = 1; r <= rimSets; r++) {
			for (int w = 0; w < 4; w++) {
				// Five sets of four wheels give twenty renderers per car. Obj creates wheel_set_r
				// for the first wheel and reuses it for the other three.
				Add<MeshRenderer> (car.transform, "wheel_set_" + r + "/wheel_" + w);
			}
		}
		return car;
	}

	static GameObject Garage (Transform prefabs) {
		GameObject root = Obj (prefabs, "Garage");
		Garage garage = root.AddComponent<Garage> ();
		// Tagged MainCamera, the tag Unity's Camera.main looks up.
		Obj (root.transform, "CameraPivotY/Camera").AddComponent<Camera> ().gameObject.tag = "MainCamera";
		// One call creates tk2dCamera and its anchor child, and the garage UI hangs under this
		// anchor.
		Transform ui = Obj (root.transform, "tk2dCamera/Anchor (MiddleCenter)").transform;

		garage.splash = Add<tk2dSprite> (ui, "splash");
		garage.spriteBG = Fader (ui, "bg");
		garage.spriteFG = Fader (ui, "fg");
		garage.coinsTxt = new tk2dTextMesh[] { Text (ui, "coins/value") };
		garage.textRecord0 = Text (ui, "record/value");
		// Label leaves the text mesh empty and stores the string id and letter case on a
		// SetLocalizedText beside it.
		Label (ui, "record/label", "RECORD", Letters.UPPER_CASE);
		Obj (ui, "loading").AddComponent<DisableOnStart> ();
		Add<Rotate> (ui, "coins/icon").rotation = new Vector3 (0f, 90f, 0f);

		garage.lockedCarAlpha = Fader (ui, "locked_car");
		garage.lockedCarPriceValue = Text (ui, "locked_car/price");
		Label (ui, "locked_car/btn_buy/label", "BUY", Letters.UPPER_CASE);
		garage.previousCar = Obj (ui, "btn_previous");
		garage.nextCar = Obj (ui, "btn_next");
		garage.btnBplay = Obj (ui, "btn_play");
		Label (ui, "btn_play/label", "PLAY", Letters.UPPER_CASE);
		garage.btnPaint = Add<tk2dUIToggleButton> (ui, "btn_paint");
		garage.btnWheels = Add<tk2dUIToggleButton> (ui, "btn_wheels");
		garage.btnUpgrade = Add<tk2dUIToggleButton> (ui, "btn_upgrade");
		Label (ui, "btn_paint/label", "PAINT", Letters.UPPER_FIRST);
		Label (ui, "btn_wheels/label", "WHEELS", Letters.LOWER_CASE);

		// Panel places the paint panel at (-15, 0, 0), with its show position at (-3, 0, 0).
		PaintController paint = Panel<PaintController> (ui, "paint", new Vector3 (-3f, 0f, 0f));
		garage.paintController = paint;
		paint.btnBody = Add<tk2dUIToggleButton> (paint.transform, "btn_body");
		// Body starts as the selected part.
		paint.btnBody.IsOn = true;
		paint.btnFacility = Add<tk2dUIToggleButton> (paint.transform, "btn_facility");
		paint.btnWidow = Add<tk2dUIToggleButton> (paint.transform, "btn_window");
		paint.btnRims = Add<tk2dUIToggleButton> (paint.transform, "btn_rims");
		UIItem[] palettes = new UIItem[4];
		for (int p = 0; p < 4; p++) {
			// Each palette's show position is (2, 0, 0) under the paint panel, so it starts at
			// (-10, 0, 0) relative to that panel.
			palettes [p] = Panel<Palette> (paint.transform, "palette" + (p + 1), new Vector3 (2f, 0f, 0f));
			// The garage reads the swatches last child first, so colour 0 is the last child.
			for (int c = 7; c >= 0; c--) {
				GameObject swatch = Obj (palettes [p].transform, "color_" + c);
				SetPartColor part = swatch.AddComponent<SetPartColor> ();
				// The swatch's own sprite is the one SetPartColor holds and the one tinted; the
				// locked and selector sprites are separate children.
				part.sprite = swatch.AddComponent<tk2dSprite> ();
				part.sprite.color = swatches [c];
				Add<tk2dSprite> (swatch.transform, "color_locked");
				Add<tk2dSprite> (swatch.transform, "color_selector");
			}
		}
		paint.palette1 = palettes [0];
		paint.palette2 = palettes [1];
		paint.palette3 = palettes [2];
		paint.palette4 = palettes [3];
		garage.palette1Transform = palettes [0].transform;
		garage.palette2Transform = palettes [1].transform;
		garage.palette3Transform = palettes [2].transform;
		garage.palette4Transform = palettes [3].transform;

		garage.rimsController = Panel<RimsController> (ui, "rims", new Vector3 (-3f, 0f, 0f));
		garage.rimsTransform = Obj (garage.rimsController.transform, "list").transform;
		for (int r = 1; r <= rimSets; r++) {
			// Buttons go under rims/list in order rims_1 to rims_5, and each SetRims id equals the
			// r that also names wheel_set_r on the garage cars.
			GameObject button = Obj (garage.rimsTransform, "rims_" + r);
			button.AddComponent<SetRims> ().id = r;
			Add<tk2dSprite> (button.transform, "icon");
			Add<tk2dSprite> (button.transform, "lock");
		}

		UpgradeController upgrade = Panel<UpgradeController> (ui, "upgrade", new Vector3 (-3f, 0f, 0f));
		garage.upgradeController = upgrade;
		foreach (string stat in new string[] { "speed", "handling", "braking" }) {
			// Each row gets ten level sprites, level_0 to level_9, as many as the largest maximum
			// in carStats.
			for (int l = 0; l < 10; l++) {
				Add<tk2dSprite> (upgrade.transform, stat + "/progress/level_" + l);
			}
			Label (upgrade.transform, stat + "/label", stat.ToUpper (), Letters.UPPER_CASE);
		}
		// Each price text sits under its row's button object. Later, speed/button is found again
		// by path as a tutorial object.
		garage.upgradeSpeedText = Text (upgrade.transform, "speed/button/price");
		garage.upgradeHandlingText = Text (upgrade.transform, "handling/button/price");
		garage.upgradeBrakingText = Text (upgrade.transform, "braking/button/price");

		// Shown at (0, 2, 0), the settings panel starts at (-12, 2, 0), like the other panels slid
		// 12 units left.
		garage.settings = Panel<SettingsGarage> (ui, "settings", new Vector3 (0f, 2f, 0f));
		garage.settings.btnMusic = Add<tk2dUIToggleButton> (garage.settings.transform, "btn_music");
		garage.settings.btnSound = Add<tk2dUIToggleButton> (garage.settings.transform, "btn_sound");

		garage.UIGameMode = Panel<DefaultUIController> (ui, "game_mode", Vector3.zero);
		GameObject endless = Obj (ui, "game_mode/endless");
		Label (endless.transform, "label", "ENDLESS", Letters.UPPER_CASE);
		Label (ui, "game_mode/race/label", "RACE", Letters.UPPER_CASE);
		for (int l = 1; l <= 4; l++) {
			Add<tk2dSprite> (ui, "game_mode/race/ButtonGraphics/gameModeItem/league_" + l);
		}
		garage.objEndlessInfoBtn = Obj (ui, "game_mode/endless/btn_info");
		garage.objRaceInfoBtn = Obj (ui, "game_mode/race/btn_info");
		garage.objEndlessInfo = Inactive (ui, "game_mode/endless_info");
		garage.objRaceInfo = Inactive (ui, "game_mode/race_info");
		Label (ui, "game_mode/endless_info/text", "INFO_ENDLESS", Letters.UPPER_FIRST);
		Label (ui, "game_mode/race_info/text", "INFO_RACE", Letters.UPPER_FIRST);

		garage.UIGameLocation = Panel<DefaultUIController> (ui, "game_location", Vector3.zero);
		for (int l = 1; l <= 4; l++) {
			Transform item = Obj (ui, "game_location/league_" + l + "/ButtonGraphics").transform;
			Add<tk2dSprite> (item, "locked");
			// The locked caption gets the literal text LOCKED rather than a string id, while the
			// other texts start empty.
			Text (item, "gameModeItem/entry_btn/txt_locked", "LOCKED");
			Text (item, "gameModeItem/entry_btn/txt");
			Add<tk2dSprite> (item, "gameModeItem/entry_btn/icon");
			Text (item, "gameModeItem/first_prize/first_prize_value");
			Text (item, "gameModeItem/best_time/best_time_value");
		}
		garage.backBanner = Panel<DefaultUIController> (ui, "back_banner", new Vector3 (0f, -3f, 0f));

		// Dialog gives each dialog a price text child and switches it off, so all four start
		// hidden.
		garage.noMoney = Dialog (ui, "dialog_no_money");
		garage.buyCar = Dialog (ui, "dialog_buy_car");
		garage.buyRims = Dialog (ui, "dialog_buy_rims");
		garage.buyColor = Dialog (ui, "dialog_buy_color");

		GameObject btnSettings = Obj (ui, "btn_settings");
		// Obj (ui, "coins") returns the coins object already made for coins/value and coins/icon.
		garage.hideOnTutorial = new GameObject[] { btnSettings, garage.btnPaint.gameObject, garage.btnWheels.gameObject, Obj (ui, "coins") };
		garage.tutorialObjects = new GameObject[] { garage.nextCar, garage.btnUpgrade.gameObject, Obj (upgrade.transform, "speed/button"), endless };
		return root;
	}

	static GameObject Race (Transform prefabs) {
		GameObject root = Obj (prefabs, "Game");
		Game game = root.AddComponent<Game> ();
		root.AddComponent<AudioSource> ();

		GameObject cam = Obj (root.transform, "Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera> ();
		// The camera starts at the normal pose's position, (0, 3, -10). The nitro pose sits lower
		// and closer at (0, 2, -7), pitched 5 degrees about x.
		cam.transform.localPosition = new Vector3 (0f, 3f, -10f);
		game.cameraTransform = cam.transform;
		game.normalCameraTransform = Obj (root.transform, "camera_normal").transform;
		game.normalCameraTransform.localPosition = new Vector3 (0f, 3f, -10f);
		game.nitroCameraTransform = Obj (root.transform, "camera_nitro").transform;
		game.nitroCameraTransform.localPosition = new Vector3 (0f, 2f, -7f);
		game.nitroCameraTransform.rotation = Quaternion.Euler (5f, 0f, 0f);

		GameObject overtake = Obj (root.transform, "overtakeCollider");
		overtake.AddComponent<OvertakingCollider> ();
		// A trigger box 8 wide, 2 high and 20 long reports overlaps without blocking cars.
		Box (overtake, new Vector3 (8f, 2f, 20f)).isTrigger = true;
		game.finishLine = Inactive (root.transform, "finish_line").transform;
		game.startLine = Inactive (root.transform, "start_line").transform;

		GameObject[] playerCars = new GameObject[carStats.GetLength (0)];
		for (int n = 0; n < playerCars.Length; n++) {
			// Eight race cars are built, one per carStats row, so race_car_n shares its index with
			// garage car_n.
			playerCars [n] = RaceCar (prefabs, n).gameObject;
		}
		game.playerCar = playerCars;
		game.trafficCar = new GameObject[] { Car<Wehicle> (prefabs, "traffic_0").gameObject, Car<Wehicle> (prefabs, "traffic_1").gameObject };
		game.policeCar = new GameObject[] { Car<Wehicle> (prefabs, "police").gameObject };
		// There are two traffic models, one police car and ten opponents, each a Wehicle from Car
		// with the traffic layer, a rigidbody and a box.
		game.opponentCar = new GameObject[10];
		for (int n = 0; n < game.opponentCar.Length; n++) {
			game.opponentCar [n] = Car<Wehicle> (prefabs, "opponent_" + n).gameObject;
		}
		game.theme1Segments = new GameObject[4];
		for (int l = 0; l < 4; l++) {
			game.theme1Segments [l] = Segment (prefabs, l);
		}
		game.borderColor = new Color[] { new Color (0.4f, 0.7f, 0.3f), new Color (0.5f, 0.5f, 0.5f), new Color (0.9f, 0.8f, 0.5f), Color.white };
		// Barrier builds the five blocks, and then the Barrier script goes on their shared root.
		game.barrierPrefab = Barrier (prefabs, "barrier").AddComponent<Barrier> ().gameObject;
		game.policeBarrier = Obj (prefabs, "police_barrier");
		game.policeBarrier.layer = LayerMask.NameToLayer ("barrier");
		// One box 14.8 wide spans x from -7.4 to 7.4, covering all five laneX positions from -6 to
		// 6 that the barrier's separate blocks cover one by one.
		Box (game.policeBarrier, new Vector3 (14.8f, 1.5f, 1f));
		game.skidPrefab = Obj (prefabs, "skid");
		game.skidPrefab.AddComponent<TrailRenderer> ();
		game.skidPrefab.AddComponent<BreakingSkid> ();
		game.scoreFadePrefab = Inactive (prefabs, "score");
		game.scoreFadePrefab.AddComponent<tk2dAlphaControl> ();
		// ScoreFade's _txt is the text mesh added to the same object on the same line.
		game.scoreFadePrefab.AddComponent<ScoreFade> ()._txt = game.scoreFadePrefab.AddComponent<tk2dTextMesh> ();
		game.carHit1 = Clip ("car_hit_1");
		game.carHit2 = Clip ("car_hit_2");
		game.sndResult = Clip ("result");
		game.sndPullOver = Clip ("pull_over");
		game.sndBusted = Clip ("busted");
		game.sndSiren = Clip ("siren");

		game.UICameraT = Obj (root.transform, "tk2dCamera").transform;
		Transform ui = Obj (game.UICameraT, "Anchor (MiddleCenter)").transform;
		game.fps = Text (ui, "fps");
		game.accTxt = Text (ui, "acc");
		game.distanceTxt = Text (ui, "distance/value");
		Label (ui, "distance/label", "DISTANCE", Letters.UPPER_CASE);
		game.racePositionTxt = Text (ui, "position/value");
		game.racePositionTxt.gameObject.SetActive (false);
		game.raceProgressSprite = Add<tk2dSlicedSprite> (ui, "progress");
		game.raceProgressSprite.dimensions = new Vector2 (400f, 20f);
		game.raceProgressSprite.gameObject.SetActive (false);
		for (int n = 0; n < 5; n++) {
			// Five markers: n from 0 to 3 gives opponent_0 to opponent_3, and n = 4 gives player.
			Add<tk2dSprite> (game.raceProgressSprite.transform, n < 4 ? "opponent_" + n : "player");
		}
		game.borderSprite = new tk2dSprite[] { Add<tk2dSprite> (ui, "border_left"), Add<tk2dSprite> (ui, "border_right") };
		game.btnPause = Obj (ui, "btn_pause");
		game.sprComboCount = Text (ui, "combo/value");
		ShowHideObject comboPanel = Obj (ui, "combo").AddComponent<ShowHideObject> ();
		comboPanel.stringValue = game.sprComboCount;
		// The combo panel starts at x 8, and its target is x 5, which is 3 units further left at
		// the same height.
		comboPanel.transform.localPosition = new Vector3 (8f, 2f, 0f);
		comboPanel.targetPosition = new Vector3 (5f, 2f, 0f);
		game.sprPoliceBar = Add<tk2dClippedSprite> (ui, "police_bar/bar");
		game.btnTurnLeft = Obj (ui, "btn_left");
		game.btnTurnRight = Obj (ui, "btn_right");
		game.timeLeftObj = Inactive (ui, "time");
		// time/value goes under the inactive time object, so it shows only when time is switched
		// on.
		game.timeLeftTxt = Text (ui, "time/value");
		game.timeLeftTxt.gameObject.AddComponent<Animation> ();
		Label (ui, "time/label", "TIME_LEFT", Letters.UPPER_CASE);
		game.checkpointCounterTxt = Text (ui, "checkpoints");
		game.nitroDepthProgress = Add<DepthMaskProgress> (ui, "nitro_dial");
		game.multyDepthProgress = Add<DepthMaskProgress> (ui, "combo_dial");
		game.nitroDepthProgress.maxAngle = game.multyDepthProgress.maxAngle = 180f;
		game.btnNitro = Inactive (ui, "btn_nitro");
		game.nitroAnimation = game.btnNitro.AddComponent<Animation> ();
		Label (ui, "btn_nitro/label", "NITRO", Letters.UPPER_CASE);
		game.rpmIndicator = Obj (ui, "rpm/needle").transform;
		game.sirenLeft = Fader (ui, "siren_left");
		game.sirenRight = Fader (ui, "siren_right");
		game.sirenLeft.gameObject.SetActive (false);
		game.sirenRight.gameObject.SetActive (false);
		game.txtBusted = Inactive (ui, "busted");
		// BustedAnim holds the text mesh on its own object, whose text is then set to the literal
		// BUSTED.
		game.txtBusted.AddComponent<BustedAnim> ().txtBusted = game.txtBusted.AddComponent<tk2dTextMesh> ();
		game.txtBusted.GetComponent<tk2dTextMesh> ().text = "BUSTED";
		game.darkBG = Fader (ui, "dark_bg");
		game.darkBG.gameObject.SetActive (false);
		game.calibratingWindow = Inactive (ui, "calibrating");
		game.calibratingText = Text (ui, "calibrating/value");

		game.settings = Inactive (ui, "settings");
		game.settings.AddComponent<tk2dSprite> ();
		game.settings.AddComponent<tk2dAlphaControl> ();
		game.settings.AddComponent<Animation> ();
		// The in-race settings object is off, with its sprite, alpha control and animation on the
		// same object as SettingsScript.
		SettingsScript settings = game.settings.AddComponent<SettingsScript> ();
		settings.modeIcon = Add<tk2dSprite> (game.settings.transform, "mode_icon");
		settings.btnQuit = Fader (game.settings.transform, "btn_quit");
		settings.btnContinue = Fader (game.settings.transform, "btn_continue");
		settings.btnMusic = Add<tk2dUIToggleButton> (game.settings.transform, "btn_music");
		settings.btnSound = Add<tk2dUIToggleButton> (game.settings.transform, "btn_sound");
		Label (game.settings.transform, "btn_continue/label", "CONTINUE", Letters.UPPER_CASE);

		Inactive (ui, "result");
		ResultScreen result = Add<ResultScreen> (ui, "result/panel");
		game.resultScreen = result;
		Transform panel = result.transform;
		result.bgAlpha = Fader (panel, "bg");
		result.resultIcon = Add<tk2dSprite> (panel, "icon");
		result.totalDistance = Text (panel, "endless/distance/value");
		result.totalCoins = Text (panel, "endless/total/value");
		result.endlessValues = Obj (panel, "endless");
		result.raceValues = Obj (panel, "race");
		foreach (string path in new string[] { "league/title", "position/value", "position/value2", "time/value", "total/value" }) {
			Text (result.raceValues.transform, path);
		}
		// The order matches rows below, so index n is the value text of row rows[n]. For example,
		// index 1 is endless/checkpoints/value, whose row fader is resultValuesAlpha[1].
		result.txtAnimatedValues = new tk2dTextMesh[] {
			result.totalDistance, Text (panel, "endless/checkpoints/value"), Text (panel, "endless/nitro/value"), result.totalCoins
		};
		result.tTotal = Obj (panel, "endless/total").transform;
		result.resultTableAlpha = new tk2dAlphaControl[] { Fader (panel, "table") };
		result.resultValuesAlpha = new tk2dAlphaControl[4];
		string[] rows = { "distance", "checkpoints", "nitro", "total" };
		for (int n = 0; n < 4; n++) {
			result.resultValuesAlpha [n] = Fader (panel, "endless/" + rows [n]);
			// Row n's string id comes from the inline array at the same index, so nitro gets
			// NITRO_COLLECTED.
			Label (panel, "endless/" + rows [n] + "/label", new string[] { "DISTANCE", "CHECKPOINTS", "NITRO_COLLECTED", "TOTAL" } [n], Letters.UPPER_CASE);
		}
		result.btnRetryAlpha = Fader (panel, "btn_retry");
		result.btnGarageAlpha = Fader (panel, "btn_garage");
		Label (panel, "btn_retry/label", "RETRY", Letters.UPPER_CASE);
		Label (panel, "btn_garage/label", "GARAGE", Letters.UPPER_CASE);
		return root;
	}

	static PlayerCarLow RaceCar (Transform prefabs, int n) {
		PlayerCarLow script = Car<PlayerCarLow> (prefabs, "race_car_" + n);
		GameObject car = script.gameObject;
		// Car put the car on the traffic layer, and this resets it to layer 0, so it must come
		// after that call.
		car.layer = 0;
		script.groundOffset = 0.3f;
		script.body = Add<MeshRenderer> (car.transform, "body");
		script.body.gameObject.AddComponent<MeshFilter> ();
		script.body2 = Add<MeshRenderer> (car.transform, "matte");
		script.glass = Add<MeshRenderer> (car.transform, "glass");
		Obj (car.transform, "shadow").AddComponent<ShadowRotationFix> ();
		return script;
	}

	/// <summary>
	/// Traffic, police and opponents: a Wehicle with a rigidbody and a box collider, on the traffic
	/// layer.
	/// </summary>
	static T Car<T> (Transform prefabs, string name) where T : Wehicle {
		GameObject car = Obj (prefabs, name);
		car.layer = LayerMask.NameToLayer ("traffic");
		// The rigidbody is added before T, so it is already there when Wehicle's Awake fetches it
		// into RB.
		car.AddComponent<Rigidbody> ();
		// The box is 2 by 1.5 by 4.5, longest along z, the axis Wehicle drives on.
		Box (car, new Vector3 (2f, 1.5f, 4.5f));
		return car.AddComponent<T> ();
	}

	static GameObject Segment (Transform prefabs, int location) {
		GameObject root = Obj (prefabs, "segment_" + location);
		// The Segment script gets its two meadow objects, and the road, decor and houses are built
		// beneath the same root.
		Segment segment = root.AddComponent<Segment> ();
		segment.objMeadowLeft = Obj (root.transform, "meadow_left");
		segment.objMeadowRight = Obj (root.transform, "meadow_right");
		Obj (root.transform, "road").AddComponent<MeshRenderer> ();
		// FindChild finds the road made on the line above, and its RandomTexture gets three blank
		// textures.
		root.transform.FindChild ("road").gameObject.AddComponent<RandomTexture> ().texture = new Texture[] { new Texture (), new Texture (), new Texture () };
		Transform decor = Obj (root.transform, "meadow_left/decor").transform;
		decor.gameObject.AddComponent<DecorHandler> ();
		for (int n = 0; n < 3; n++) {
			Add<RandomDecor> (decor, "tree_" + n).spawnChance = 50;
		}
		GameObject houses = Obj (root.transform, "meadow_right/houses");
		houses.AddComponent<ActivateRandomChild> ();
		for (int n = 0; n < 3; n++) {
			Obj (houses.transform, "house_" + n);
		}
		return root;
	}

	/// <summary>
	/// A block across each of the five lanes, on the barrier layer.
	/// </summary>
	static GameObject Barrier (Transform prefabs, string name) {
		GameObject root = Obj (prefabs, name);
		for (int n = 0; n < 5; n++) {
			GameObject block = Obj (root.transform, "block_" + n);
			block.layer = LayerMask.NameToLayer ("barrier");
			// x = -6 + 3n gives -6, -3, 0, 3 and 6 for n from 0 to 4, the same values as Wehicle's
			// laneX. Blocks 2.8 wide leave gaps of 0.2 between neighbours.
			block.transform.localPosition = new Vector3 (-6f + 3f * n, 0f, 0f);
			Box (block, new Vector3 (2.8f, 1.5f, 1f));
		}
		return root;
	}

	static GameObject TutorialScreen (Transform prefabs) {
		GameObject root = Obj (prefabs, "TutorialScreen");
		TutorialScreen screen = root.AddComponent<TutorialScreen> ();
		screen.alphaControl = root.AddComponent<tk2dAlphaControl> ();
		Transform anchor = Obj (root.transform, "Anchor (LowerLeft)").transform;
		screen.bg = Obj (anchor, "bg");
		// bg is placed 5 units deeper on z than its siblings, which stay at 0.
		screen.bg.transform.localPosition = new Vector3 (0f, 0f, 5f);
		screen.bg.AddComponent<tk2dSprite> ();
		screen.btnConfirm = Inactive (anchor, "btn_confirm");
		screen.btnTutorialAction = Obj (anchor, "btn_action");
		screen.btnTutorialAction.AddComponent<tk2dUIItem> ();
		screen.sprCaja = Add<tk2dSprite> (anchor, "box");
		screen.objText = Obj (anchor, "text");
		screen.tutorialText = screen.objText.AddComponent<tk2dTextMesh> ();
		screen.selector = Inactive (anchor, "selector");
		return root;
	}

	static GameObject Obj (Transform parent, string path) {
		// Each slash-separated name is looked up among the current object's direct children and
		// created only if absent. For example, Obj (ui, "coins/value") followed by Obj (ui,
		// "coins") returns the same coins object.
		foreach (string name in path.Split ('/')) {
			Transform child = parent.FindChild (name);
			if (child == null) {
				// New objects are made at the world origin. The local position is zeroed after
				// parenting so the child sits on its parent's origin wherever the parent is.
				child = new GameObject (name).transform;
				child.parent = parent;
				child.localPosition = Vector3.zero;
			}
			parent = child;
		}
		return parent.gameObject;
	}

	static GameObject Inactive (Transform parent, string path) {
		GameObject go = Obj (parent, path);
		// Only the last object of the path is switched off, and parents created on the way stay
		// on.
		go.SetActive (false);
		return go;
	}

	static T Add<T> (Transform parent, string path) where T : Component {
		return Obj (parent, path).AddComponent<T> ();
	}

	static tk2dTextMesh Text (Transform parent, string path, string text = "") {
		tk2dTextMesh mesh = Add<tk2dTextMesh> (parent, path);
		mesh.text = text;
		return mesh;
	}

	static void Label (Transform parent, string path, string id, Letters letters) {
		SetLocalizedText label = Text (parent, path).gameObject.AddComponent<SetLocalizedText> ();
		label.StringID = id;
		label.letters = letters;
	}

	static tk2dAlphaControl Fader (Transform parent, string path) {
		// The sprite goes on first, then the alpha control on the same object, and only the alpha
		// control is returned.
		Add<tk2dSprite> (parent, path);
		return Add<tk2dAlphaControl> (parent, path);
	}

	/// <summary>
	/// A sliding panel, shown at showPosition and hidden one screen to the side.
	/// </summary>
	static T Panel<T> (Transform parent, string path, Vector3 showPosition) where T : UIItem {
		T panel = Add<T> (parent, path);
		panel.showPosition = showPosition;
		// The panel starts 12 units left of its show position, so a show position of (-3, 0, 0)
		// gives a start of (-15, 0, 0).
		panel.transform.localPosition = showPosition + new Vector3 (-12f, 0f, 0f);
		return panel;
	}

	static AlertDialogScript Dialog (Transform parent, string path) {
		AlertDialogScript dialog = Add<AlertDialogScript> (parent, path);
		dialog.alertText = new tk2dTextMesh[] { Text (dialog.transform, "price") };
		// Switched off after its price text is built, so the dialog starts hidden, the same state
		// CloseWindow sets.
		dialog.gameObject.SetActive (false);
		return dialog;
	}

	static BoxCollider Box (GameObject go, Vector3 size) {
		BoxCollider box = go.AddComponent<BoxCollider> ();
		box.size = size;
		return box;
	}

	static AudioClip Clip (string name) {
		AudioClip clip = new AudioClip ();
		clip.name = name;
		return clip;
	}
}
