using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Starts the game through the example's builder on a fresh engine, with its own save file, and
/// drives it with the example's typed commands.
/// </summary>
public static class Play {
	/// <summary>
	/// saved: PlayerPrefs lines ("int\tT_1\t1") written before the start, as an earlier run would.
	/// </summary>
	public static void Start (params string[] saved) {
		Engine.Reset ();
		string file = Path.Combine (Path.GetTempPath (), "game-tests.prefs");
		File.WriteAllLines (file, saved);
		PlayerPrefs.path = file;
		Builder.BuildGame ();
	}

	/// <summary>
	/// A run past both tutorials.
	/// </summary>
	public static void StartInGarage (params string[] saved) {
		Start (Saved (saved, "int\tT_1\t1", "int\tT_2\t1"));
	}

	public static string[] Saved (string[] saved, params string[] more) {
		string[] all = new string[saved.Length + more.Length];
		saved.CopyTo (all, 0);
		more.CopyTo (all, saved.Length);
		return all;
	}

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
}
