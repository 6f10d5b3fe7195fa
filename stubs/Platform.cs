// Stand-in for UnityEngine's platform services: Time, Input, PlayerPrefs (kept in a file), Resources
// (files under the output's Resources folder), Application, Screen, Debug and the Android Java bridge,
// which fails off Android as Unity's does. The setters marked "host side" are for the example and the
// tests, which stand where the device would.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine {
	public static class Time {
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public enum KeyCode {
		Space = 32,
		Escape = 27,
		RightArrow = 275,
		LeftArrow = 276
	}

	public struct Touch {
		public Vector2 position;
		public Vector2 deltaPosition;
	}

	public static class Input {
		static HashSet<KeyCode> keys = new HashSet<KeyCode> ();
		static List<Touch> touchList = new List<Touch> ();

		public static Vector3 acceleration;
		public static Vector3 mousePosition;

		public static Touch[] touches {
			get { return touchList.ToArray (); }
		}

		public static bool GetKey (KeyCode key) {
			return keys.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key) {
			return keys.Contains (key);
		}

		public static bool GetMouseButton (int button) {
			return false;
		}

		/// <summary>
		/// Host side: the key is pressed during the next frame.
		/// </summary>
		public static void SetKey (KeyCode key) {
			keys.Add (key);
		}

		/// <summary>
		/// Host side: a finger is on the screen during the next frame.
		/// </summary>
		public static void SetTouch (Vector2 position, Vector2 deltaPosition) {
			Touch t = new Touch ();
			t.position = position;
			t.deltaPosition = deltaPosition;
			touchList.Add (t);
		}

		internal static void EndFrame () {
			keys.Clear ();
			touchList.Clear ();
		}
	}

	/// <summary>
	/// Typed values kept in a text file, so progress outlasts a run. A value read as another type
	/// gives the default, as in Unity.
	/// </summary>
	public static class PlayerPrefs {
		static Dictionary<string, object> values;
		static string file = Path.Combine (AppContext.BaseDirectory, "PlayerPrefs.txt");
		static bool dirty;

		/// <summary>
		/// Host side: the file the values are kept in; setting it reads that file.
		/// </summary>
		public static string path {
			get { return file; }
			set {
				file = value;
				values = null;
			}
		}

		static Dictionary<string, object> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, object> ();
					if (File.Exists (file)) {
						foreach (string line in File.ReadAllLines (file)) {
							string[] parts = line.Split ('\t');
							if (parts [0] == "int") {
								values [parts [1]] = int.Parse (parts [2], CultureInfo.InvariantCulture);
							} else {
								values [parts [1]] = float.Parse (parts [2], CultureInfo.InvariantCulture);
							}
						}
					}
				}
				return values;
			}
		}

		public static bool HasKey (string key) {
			return Values.ContainsKey (key);
		}

		public static int GetInt (string key, int defaultValue = 0) {
			object value;
			return Values.TryGetValue (key, out value) && value is int ? (int)value : defaultValue;
		}

		public static float GetFloat (string key, float defaultValue = 0f) {
			object value;
			return Values.TryGetValue (key, out value) && value is float ? (float)value : defaultValue;
		}

		public static void SetInt (string key, int value) {
			Values [key] = value;
			dirty = true;
		}

		public static void SetFloat (string key, float value) {
			Values [key] = value;
			dirty = true;
		}

		/// <summary>
		/// Writes the changes to the file; the engine also does it at the end of every frame.
		/// </summary>
		public static void Save () {
			if (dirty) {
				List<string> lines = new List<string> ();
				foreach (KeyValuePair<string, object> pair in values) {
					lines.Add ((pair.Value is int ? "int" : "float") + "\t" + pair.Key + "\t" + ((IFormattable)pair.Value).ToString (null, CultureInfo.InvariantCulture));
				}
				File.WriteAllLines (file, lines);
				dirty = false;
			}
		}
	}

	public class TextAsset : Object {
		public byte[] bytes;
	}

	public static class Resources {
		/// <summary>
		/// The file at that path, whatever its extension, under the Resources folder beside the
		/// program, as a TextAsset; null when there is none.
		/// </summary>
		public static Object Load (string path) {
			string folder = Path.Combine (AppContext.BaseDirectory, "Resources", Path.GetDirectoryName (path));
			if (Directory.Exists (folder)) {
				foreach (string file in Directory.GetFiles (folder, Path.GetFileName (path) + ".*")) {
					TextAsset asset = new TextAsset ();
					asset.name = Path.GetFileNameWithoutExtension (file);
					asset.bytes = File.ReadAllBytes (file);
					return asset;
				}
			}
			return null;
		}
	}

	public enum SystemLanguage {
		English = 10,
		French = 14,
		German = 15,
		Italian = 21,
		Portuguese = 28,
		Spanish = 34,
		Unknown = 42
	}

	public static class Application {
		public static int targetFrameRate = -1;

		/// <summary>
		/// The machine's language, from its culture; one without a member here is Unknown.
		/// </summary>
		public static SystemLanguage systemLanguage {
			get {
				CultureInfo culture = CultureInfo.CurrentUICulture;
				while (!culture.IsNeutralCulture && culture.Parent != culture && !string.IsNullOrEmpty (culture.Parent.Name)) {
					culture = culture.Parent;
				}
				SystemLanguage language;
				return Enum.TryParse (culture.EnglishName, out language) ? language : SystemLanguage.Unknown;
			}
		}

		public static void Quit () {
			Engine.quitRequested = true;
		}
	}

	public static class Screen {
		public static int width {
			get { return 1280; }
		}

		public static int height {
			get { return 720; }
		}
	}

	public static class Debug {
		public static void Log (object message) {
			Console.WriteLine (message);
		}
	}

	public class AndroidJavaObject {
		public AndroidJavaObject (string className) {
			throw new Exception ("AndroidJavaObject: Java classes are only available on Android");
		}

		public T Call<T> (string methodName, params object[] args) {
			throw new Exception ("AndroidJavaObject: Java classes are only available on Android");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		public AndroidJavaClass (string className) : base (className) {
		}

		public T CallStatic<T> (string methodName, params object[] args) {
			throw new Exception ("AndroidJavaClass: Java classes are only available on Android");
		}

		public T GetStatic<T> (string fieldName) {
			throw new Exception ("AndroidJavaClass: Java classes are only available on Android");
		}
	}
}
