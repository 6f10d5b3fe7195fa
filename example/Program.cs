// The engine's part, as the Unity player would run the game: builds the scene, then runs frames and
// reads typed commands from standard input, one a line, printing what each did or shows.
// `dotnet run --project example` starts the game, `... -- snake` the particle snake.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class Program {
	public const float frameLength = 1f / 60f;

	public static void Main (string[] args) {
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		if (args.Length > 0 && args [0] == "snake") {
			Builder.BuildSnake ();
		} else {
			Builder.BuildGame ();
		}
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine ()) != null) {
			if (line.Trim ().Length > 0) {
				Console.WriteLine (Run (line));
			}
		}
		PlayerPrefs.Save ();
	}

	/// <summary>
	/// Runs one command: frames N, send OBJECT METHOD [ARG], key KEY, touch DX FRAMES, tilt X,
	/// set OBJECT COMPONENT.FIELD VALUE or show OBJECT. A name with spaces goes in double quotes.
	/// </summary>
	public static string Run (string line) {
		List<string> a = Split (line);
		try {
			switch (a [0]) {
			case "frames":
				int frames = int.Parse (a [1]);
				for (int n = 0; n < frames && !Engine.quitRequested; n++) {
					Engine.Step (frameLength);
				}
				return "ran " + frames + " frames" + (Engine.quitRequested ? ", the game quit" : "");
			case "send":
				if (!tk2dUIManager.Instance.InputEnabled) {
					return "UI input is off";
				}
				Find (a [1]).SendMessage (a [2], a.Count > 3 ? a [3] : null);
				return "sent " + a [2] + " to " + a [1];
			case "key":
				Input.SetKey ((KeyCode)Enum.Parse (typeof (KeyCode), a [1]));
				return a [1] + " is down for the next frame";
			case "touch":
				float dx = float.Parse (a [1], CultureInfo.InvariantCulture), x = Screen.width / 2f;
				int held = int.Parse (a [2]);
				for (int n = 0; n < held; n++) {
					x += dx;
					Input.SetTouch (new Vector2 (x, Screen.height / 2f), new Vector2 (dx, 0f));
					Engine.Step (frameLength);
				}
				return "touched for " + held + " frames, moving " + dx + " a frame";
			case "tilt":
				Input.acceleration = new Vector3 (float.Parse (a [1], CultureInfo.InvariantCulture), 0f, 0f);
				return "tilt " + a [1];
			case "set":
				string[] member = a [2].Split ('.');
				Component component = Find (a [1]).GetComponent (member [0]);
				FieldInfo field = component.GetType ().GetField (member [1]);
				PropertyInfo property = component.GetType ().GetProperty (member [1]);
				Type type = field != null ? field.FieldType : property.PropertyType;
				object value = type.IsEnum ? Enum.Parse (type, a [3]) : Convert.ChangeType (a [3], type, CultureInfo.InvariantCulture);
				if (field != null) {
					field.SetValue (component, value);
				} else {
					property.SetValue (component, value);
				}
				return a [1] + " " + a [2] + " = " + value;
			case "show":
				StringBuilder text = new StringBuilder ();
				Show (Find (a [1]).transform, 0, text);
				return text.ToString ().TrimEnd ();
			}
			return "unknown command: " + a [0];
		} catch (Exception e) {
			return "could not " + line + ": " + e.Message;
		}
	}

	static List<string> Split (string line) {
		List<string> words = new List<string> ();
		string[] parts = line.Trim ().Split ('"');
		for (int n = 0; n < parts.Length; n++) {
			if (n % 2 == 1) {
				words.Add (parts [n]);
			} else {
				words.AddRange (parts [n].Split (new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
			}
		}
		return words;
	}

	static GameObject Find (string name) {
		GameObject go = GameObject.Find (name);
		if (go == null) {
			throw new Exception ("no active object " + name);
		}
		return go;
	}

	/// <summary>
	/// What the screen shows of the object and its children: whether they are on, where, their
	/// texts, sprites, colours and toggle states.
	/// </summary>
	static void Show (Transform t, int depth, StringBuilder text) {
		GameObject go = t.gameObject;
		text.Append (' ', depth * 2).Append (go.name).Append (go.activeSelf ? "" : " (off)").Append (" at ").Append (t.position);
		if (t.eulerAngles != Vector3.zero) {
			text.Append (" turned ").Append (t.eulerAngles);
		}
		if (go.GetComponent<tk2dTextMesh> () != null) {
			text.Append (" text \"").Append (go.GetComponent<tk2dTextMesh> ().text.Replace ("\n", "\\n")).Append ('"');
			AppendColor (text, go.GetComponent<tk2dTextMesh> ().color);
		}
		if (go.GetComponent<tk2dBaseSprite> () != null) {
			text.Append (" sprite ").Append (go.GetComponent<tk2dBaseSprite> ().spriteName ?? "-");
			AppendColor (text, go.GetComponent<tk2dBaseSprite> ().color);
		}
		if (go.GetComponent<tk2dUIToggleButton> () != null) {
			text.Append (go.GetComponent<tk2dUIToggleButton> ().IsOn ? " on" : " off");
		}
		if (go.GetComponent<Renderer> () != null) {
			AppendColor (text, go.GetComponent<Renderer> ().material.color);
		}
		if (go.GetComponent<ParticleSystem> () != null) {
			text.Append (" particles ").Append (go.GetComponent<ParticleSystem> ().particleCount);
		}
		text.AppendLine ();
		if (go.activeSelf) {
			foreach (Transform child in t) {
				Show (child, depth + 1, text);
			}
		}
	}

	static void AppendColor (StringBuilder text, Color color) {
		if (color.r != 1f || color.g != 1f || color.b != 1f || color.a != 1f) {
			text.Append (" colour ").Append (color);
		}
	}
}
