/*
 * Each test starts an endless run with Play.Endless, presses buttons or touches through Play.Run
 * commands, advances the game with Play.Drive and then checks the state of Game and the player
 * car. Traffic cars placed with Play.PlantTraffic are passed to Drive along with its count.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Wehicle's driving and the race jobs that rest on it: steering, overtakes and nitro, crashes,
/// traffic going back to its pool.
/// </summary>
public class DrivingTests {
	[Fact]
	public void LaneButtonsAndSwipesChangeLaneOncePerTouch () {
		Game game = Play.Endless ();
		PlayerCarLow car = game.carScript;
		Play.Run ("send Game(Clone) TurnRightClicked");
		Play.Drive (60);
		Assert.Equal (3, car.lane);
		// The car must also reach lane 3's x within 0.05, not only change its lane number.
		Assert.InRange (car.transform.position.x, car.laneX [3] - 0.05f, car.laneX [3] + 0.05f);

		Play.Run ("send Game(Clone) SetSwipe true");
		Assert.False (game.btnTurnLeft.activeSelf);
		// Swipe mode hides the lane buttons. A negative first value moves one lane left and a
		// positive one moves one lane right, and the check after a single Drive step shows the
		// lane changes at once.
		Play.Run ("touch -20 10");
		Play.Drive (1);
		Assert.Equal (2, car.lane);
		Play.Run ("touch 20 3");
		Play.Drive (60);
		Assert.Equal (3, car.lane);
		Assert.InRange (car.transform.position.x, car.laneX [3] - 0.05f, car.laneX [3] + 0.05f);
	}

	[Fact]
	public void PassingCarsInTheNextLaneAddsNitroByComboThatRunsOut () {
		Game game = Play.Endless ();
		PlayerCarLow car = game.carScript;
		Play.Drive (120);
		Wehicle first = Play.PlantTraffic (3, 15, 10), second = Play.PlantTraffic (1, 30, 10);
		Play.Drive (120, first, second);
		Assert.Equal (2, game.iOvertakes);
		Assert.Equal (2, game.comboCount);
		// There are three steps in all. The first pass adds one, and the second, at combo 2, adds
		// two, which is the "NITRO +" text shown.
		Assert.Equal (car.nitroStep * 3, car.nitroLevel);
		Assert.Contains (game.scoreFade, s => s._txt.text == "NITRO +" + car.nitroStep * 2 && s.gameObject.activeSelf);
		Play.Drive (90);
		// With no further passes, the combo runs out.
		Assert.Equal (0, game.comboCount);
	}

	[Fact]
	public void AFullNitroShowsItsButtonBurnsFasterAndEmpties () {
		Game game = Play.Endless ();
		PlayerCarLow car = game.carScript;
		Play.Drive (300);
		float speed = car.RB.velocity.z;
		Play.Run ("send Game(Clone) NitroClicked");
		// Clicking before the tank is full must not start the nitro.
		Assert.False (car.nitroActive);

		car.nitroLevel = car.nitroCapacity;
		Play.Drive (1);
		Assert.True (game.btnNitro.activeSelf);
		Play.Run ("send Game(Clone) NitroClicked");
		Play.Drive (60);
		Assert.True (car.nitroActive);
		Assert.True (car.RB.velocity.z > speed + 5);
		Assert.True (game.cameraTransform.gameObject.GetComponent<Camera> ().fieldOfView > 50);
		Assert.False (game.btnNitro.activeSelf);

		Wehicle passed = Play.PlantTraffic (3, 15, 10);
		Play.Drive (60, passed);
		// A pass while the nitro burns shows "=BOOST=" instead of a nitro gain.
		Assert.Contains (game.scoreFade, s => s._txt.text == "=BOOST=");
		Play.Drive (200);
		Assert.False (car.nitroActive);
		Assert.Equal (0, car.nitroLevel);
	}

	[Fact]
	public void HittingACarEndsTheRunOnTheResultScreen () {
		Game game = Play.Endless ();
		Play.Drive (60);
		Wehicle ahead = Play.PlantTraffic (2, 15, 0);
		Play.Drive (120, ahead);
		Assert.True (game.carScript.gameOver);
		Assert.True (game.resultScreen.gameObject.activeInHierarchy);
	}

	[Fact]
	public void TrafficLeftBehindGoesBackToItsPool () {
		Game game = Play.Endless ();
		Wehicle parked = Play.PlantTraffic (0, 20, 0);
		Play.Drive (240, parked);
		// The car must be behind the camera and switched off, not destroyed.
		Assert.True (parked.transform.position.z < game.cameraTransform.position.z);
		Assert.False (parked.gameObject.activeSelf);
	}
}
