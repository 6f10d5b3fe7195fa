/*
 * Drives the garage screen through typed commands and checks browsing, buying cars, paint, rims,
 * upgrades, settings, camera rotation and the mode menu. Each test starts a fresh run past both
 * tutorials with a chosen coin count. It sends messages to named scene objects and runs frames so
 * the screen can update. It then asserts on the objects it finds, their texts and the shared X.i
 * state. Saving is checked by restarting on the same save file and reading the state back, so the
 * tests share one engine and rely on running one at a time.
 */
using UnityEngine;
using Xunit;

public class GarageTests {
	/// <summary>
	/// Coins are set after the start, so they replace whatever the build loaded, and two frames run
	/// before the garage script is read from X.i.
	/// </summary>
	static Garage Garage (int coins) {
		Play.StartInGarage ();
		X.i.coins = coins;
		Play.Frames (2);
		return X.i.garageScript;
	}

	/// <summary>
	/// Reads the material colour of the renderer found by name or path; if nothing matches,
	/// Play.Find throws and the test fails.
	/// </summary>
	static Color Shown (string renderer) {
		return Play.Find<Renderer> (renderer).material.color;
	}

	/// <summary>
	/// The toggle is switched on before its click message is sent to the target, which is the
	/// garage clone unless given; 40 frames then run before the caller checks the result.
	/// </summary>
	static void Toggle (string button, string click, string target = "Garage(Clone)") {
		Play.Run ("set " + button + " tk2dUIToggleButton.IsOn true");
		Play.Run ("send " + target + " " + click);
		Play.Frames (40);
	}

	[Fact]
	public void BrowsingLoadsEachCarAndAPriceInPlaceOfPlayAndUpgradesWhenLocked () {
		// With zero coins every car after car 0 is locked, and on the first car there is no
		// previous button.
		Garage garage = Garage (0);
		Assert.Null (GameObject.Find ("btn_previous"));
		Play.Run ("send Garage(Clone) NextCar");
		Play.Frames (2);
		Assert.NotNull (GameObject.Find ("car_1(Clone)"));
		Assert.Null (GameObject.Find ("car_0(Clone)"));
		// Car 1 is locked at 0 coins, so its price label is shown and the play and upgrade buttons
		// are absent.
		Assert.Equal (" 9000$", Play.Text ("locked_car/price"));
		Assert.Null (GameObject.Find ("btn_play"));
		Assert.Null (GameObject.Find ("speed/button"));
		// Seven more steps from car 1 reach car 7, where the next button is gone.
		for (int n = 0; n < 7; n++) {
			Play.Run ("send Garage(Clone) NextCar");
			Play.Frames (2);
		}
		Assert.Equal (7, garage.carSelected);
		Assert.Null (GameObject.Find ("btn_next"));
	}

	[Fact]
	public void BuyingACarTakesItsPriceAndIsSavedOrOpensNoMoney () {
		// 10000 coins: buying car 1 at 9000 leaves 1000, too little for car 2, so the no-money
		// dialog opens and car 2 stays unowned.
		Garage (10000);
		Play.Run ("send Garage(Clone) NextCar");
		Play.Frames (2);
		Play.Run ("send Garage(Clone) BuyCar");
		Play.Frames (2);
		Assert.Equal (1000, X.i.coins);
		Assert.NotNull (GameObject.Find ("btn_play"));
		Play.Run ("send Garage(Clone) NextCar");
		Play.Frames (2);
		Play.Run ("send Garage(Clone) BuyCar");
		Assert.NotNull (GameObject.Find ("dialog_no_money"));
		Assert.False (X.i.playerCars [2].owned);

		// Restart rebuilds the game on the same save file, so the coins and the car-1 purchase
		// must come back from the save.
		Play.Restart ();
		Assert.Equal (1000, X.i.coins);
		Assert.True (X.i.playerCars [1].owned);
	}

