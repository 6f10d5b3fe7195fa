using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's builder on a fresh engine, with its own save file, and
/// drives it with the example's typed commands.
/// </summary>
public static class Play {
	static string file = Path.Combine (Path.GetTempPath (), "game-tests.prefs");

	/// <summary>
	/// saved: PlayerPrefs lines ("int\tT_1\t1") written before the start, as an earlier run would.
	/// </summary>
	public static void Start (params string[] saved) {
		Engine.Reset ();
		File.WriteAllLines (file, saved);
		Restart ();
	}

	/// <summary>
	/// The game started again on what the last run saved.
	/// </summary>
	public static void Restart () {
		Engine.Reset ();
		PlayerPrefs.path = file;
		Builder.BuildGame ();
	}

	/// <summary>
	/// A run past both tutorials.
	/// </summary>
	public static void StartInGarage (params string[] saved) {
		Start (saved.Concat (new[] { "int\tT_1\t1", "int\tT_2\t1" }).ToArray ());
	}

	/// <summary>
	/// An endless run at location 1, started from the garage's mode menu with the given car.
	/// </summary>
	public static Game Endless (int car = 0, params string[] saved) {
		StartInGarage (saved);
		X.i.carSelected = car;
		Frames (2);
		Run ("send Garage(Clone) SetGameMode1");
		Frames (1);
		return X.i.gameScript;
	}

	/// <summary>
	/// Car 7 bought and its speed upgraded to the top: 66 units/s.
	/// </summary>
	public static string[] fastCar = { "int\tplayerCars[7].owned\t1", "int\tplayerCars[7].upgradeSpeed\t3" };

	public static string Run (string command) {
		return Program.Run (command);
	}

	public static void Frames (int count) {
		Program.Run ("frames " + count);
	}

	public static T Find<T> (string name) {
		return GameObject.Find (name).GetComponent<T> ();
	}

	public static string Text (string name) {
		return Find<tk2dTextMesh> (name).text;
	}

	/// <summary>
	/// Runs frames with the game's own traffic taken off the road, so that only the cars a test
	/// plants (kept) are met.
	/// </summary>
	public static void Drive (int frames, params Wehicle[] kept) {
		for (int n = 0; n < frames; n++) {
			foreach (Wehicle car in X.i.gameScript.trafficPool) {
				if (System.Array.IndexOf (kept, car) < 0) {
					car.gameObject.SetActive (false);
				}
			}
			Frames (1);
		}
	}

	public static System.Collections.Generic.List<Wehicle> Cars (Game game, params WehicleType[] types) {
		System.Collections.Generic.List<Wehicle> cars = new System.Collections.Generic.List<Wehicle> ();
		foreach (Transform child in game.transform) {
			Wehicle car = child.gameObject.GetComponent<Wehicle> ();
			if (car != null && child.gameObject.activeInHierarchy && System.Array.IndexOf (types, car.wehicleType) >= 0) {
				cars.Add (car);
			}
		}
		return cars;
	}

	/// <summary>
	/// A pooled traffic car put on the road, as Game does, at a distance ahead of the player's car.
	/// </summary>
	public static Wehicle PlantTraffic (int lane, float ahead, float speed) {
		Game game = X.i.gameScript;
		Wehicle car = System.Array.Find (game.trafficPool, c => !c.gameObject.activeInHierarchy);
		car.SetWehicleProperties (WehicleType.TRAFFIC, lane, Direction.NORMAL, speed, game);
		car.transform.position = new Vector3 (car.laneX [lane], car.transform.position.y, game.carScript.transform.position.z + ahead);
		return car;
	}
}
