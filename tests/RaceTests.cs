/*
 * Runs races from start to finish: endless runs, police chases, busting, league races, pause, tilt
 * calibration, barrier modes, road segments and HUD effects. Most tests enter a race through
 * Play.Endless and step it with Play.Drive. Play.Drive switches off any pooled traffic the test
 * did not plant, so only the chosen cars are met. Asserts read the live Game, the player's car and
 * the saved PlayerPrefs values.
 */
using System;
using UnityEngine;
using Xunit;

public class RaceTests {
	/// <summary>
	/// Sirens count as on when the left siren object is itself active.
	/// </summary>
	static bool SirensOn (Game game) {
		return game.sirenLeft.gameObject.activeSelf;
	}

	/// <summary>
	/// Drives one frame at a time until done holds or the limit, 6000 by default, runs out. It then
	/// asserts done, so a timeout fails the test.
	/// </summary>
	static void DriveUntil (Func<bool> done, int frames = 6000) {
		for (int n = 0; n < frames && !done (); n++) {
			Play.Drive (1);
		}
		Assert.True (done ());
	}

	[Fact]
	public void AnEndlessRunCountsDownSlowsAtZeroAndPaysItsOvertakes () {
		Game game = Play.Endless ();
		// After 120 frames there is traffic more than 50 ahead, the distance has moved and the
		// countdown reads 33.
		Play.Frames (120);
		Assert.Contains (game.trafficPool, car => car.gameObject.activeSelf && car.transform.position.z > game.carScript.transform.position.z + 50);
		Assert.NotEqual ("0", game.distanceTxt.text);
		Assert.Equal ("33", game.timeLeftTxt.text);

		Play.Drive (60);
		// Two cars at speed 10, planted 15 and 25 ahead in lanes 3 and 1, give overtakes to be
		// paid.
		Play.Drive (200, Play.PlantTraffic (3, 15, 10), Play.PlantTraffic (1, 25, 10));
		// With timeLeft at 5, the next frame lowers the timer text's green below 0.6.
		game.timeLeft = 5;
		Play.Drive (1);
		Assert.True (game.timeLeftTxt.color.g < 0.6f);
		// About five seconds later at 60 frames per second, the car must lose more than 10 of
		// forward speed over the next 60 frames.
		Play.Drive (300);
		float speed = game.carScript.RB.velocity.z;
		Play.Drive (60);
		Assert.True (game.carScript.RB.velocity.z < speed - 10);
		DriveUntil (() => game.resultScreen.gameObject.activeInHierarchy);
		Play.Frames (150);
		int distance = Mathf.RoundToInt (game.resultDistanceTraveled);
		Assert.True (distance > 100);
		// The result values are the distance followed by 0, 10 and 10. The 10 coins are saved, and
		// the distance is saved as the endless best.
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
		// Car 7 at top speed, with 100 seconds on the clock, reaches the chase, and its sirens
		// come on only past z 1000.
		Game game = Play.Endless (7, Play.fastCar);
		game.timeLeft = 100;
		DriveUntil (() => SirensOn (game));
		Assert.True (game.carScript.transform.position.z > 1000);
		float chaseStart = game.cameraTransform.position.z;
		DriveUntil (game.IsPoliceActive);
		Play.Drive (120);
		Wehicle police = Play.Cars (game, WehicleType.POLICE) [0];
		// 120 frames into the chase the police car is level with the player within half a unit,
		// and the police bar has grown.
		Assert.InRange (police.transform.position.z - game.carScript.transform.position.z, -0.5f, 0.5f);
		Assert.True (game.sprPoliceBar.ClipRect.width > 0.1f);

		// A stopped car 20 ahead in the police lane is the only other car kept. Driving stops as
		// soon as the police is no longer active.
		Wehicle parked = Play.PlantTraffic (police.lane, 20, 0);
		for (int n = 0; n < 60 && game.IsPoliceActive (); n++) {
			Play.Drive (1, parked);
		}
		// The camera z at this point is the origin for measuring the distance to the next chase.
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
		// AddPolice starts a chase at once. After 540 frames the run is not busted and the bar is
		// 0.8 to 1 full; within 120 more frames it is busted.
		Play.Run ("send Game(Clone) AddPolice");
		Play.Drive (540);
		Assert.False (game.busted);
		Assert.InRange (game.sprPoliceBar.ClipRect.width, 0.8f, 1f);
		DriveUntil (() => game.busted, 120);
		// The saved best is at least 100 and no more than the car's z.
		Assert.InRange (PlayerPrefs.GetInt ("bestScoreEndless"), 100, game.carScript.transform.position.z);
		Assert.True (game.txtBusted.activeSelf);
		Play.Drive (120);
		Assert.True (game.resultScreen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void AFirstLeagueRaceSavesItsRecordsAndAWinUnlocksTheNextLeague () {
		// Car 7 at top speed with 500 coins; the league 1 entry shows a first prize of 400.
		Play.StartInGarage (Play.fastCar);
		X.i.carSelected = 7;
		X.i.coins = 500;
		Play.Frames (2);
		Assert.Equal ("400", Play.Text ("league_1/ButtonGraphics/gameModeItem/first_prize/first_prize_value"));
		Play.Run ("send Garage(Clone) StartGame");
		Play.Frames (40);
		Play.Run ("send Garage(Clone) SetGameMode3");
		Play.Frames (40);
		// League 2 is locked, so choosing it takes nothing. League 1 takes 100 and leaves 400.
		Play.Run ("send Garage(Clone) SetLeague2");
		Assert.Equal (500, X.i.coins);
		Play.Run ("send Garage(Clone) SetLeague1");
		Play.Frames (1);
		Game game = X.i.gameScript;
		Assert.Equal (400, X.i.coins);
		Assert.Equal (4, Play.Cars (game, WehicleType.OPPONENT).Count);
		Play.Drive (300);
		Assert.Equal ("1st", game.racePositionTxt.text);
		// Traffic keeps out of the lanes where opponents stand at its spawn point, 96 past the
		// camera's travel from its starting z of -10.
		for (int n = 0; n < 600; n++) {
			// Each frame, every opponent outside lane 4 is moved back to that spawn z, so traffic
			// may appear only in lanes 2 and 4.
			foreach (Wehicle car in Play.Cars (game, WehicleType.OPPONENT)) {
				if (car.lane != 4) {
					car.transform.position = new Vector3 (car.transform.position.x, car.transform.position.y, game.cameraTransform.position.z + 3 * game.segmentLength + 10);
				}
			}
			Play.Drive (1);
			Assert.All (Play.Cars (game, WehicleType.TRAFFIC), car => Assert.Contains (car.lane, new[] { 2, 4 }));
		}

		DriveUntil (() => game.resultScreen.gameObject.activeInHierarchy);
		Play.Frames (60);
		Assert.Equal ("1", Play.Text ("race/position/value"));
		Assert.Equal ("400", Play.Text ("race/total/value"));
		// The win adds 400 to the 400 left, making 800, and saves league 1 as won with its time.
		// The first prize then drops to 133.
		Assert.Equal (800, X.i.coins);
		Assert.Equal (1, PlayerPrefs.GetInt ("league_1"));
		string time = Play.Text ("race/time/value");
		Assert.Matches (@"^0:\d\d\.\d\d$", time);
		Assert.Equal (X.i.FormatFloatToRaceTime (PlayerPrefs.GetFloat ("league_time_1")), time);
		Assert.Equal (133, X.i.racePrize [0, 0]);

		Play.Run ("send Game(Clone) ModeGarage");
		Play.Frames (2);
		// Back in the garage, league 2 is unlocked and league 3 is still locked.
		Assert.Null (GameObject.Find ("league_2/ButtonGraphics/locked"));
		Assert.NotNull (GameObject.Find ("league_3/ButtonGraphics/locked"));
		Assert.Equal ("133", Play.Text ("league_1/ButtonGraphics/gameModeItem/first_prize/first_prize_value"));
		Assert.Equal (time, Play.Text ("league_1/ButtonGraphics/gameModeItem/best_time/best_time_value"));
	}

	[Fact]
	public void PauseFreezesTheRaceUntilCloseAndTheResultScreenRetriesOrReturns () {
		Game game = Play.Endless ();
		Play.Drive (60);
		// Escape pauses the race: time scale 0, settings shown and a dark background at 0.8 alpha.
		// The car stays put even after a music toggle.
		Play.Run ("key Escape");
		Play.Drive (30);
		Assert.True (X.i.gamePaused);
		Assert.Equal (0f, Time.timeScale);
		Assert.True (game.settings.activeSelf);
		Assert.Equal (0.8f, game.darkBG.GetAlpha (), 3);
		float z = game.carScript.transform.position.z;
		Play.Run ("send settings MusicClick");
		Play.Drive (30);
		Assert.Equal (z, game.carScript.transform.position.z);
		Assert.False (X.i.music);
		// Close resumes the race, and the car moves more than 5 in 30 frames.
		Play.Run ("send settings Close");
		Play.Drive (30);
		Assert.False (X.i.gamePaused);
		Assert.False (game.settings.activeSelf);
		Assert.True (game.carScript.transform.position.z > z + 5);

		// A stopped car is planted 12 ahead in lane 2 for one frame, then 200 frames run on.
		Play.Drive (1, Play.PlantTraffic (2, 12, 0));
		Play.Drive (200);
		// RestartGame builds a new Game with time scale 1, and ModeGarage then replaces the race
		// with the garage.
		Play.Run ("send Game(Clone) RestartGame");
		Play.Frames (2);
		Assert.NotSame (game, X.i.gameScript);
		Assert.Equal (1f, Time.timeScale);
		Play.Run ("send Game(Clone) ModeGarage");
		Play.Frames (2);
		Assert.NotNull (GameObject.Find ("Garage(Clone)"));
		Assert.Null (GameObject.Find ("Game(Clone)"));
	}

	[Fact]
	public void CalibratingAveragesThreeSecondsOfTilt () {
		Game game = Play.Endless ();
		// A tilt of 0.25 held for 210 frames gives a calibration value of -0.25 to three decimals.
		// 130 frames later the window has closed.
		Play.Run ("tilt 0.25");
		Play.Run ("send Game(Clone) Calibrate");
		Assert.Equal (LocalizationManager.i.GetText ("CALIBRATING"), game.calibratingText.text);
		Play.Drive (210);
		Assert.Equal (-0.25f, X.i.accCalibarationVal, 3);
		Assert.Equal (LocalizationManager.i.GetText ("CALIBRATED"), game.calibratingText.text);
		Play.Drive (130);
		Assert.False (game.calibratingWindow.activeSelf);
	}

	[Fact]
	public void ChaseAndBarrierModesBringTheirOwnRoads () {
		Play.StartInGarage ();
		Play.Frames (2);
		// Chase mode at location 3 hides the time-left display.
		Play.Run ("send Garage(Clone) SetGameMode2");
		Play.Run ("send Garage(Clone) SetLocation3");
		Play.Frames (1);
		Assert.Equal (RaceMode.CHASE, X.i.gameMode);
		Assert.False (X.i.gameScript.timeLeftObj.activeSelf);

		foreach (RaceMode mode in new[] { RaceMode.BARRIER_1, RaceMode.BARRIER_2 }) {
			Play.StartInGarage ();
			// The mode is set on X before the garage starts the race. 1000 seconds keep the run
			// going until a barrier shows.
			Play.Run ("set X X.gameMode " + mode);
			Play.Frames (2);
			Play.Run ("send Garage(Clone) SetLocation2");
			Play.Frames (1);
			Game game = X.i.gameScript;
			game.timeLeft = 1000;
			DriveUntil (() => Array.Exists (game.barrierPool, b => b.gameObject.activeSelf));
			Barrier barrier = Array.Find (game.barrierPool, b => b.gameObject.activeSelf);
			int blocks = 0;
			// A BARRIER_1 barrier has four active blocks and a BARRIER_2 barrier has one.
			foreach (Transform block in barrier.transform) {
				blocks += block.gameObject.activeSelf ? 1 : 0;
			}
			Assert.Equal (mode == RaceMode.BARRIER_1 ? 4 : 1, blocks);
		}
	}

	[Fact]
	public void SegmentsAreKeptAheadWithDecorAndSwitchedOffBehind () {
		Game game = Play.Endless ();
		// After 600 frames, every active segment is no more than one length behind the camera and
		// has its left meadow on and exactly one house on the right. The furthest is more than
		// three lengths ahead, and fewer than ten are active.
		Play.Drive (600);
		float camera = game.cameraTransform.position.z, furthest = 0;
		int active = 0;
		foreach (Transform child in game.transform) {
			Segment segment = child.gameObject.GetComponent<Segment> ();
			if (segment != null && child.gameObject.activeSelf) {
				active++;
				furthest = Math.Max (furthest, child.position.z);
				Assert.True (child.position.z >= camera - game.segmentLength);
				Assert.True (segment.objMeadowLeft.activeSelf);
				int houses = 0;
				foreach (Transform house in child.FindChild ("meadow_right/houses")) {
					houses += house.gameObject.activeSelf ? 1 : 0;
				}
				Assert.Equal (1, houses);
			}
		}
		Assert.True (furthest > camera + 3 * game.segmentLength);
		Assert.True (active < 10);
	}

	[Fact]
	public void ScoreTextsRiseAndFadeAndTheDialsFollowTheCar () {
		Game game = Play.Endless ();
		Play.Drive (120);
		// Passing the planted car brings up a score text, which rises and fades within 10 frames
		// and is gone 70 frames later.
		Play.Drive (80, Play.PlantTraffic (3, 15, 10));
		ScoreFade score = Array.Find (game.scoreFade, s => s.gameObject.activeSelf);
		float y = score.transform.localPosition.y, alpha = score._txt.color.a;
		Play.Drive (10);
		Assert.True (score.transform.localPosition.y > y);
		Assert.True (score._txt.color.a < alpha);
		// The nitro dial shows the level divided by the capacity.
		Assert.Equal (game.carScript.nitroLevel / game.carScript.nitroCapacity, game.nitroDepthProgress.progress);
		Assert.True (game.multyDepthProgress.progress > 0);
		Transform combo = GameObject.Find ("combo").transform;
		// The combo label starts at (5,2,0) and is at (8,2,0) 310 frames later.
		Assert.Equal (new Vector3 (5, 2, 0), combo.localPosition);
		Play.Drive (70);
		Assert.False (score.gameObject.activeSelf);
		Play.Drive (240);
		Assert.Equal (new Vector3 (8, 2, 0), combo.localPosition);
		Assert.Equal ("FPS 60", game.fps.text);
		// The rpm needle angle is 135 minus twice the forward speed, compared to whole degrees.
		Assert.Equal (135 - game.carScript.RB.velocity.z * 2, game.rpmIndicator.eulerAngles.z, 0);

		// Once shown, the busted text shrinks from scale 10 to 1 within 30 frames.
		game.txtBusted.SetActive (true);
		Transform busted = game.txtBusted.transform;
		Assert.Equal (10, busted.localScale.x);
		Play.Drive (30);
		Assert.Equal (1, busted.localScale.x);
	}
}