	[Fact]
	public void ABoughtBodyColourPaintsTheModelIsSavedAndWornInTheRace () {
		// 250 coins cover the 200 colour and leave 50, which is too few for the palette2 colour
		// tried below.
		Garage (250);
		Toggle ("btn_paint", "PaintClick");
		Assert.NotNull (GameObject.Find ("palette1/color_2"));
		Play.Run ("send palette1/color_2 setColor");
		Assert.Equal (" 200$", Play.Text ("dialog_buy_color/price"));
		// Picking a locked colour previews it on the model, and that preview colour becomes the
		// reference for the later asserts.
		Color red = Shown ("body_0");
		// SetOwnedColors puts back the owned colour, which is white for car 0 here.
		Play.Run ("send Garage(Clone) SetOwnedColors");
		Assert.Equal (Color.white, Shown ("body_0"));
		Play.Run ("send palette1/color_2 setColor");
		Play.Run ("send Garage(Clone) ConfirmBuyColor");
		Assert.Equal (50, X.i.coins);
		Assert.Equal (red, Shown ("body_0"));
		Assert.Equal (red, X.i.playerCars [0].colorBody);
		Assert.True (X.SaveGetBool ("palette1Owned[0,2]"));

		// This toggle sends FacilityClick to the paint object, not to the garage.
		Toggle ("btn_facility", "FacilityClick", "paint");
		Play.Run ("send palette2/color_3 setColor");
		Play.Run ("send Garage(Clone) ConfirmBuyColor");
		Assert.NotNull (GameObject.Find ("dialog_no_money"));

		Play.Restart ();
		Play.Frames (2);
		// After restart the saved colour is back on the garage model. The race body is compared
		// with the colour times 0.8, and Color * float scales alpha as well.
		Assert.Equal (red, Shown ("car_0(Clone)/body_0"));
		Play.Run ("send Garage(Clone) SetGameMode1");
		Play.Frames (1);
		Assert.Equal (red * 0.8f, Shown ("race_car_0(Clone)/body"));
	}

	[Fact]
	public void RimsAreShownSavedPreviewedAndBought () {
		// 700 coins pay for rims 3 at 600 and leave 100, which is short of rims 4.
		Garage (700);
		Toggle ("btn_wheels", "WheelsClick");
		Play.Run ("send rims_3 setColor");
		Assert.Equal (" 600$", Play.Text ("dialog_buy_rims/price"));
		Assert.NotNull (GameObject.Find ("car_0(Clone)/wheel_set_3"));
		// SetOwnedRims swaps the previewed set 3 back to set 1, the owned set for car 0.
		Play.Run ("send Garage(Clone) SetOwnedRims");
		Assert.Null (GameObject.Find ("car_0(Clone)/wheel_set_3"));
		Assert.NotNull (GameObject.Find ("car_0(Clone)/wheel_set_1"));
		Play.Run ("send rims_3 setColor");
		Play.Run ("send Garage(Clone) ConfirmBuyRims");
		Assert.Equal (100, X.i.coins);
		Assert.Null (GameObject.Find ("rims_3/lock"));
		Play.Run ("send rims_4 setColor");
		Play.Run ("send Garage(Clone) ConfirmBuyRims");
		Assert.NotNull (GameObject.Find ("dialog_no_money"));
		// Choosing 1 and then the bought set 3 leaves set 3 selected, and the restarted model must
		// show it.
		Play.Run ("send rims_1 setColor");
		Play.Run ("send rims_3 setColor");

		Play.Restart ();
		Play.Frames (3);
		Assert.NotNull (GameObject.Find ("car_0(Clone)/wheel_set_3"));
	}

	[Fact]
	public void UpgradesShowTheirPriceRaiseTheBarAndTheRaceCar () {
		// 400 coins: the first speed upgrade shows 150 and the second takes the remaining 250,
		// leaving 0. The third then shows 400 and cannot be paid.
		Garage (400);
		Toggle ("btn_upgrade", "UpgradeClick");
		Assert.Equal ("150$", Play.Text ("speed/button/price"));
		Assert.Equal ("upgr_2", Play.Find<tk2dSprite> ("speed/progress/level_2").spriteName);
		Play.Run ("send upgrade UpgradeSpeed");
		Play.Run ("send upgrade UpgradeSpeed");
		Play.Frames (1);
		Assert.Equal (0, X.i.coins);
		Assert.Equal ("upgr_1", Play.Find<tk2dSprite> ("speed/progress/level_3").spriteName);
		Assert.Equal ("400$", Play.Text ("speed/button/price"));
		Play.Run ("send upgrade UpgradeSpeed");
		Assert.NotNull (GameObject.Find ("dialog_no_money"));

		// Coins are set directly so that four braking buys reach the top, where the price label
		// reads MAX.
		X.i.coins = 10000;
		for (int n = 0; n < 4; n++) {
			Play.Run ("send upgrade UpgradeBraking");
		}
		Assert.Equal ("MAX.", Play.Text ("braking/button/price"));
		Play.Run ("send upgrade UpgradeHandling");
		// The coins left after all the buys are kept so the test can check that restart restores
		// them exactly.
		int left = X.i.coins;
		Play.Restart ();
		Assert.Equal (left, X.i.coins);
		Play.Frames (2);
		Play.Run ("send Garage(Clone) SetGameMode1");
		Play.Frames (1);
		PlayerCarLow car = X.i.gameScript.carScript;
		// The race car built from the saved upgrades is checked for its target speed, nitro step
		// and steering.
		Assert.Equal (45 + (4 - 3) * 3, car.GetTargetSpeed ());
		Assert.Equal (25f, car.nitroStep);
		Assert.Equal (1, car.steering);
	}

