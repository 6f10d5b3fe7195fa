using System;
using UnityEngine;
using Xunit;

public class RaceTests {
	static bool SirensOn (Game game) {
		return game.sirenLeft.gameObject.activeSelf;
	}

	static void DriveUntil (Func<bool> done, int frames = 6000) {
		for (int n = 0; n < frames && !done (); n++) {
			Play.Drive (1);
		}
		Assert.True (done ());
	}

	[Fact]
	public void AnEndlessRunCountsDownSlowsAtZeroAndPaysItsOvertakes () {
		Game game = Play.Endless ();
		Play.Frames (120);
		Assert.Contains (game.trafficPool, car => car.gameObject.activeSelf && car.transform.position.z > game.carScript.transform.position.z + 50);
		Assert.NotEqual ("0", game.distanceTxt.text);
		Assert.Equal ("33", game.timeLeftTxt.text);

		Play.Drive (60);
		Play.Drive (200, Play.PlantTraffic (3, 15, 10), Play.PlantTraffic (1, 25, 10));
		game.timeLeft = 5;
		Play.Drive (1);
		Assert.True (game.timeLeftTxt.color.g < 0.6f);
		Play.Drive (300);
		float speed = game.carScript.RB.velocity.z;
		Play.Drive (60);
		Assert.True (game.carScript.RB.velocity.z < speed - 10);
		DriveUntil (() => game.resultScreen.gameObject.activeInHierarchy);
		Play.Frames (150);
		int distance = Mathf.RoundToInt (game.resultDistanceTraveled);
		Assert.True (distance > 100);
		Assert.Equal (new[] { "" + distance, "0", "10", "10" }, Array.ConvertAll (game.resultScreen.txtAnimatedValues, t => t.text));
		Assert.Equal (10, X.i.coins);
		Assert.Equal (10, PlayerPrefs.GetInt ("coins"));
		Assert.Equal (distance, PlayerPrefs.GetInt ("bestScoreEndless"));

		Play.Run ("send Game(Clone) ModeGarage");
		Play.Frames (3);
		Assert.Equal ("" + distance, Play.Text ("record/value"));
	}

	[Fact]
	public void ThePoliceComePastZ1000HoldLevelAndACrashEndsTheChaseUntilTheNext () {
		Game game = Play.Endless (7, Play.fastCar);
		game.timeLeft = 100;
		DriveUntil (() => SirensOn (game));
		Assert.True (game.carScript.transform.position.z > 1000);
		float chaseStart = game.cameraTransform.position.z;
		DriveUntil (game.IsPoliceActive);
		Play.Drive (120);
		Wehicle police = Play.Cars (game, WehicleType.POLICE) [0];
		Assert.InRange (police.transform.position.z - game.carScript.transform.position.z, -0.5f, 0.5f);
		Assert.True (game.sprPoliceBar.ClipRect.width > 0.1f);

		Wehicle parked = Play.PlantTraffic (police.lane, 20, 0);
		for (int n = 0; n < 60 && game.IsPoliceActive (); n++) {
			Play.Drive (1, parked);
		}
		float crash = game.cameraTransform.position.z;
		Play.Drive (1);
		Assert.False (game.IsPoliceActive ());
		Assert.False (game.chaseActive);
		Assert.False (SirensOn (game));
		// The next chase starts 480 on, its sirens half a second later.
		DriveUntil (() => SirensOn (game));
		Assert.InRange (game.cameraTransform.position.z - crash, 480f, 520f);
	}

	[Fact]
	public void TenSecondsOfPoliceEndTheRunBusted () {
		Game game = Play.Endless ();
		Play.Drive (60);
		Play.Run ("send Game(Clone) AddPolice");
		Play.Drive (540);
		Assert.False (game.busted);
		Assert.InRange (game.sprPoliceBar.ClipRect.width, 0.8f, 1f);
		Play.Drive (120);
		Assert.True (game.busted);
		Assert.True (game.txtBusted.activeSelf);
		Play.Drive (120);
		Assert.True (game.resultScreen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AFirstLeagueRaceSavesItsRecordsAndAWinUnlocksTheNextLeague () {
		Play.StartInGarage (Play.fastCar);
		X.i.carSelected = 7;
		X.i.coins = 500;
		Play.Frames (2);
		Assert.Equal ("400", Play.Text ("league_1/ButtonGraphics/gameModeItem/first_prize/first_prize_value"));
		Play.Run ("send Garage(Clone) StartGame");
		Play.Frames (40);
		Play.Run ("send Garage(Clone) SetGameMode3");
		Play.Frames (40);
		Play.Run ("send Garage(Clone) SetLeague2");
		Assert.Equal (500, X.i.coins);
		Play.Run ("send Garage(Clone) SetLeague1");
		Play.Frames (1);
		Game game = X.i.gameScript;
		Assert.Equal (400, X.i.coins);
		Assert.Equal (4, Play.Cars (game, WehicleType.OPPONENT).Count);
		Play.Drive (300);
		Assert.Equal ("1st", game.racePositionTxt.text);

		DriveUntil (() => game.resultScreen.gameObject.activeInHierarchy);
		Play.Frames (60);
		Assert.Equal ("1", Play.Text ("race/position/value"));
		Assert.Equal ("400", Play.Text ("race/total/value"));
		Assert.Equal (800, X.i.coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("league_1"));
		string time = Play.Text ("race/time/value");
		Assert.Equal (X.i.FormatFloatToRaceTime (PlayerPrefs.GetFloat ("league_time_1")), time);
		Assert.Equal (133, X.i.racePrize [0, 0]);

		Play.Run ("send Game(Clone) ModeGarage");
		Play.Frames (2);
		Assert.Null (GameObject.Find ("league_2/ButtonGraphics/locked"));
		Assert.NotNull (GameObject.Find ("league_3/ButtonGraphics/locked"));
		Assert.Equal ("133", Play.Text ("league_1/ButtonGraphics/gameModeItem/first_prize/first_prize_value"));
		Assert.Equal (time, Play.Text ("league_1/ButtonGraphics/gameModeItem/best_time/best_time_value"));
	}
}
