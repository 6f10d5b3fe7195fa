/*
 * Walks through both tutorials screen by screen. Act sends a control message to the race or the
 * garage and then reports the action to the tutorial screen, while Confirm moves past screens that
 * only need acknowledging. Each step compares the screen text with the localized TUTORIAL_n text.
 * The end of each tutorial is checked through its saved flag, T_1 or T_2.
 */
using UnityEngine;
using Xunit;

public class TutorialTests {
	static string Screen () {
		return Play.Text ("TutorialScreen(Clone)/Anchor (LowerLeft)/text");
	}

	static string Tutorial (int n) {
		return LocalizationManager.i.GetText ("TUTORIAL_" + n);
	}

	static void Act (string method, string target = "Game(Clone)") {
		Play.Run ("send " + target + " " + method);
		Play.Run ("send TutorialScreen(Clone) TutorialActionPressed");
	}

	[Fact]
	public void TheRaceTutorialTeachesLanesNitroPoliceAndRoadblocksThenOpensTheGarage () {
		Play.Start ();
		Play.Frames (150);
		Assert.Equal (Tutorial (1), Screen ());
		// While a tutorial screen waits, the time scale is below 0.1.
		Assert.True (Time.timeScale < 0.1f);
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (300);
		Assert.Equal (Tutorial (2), Screen ());
		Assert.True (X.i.gameScript.btnTurnRight.activeInHierarchy);
		Act ("TurnRightClicked");
		Play.Frames (300);
		Assert.Equal (Tutorial (3), Screen ());
		Act ("TurnRightClicked");
		Play.Frames (300);
		// After the second right turn no text is shown until the left turn.
		Assert.Null (GameObject.Find ("TutorialScreen(Clone)/Anchor (LowerLeft)/text"));
		Act ("TurnLeftClicked");
		Play.Frames (300);
		Assert.Equal (Tutorial (4), Screen ());
		Assert.True (X.i.gameScript.btnNitro.activeInHierarchy);
		Act ("NitroClicked");
		Assert.True (X.i.gameScript.carScript.nitroActive);
		Play.Frames (900);
		Assert.Equal (Tutorial (5), Screen ());
		Act ("TurnRightClicked");
		Play.Frames (400);
		Assert.Equal (Tutorial (6), Screen ());
		Assert.False (X.i.gameScript.carScript.gameOver);
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (2);
		Assert.True (X.SaveGetBool ("T_1"));
		Assert.NotNull (GameObject.Find ("Garage(Clone)"));
		Assert.Equal (1f, Time.timeScale);
	}

	[Fact]
	public void TheGarageTutorialGivesCoinsBuysCarZeroUpgradesAndEndsInAPlainRace () {
		// With T_1 saved, the race tutorial is skipped and the garage tutorial opens.
		Play.Start ("int\tT_1\t1");
		Play.Frames (150);
		Assert.Equal (Tutorial (7), Screen ());
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (10);
		Assert.Equal (Tutorial (8), Screen ());
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (150);
		// The garage tutorial leaves 4253 coins. The 4000 car and one 150 speed upgrade bring that
		// down to 103 by the end.
		Assert.Equal (4253, X.i.coins);
		Assert.Equal (Tutorial (9), Screen ());
		Act ("NextCar", "Garage(Clone)");
		Play.Frames (30);
		Assert.Equal (" 4000$", Play.Text ("locked_car/price"));
		Act ("BuyCar", "Garage(Clone)");
		Play.Frames (30);
		Assert.True (X.i.playerCars [0].owned);
		Assert.Equal (Tutorial (10), Screen ());
		Play.Run ("set btn_upgrade tk2dUIToggleButton.IsOn true");
		Act ("UpgradeClick", "Garage(Clone)");
		Play.Frames (30);
		Act ("UpgradeSpeed", "upgrade");
		Play.Frames (30);
		Assert.Equal (1, X.i.playerCars [0].upgradeSpeed);
		Assert.Equal (Tutorial (11), Screen ());
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (30);
		Assert.Equal (Tutorial (12), Screen ());
		Play.Run ("send TutorialScreen(Clone) Confirm");
		Play.Frames (30);
		Assert.Equal (Tutorial (13), Screen ());
		Act ("StartGame", "Garage(Clone)");
		Play.Frames (60);
		// T_2 is saved only when a mode is chosen, not on StartGame, and tutorialStep then reads
		// -1.
		Assert.False (X.SaveGetBool ("T_2"));
		Act ("SetGameMode1", "Garage(Clone)");
		Play.Frames (2);
		Assert.True (X.SaveGetBool ("T_2"));
		Assert.Equal (-1, X.i.tutorialStep);
		Assert.Equal (4253 - 4000 - 150, X.i.coins);
		Assert.True (X.i.gameScript.btnTurnRight.activeSelf);
	}
}