	[Fact]
	public void MusicAndSoundTogglesAreSavedAndSoundsSwitchFabricOff () {
		Garage (0);
		Play.Run ("send Garage(Clone) OpenSettings");
		Play.Frames (40);
		// Each message flips one setting. After both, the music toggle is off and the object named
		// in the next assert is gone.
		Play.Run ("send settings MusicClick");
		Play.Run ("send settings SoundsClick");
		Assert.False (Play.Find<tk2dUIToggleButton> ("settings/btn_music").IsOn);
		Assert.Null (GameObject.Find ("Fabric"));
		Play.Restart ();
		Assert.False (X.i.music);
		Assert.False (X.i.sounds);
	}

	[Fact]
	public void ADragTurnsTheCarAndLeftAloneItSpins () {
		Garage (0);
		Transform pivot = GameObject.Find ("CameraPivotY").transform;
		// The camera pivot turns on its own: after 60 frames its y angle is past 0.5 degrees.
		Play.Frames (60);
		float spin = pivot.eulerAngles.y;
		Assert.True (spin > 0.5f);
		// RotationClick followed by the touch command turns the pivot 74 to 76 degrees beyond the
		// spin measured before.
		Play.Run ("send Garage(Clone) RotationClick");
		Play.Run ("touch 10 31");
		Assert.InRange (pivot.eulerAngles.y - spin, 74f, 76f);
	}

	[Fact]
	public void TheModeMenuStartsRunsAndLeaguesStepsBackAndQuits () {
		// 300 coins buy nothing, so StartGame on the locked car 1 opens the buy dialog instead of
		// the menu.
		Garage (300);
		Play.Run ("send Garage(Clone) NextCar");
		Play.Frames (2);
		Play.Run ("send Garage(Clone) StartGame");
		Assert.NotNull (GameObject.Find ("dialog_buy_car"));
		Play.Run ("send Garage(Clone) PreviousCar");
		Play.Frames (2);
		// On the owned car 0, StartGame brings the mode menu to the origin within 40 frames.
		Play.Run ("send Garage(Clone) StartGame");
		Play.Frames (40);
		Assert.Equal (Vector3.zero, GameObject.Find ("game_mode").transform.localPosition);
		Play.Run ("send Garage(Clone) ShowRaceInfo");
		Assert.NotNull (GameObject.Find ("race_info"));
		Play.Run ("send Garage(Clone) SetGameMode3");
		Play.Frames (40);
		Assert.Equal (Vector3.zero, GameObject.Find ("game_location").transform.localPosition);
		// Escape in the location menu returns to the mode menu.
		Play.Run ("key Escape");
		Play.Frames (40);
		Assert.Equal (Vector3.zero, GameObject.Find ("game_mode").transform.localPosition);
		Play.Run ("send Garage(Clone) Back");
		Play.Frames (40);
		// Race clicked while the menu still slides in: Back brings the menu in again.
		Play.Run ("send Garage(Clone) StartGame");
		Play.Frames (5);
		Play.Run ("send Garage(Clone) SetGameMode3");
		Play.Frames (40);
		Play.Run ("send Garage(Clone) Back");
		Play.Frames (40);
		Assert.Equal (Vector3.zero, GameObject.Find ("game_mode").transform.localPosition);
		// With the menu closed, Escape in the garage sets the engine's quit flag.
		Play.Run ("send Garage(Clone) Back");
		Play.Frames (40);
		Play.Run ("key Escape");
		Play.Frames (1);
		Assert.True (Engine.quitRequested);

		// A second run with 50 coins: league 1 is refused for lack of money, while mode 1 starts
		// an endless race at location 1 and builds the game.
		Garage (50);
		Play.Run ("send Garage(Clone) SetLeague1");
		Assert.NotNull (GameObject.Find ("dialog_no_money"));
		Play.Run ("send Garage(Clone) SetGameMode1");
		Play.Frames (1);
		Assert.Equal (RaceMode.ENDLESS, X.i.gameMode);
		Assert.Equal (1, X.i.gameLocation);
		Assert.NotNull (GameObject.Find ("Game(Clone)"));
	}
}
