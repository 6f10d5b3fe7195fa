// Stand-in for the Unity engine's player loop: activation with Awake / OnEnable / OnDisable, Start,
// Update and LateUpdate, coroutines, Instantiate and Destroy, rigidbody motion and box-collider
// contacts. Step and Reset are for the host side (the example and the tests), which Unity would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject> ();
		static List<Component> scripts = new List<Component> ();
		static List<Coroutine> coroutines = new List<Coroutine> ();
		static HashSet<long> contacts = new HashSet<long> ();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo> ();
		static HashSet<string> logged = new HashSet<string> ();
		internal static int frameCount;
		internal static float time;

		/// <summary>
		/// Set by Application.Quit; the host ends its loop.
		/// </summary>
		public static bool quitRequested;

		/// <summary>
		/// Host side: runs one frame of the given length in unscaled seconds.
		/// </summary>
		public static void Step (float seconds) {
			frameCount++;
			Time.unscaledDeltaTime = seconds;
			Time.deltaTime = seconds * Time.timeScale;
			Time.smoothDeltaTime = Time.deltaTime;
			time += Time.deltaTime;
			// What the host destroyed between frames (a click's handler) goes before this frame.
			DestroyPending ();
			StepPhysics ();
			foreach (Component c in Live ()) {
				if (!c.started) {
					c.started = true;
					Call (c, "Start");
				}
			}
			foreach (Component c in Live ()) {
				if (c.started) {
					Call (c, "Update");
				}
			}
			foreach (Coroutine c in coroutines.ToArray ()) {
				if (!c.done && Running (c.owner) && Ready (c)) {
					Resume (c);
				}
			}
			foreach (Component c in Live ()) {
				if (c.started) {
					Call (c, "LateUpdate");
				}
			}
			DestroyPending ();
			PlayerPrefs.Save ();
			Input.EndFrame ();
		}

		static void DestroyPending () {
			foreach (GameObject go in objects.ToArray ()) {
				if (go.pendingDestroy && !go.destroyed) {
					go.active = false;
					UpdateActivation (go);
					go.transform.parent = null;
					MarkDestroyed (go);
				}
			}
			objects.RemoveAll (go => go.destroyed);
			scripts.RemoveAll (c => c.IsDestroyed ());
		}

		/// <summary>
		/// Host side: drops every object and starts time again, as a fresh run of the player. The
		/// PlayerPrefs are saved first, as quitting does.
		/// </summary>
		public static void Reset () {
			PlayerPrefs.Save ();
			foreach (GameObject go in objects) {
				go.destroyed = true;
			}
			objects.Clear ();
			scripts.Clear ();
			coroutines.Clear ();
			contacts.Clear ();
			frameCount = 0;
			time = 0f;
			Time.timeScale = 1f;
			tk2dUIManager.Instance.InputEnabled = true;
			quitRequested = false;
			Input.EndFrame ();
		}

		static IEnumerable<Component> Live () {
			foreach (Component c in scripts.ToArray ()) {
				if (Running (c)) {
					yield return c;
				}
			}
		}

		static bool Running (Component c) {
			return c.enabledCalled && !c.IsDestroyed () && !c.gameObject.pendingDestroy && c.gameObject.activeInHierarchy;
		}

		static void MarkDestroyed (GameObject go) {
			go.destroyed = true;
			foreach (Transform child in go.transform.children) {
				MarkDestroyed (child.gameObject);
			}
		}

		internal static void Destroy (GameObject go) {
			go.pendingDestroy = true;
			foreach (Transform child in go.transform.children) {
				Destroy (child.gameObject);
			}
		}

		/// <summary>
		/// Sends Awake and OnEnable to the scripts of objects that have become active in the
		/// hierarchy, parents first, and OnDisable to those that have gone inactive.
		/// </summary>
		internal static void UpdateActivation (GameObject go) {
			foreach (Component c in go.components.ToArray ()) {
				if (go.activeInHierarchy) {
					if (!c.awoken) {
						c.awoken = true;
						if (HasMessages (c)) {
							scripts.Add (c);
						}
						Call (c, "Awake");
					}
					if (go.activeInHierarchy && !c.enabledCalled) {
						c.enabledCalled = true;
						Call (c, "OnEnable");
					}
				} else if (c.enabledCalled) {
					c.enabledCalled = false;
					coroutines.RemoveAll (r => r.owner == c);
					Call (c, "OnDisable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray ()) {
				UpdateActivation (child.gameObject);
			}
		}

		internal static Component AddComponent (GameObject go, Type type) {
			foreach (RequireComponent required in type.GetCustomAttributes (typeof (RequireComponent), true)) {
				if (go.components.Find (c => required.type.IsInstanceOfType (c)) == null) {
					AddComponent (go, required.type);
				}
			}
			Component component = (Component)Activator.CreateInstance (type, true);
			component.owner = go;
			go.components.Add (component);
			FillEmptyLists (component);
			if (go.activeInHierarchy) {
				UpdateActivation (go);
			}
			return component;
		}

		/// <summary>
		/// As Unity's serializer does, a serialized array or list field of a script that holds null
		/// gets an empty one.
		/// </summary>
		static void FillEmptyLists (Component c) {
			foreach (FieldInfo f in SerializedFields (c.GetType ())) {
				if (f.GetValue (c) == null) {
					if (f.FieldType.IsArray && f.FieldType.GetArrayRank () == 1) {
						f.SetValue (c, Array.CreateInstance (f.FieldType.GetElementType (), 0));
					} else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition () == typeof (List<>)) {
						f.SetValue (c, Activator.CreateInstance (f.FieldType));
					}
				}
			}
		}

		/// <summary>
		/// The fields that Instantiate copies: every field of an engine type, the public fields of a
		/// script. Private script fields keep the values that the script's own initializers give.
		/// </summary>
		static IEnumerable<FieldInfo> SerializedFields (Type type) {
			for (Type t = type; t != typeof (MonoBehaviour) && t != typeof (Component); t = t.BaseType) {
				bool engineType = t.Assembly == typeof (Engine).Assembly;
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if ((engineType || f.IsPublic) && !f.IsInitOnly && !f.IsDefined (typeof (NonSerializedAttribute), false)) {
						yield return f;
					}
				}
			}
		}

		/// <summary>
		/// A deep copy of the original's hierarchy, named "NAME(Clone)", with references into that
		/// hierarchy pointed at the copy. It runs Awake and OnEnable when it is active.
		/// </summary>
		internal static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
			Dictionary<Object, Object> map = new Dictionary<Object, Object> ();
			GameObject clone = CloneTree (original, map);
			foreach (KeyValuePair<Object, Object> pair in map) {
				if (pair.Key is Component && !(pair.Key is Transform)) {
					foreach (FieldInfo f in SerializedFields (pair.Key.GetType ())) {
						f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
					}
					FillEmptyLists ((Component)pair.Value);
				}
			}
			clone.objectName = original.objectName + "(Clone)";
			clone.transform.localPosition = position;
			clone.transform.localRotation = rotation;
			UpdateActivation (clone);
			return clone;
		}

		static GameObject CloneTree (GameObject original, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject (original.objectName);
			copy.active = original.active;
			copy.layer = original.layer;
			copy.tag = original.tag;
			map [original] = copy;
			map [original.transform] = copy.transform;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localRotation = original.transform.localRotation;
			copy.transform.localScale = original.transform.localScale;
			foreach (Component c in original.components) {
				if (!(c is Transform)) {
					Component cc = (Component)Activator.CreateInstance (c.GetType (), true);
					cc.owner = copy;
					copy.components.Add (cc);
					map [c] = cc;
				}
			}
			foreach (Transform child in original.transform.children) {
				GameObject childCopy = CloneTree (child.gameObject, map);
				childCopy.transform.parentTransform = copy.transform;
				copy.transform.children.Add (childCopy.transform);
			}
			return copy;
		}

		static object Remap (object value, Dictionary<Object, Object> map) {
			Object mapped;
			if (value is Object && map.TryGetValue ((Object)value, out mapped)) {
				return mapped;
			}
			if (value is Array && ((Array)value).Rank == 1) {
				Array array = (Array)((Array)value).Clone ();
				for (int i = 0; i < array.Length; i++) {
					array.SetValue (Remap (array.GetValue (i), map), i);
				}
				return array;
			}
			if (value is IList && value.GetType ().IsGenericType) {
				IList list = (IList)Activator.CreateInstance (value.GetType ());
				foreach (object item in (IList)value) {
					list.Add (Remap (item, map));
				}
				return list;
			}
			return value;
		}

		internal static Coroutine StartCoroutine (MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.Log ("Coroutine couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine ();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add (c);
			Resume (c);
			return c;
		}

		internal static void StopCoroutine (MonoBehaviour owner, IEnumerator routine) {
			foreach (Coroutine c in coroutines.FindAll (r => r.owner == owner && r.routine == routine)) {
				c.done = true;
				coroutines.Remove (c);
			}
		}

		/// <summary>
		/// null waits a frame, WaitForSeconds waits scaled time and a Coroutine waits for its end.
		/// </summary>
		static bool Ready (Coroutine c) {
			if (c.current is WaitForSeconds) {
				return time >= c.resumeAt;
			}
			if (c.current is Coroutine) {
				return ((Coroutine)c.current).done;
			}
			return frameCount > c.frame;
		}

		static void Resume (Coroutine c) {
			try {
				if (c.routine.MoveNext ()) {
					c.current = c.routine.Current;
					c.frame = frameCount;
					if (c.current is WaitForSeconds) {
						c.resumeAt = time + ((WaitForSeconds)c.current).seconds;
					}
					return;
				}
			} catch (Exception e) {
				LogException (e);
			}
			c.done = true;
			coroutines.Remove (c);
		}

		static void StepPhysics () {
			List<Collider> colliders = new List<Collider> ();
			foreach (GameObject go in objects.ToArray ()) {
				if (go.activeInHierarchy && !go.pendingDestroy) {
					Rigidbody rb = go.GetComponent<Rigidbody> ();
					if (rb != null && !rb.isKinematic) {
						go.transform.position += rb.velocity * Time.deltaTime;
					}
					colliders.AddRange (go.components.FindAll (c => c is Collider).ConvertAll (c => (Collider)c));
				}
			}
			HashSet<long> touching = new HashSet<long> ();
			for (int i = 0; i < colliders.Count; i++) {
				for (int j = i + 1; j < colliders.Count; j++) {
					Collider a = colliders [i], b = colliders [j];
					Rigidbody rbA = a.attachedRigidbody, rbB = b.attachedRigidbody;
					if (rbA == rbB || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) {
						continue;
					}
					long key = Math.Min (a.GetInstanceID (), b.GetInstanceID ()) * 100000000L + Math.Max (a.GetInstanceID (), b.GetInstanceID ());
					bool trigger = a.isTrigger || b.isTrigger;
					if (a.Overlaps (b)) {
						touching.Add (key);
						if (contacts.Add (key)) {
							Contact (a, b, trigger ? "OnTriggerEnter" : "OnCollisionEnter");
						}
					} else if (contacts.Remove (key) && trigger) {
						Contact (a, b, "OnTriggerExit");
					}
				}
			}
			contacts.IntersectWith (touching);
		}

		/// <summary>
		/// The message goes to the scripts of each collider's object and of its rigidbody's object.
		/// </summary>
		static void Contact (Collider a, Collider b, string message) {
			foreach (Collider[] pair in new Collider[][] { new Collider[] { a, b }, new Collider[] { b, a } }) {
				object arg = message == "OnCollisionEnter" ? (object)new Collision (pair [1].gameObject) : pair [1];
				HashSet<GameObject> targets = new HashSet<GameObject> { pair [0].gameObject };
				if (pair [0].attachedRigidbody != null) {
					targets.Add (pair [0].attachedRigidbody.gameObject);
				}
				foreach (GameObject go in targets) {
					foreach (Component c in go.components.ToArray ()) {
						if (Running (c)) {
							Call (c, message, arg);
						}
					}
				}
			}
		}

		internal static void SendMessage (Component c, string name, object value) {
			MethodInfo m = Method (c.GetType (), name, value == null ? 0 : 1);
			if (m == null && value != null) {
				m = Method (c.GetType (), name, 0);
				value = null;
			}
			if (m != null && value is string && m.GetParameters () [0].ParameterType != typeof (string)) {
				Type type = m.GetParameters () [0].ParameterType;
				value = type.IsEnum ? Enum.Parse (type, (string)value) : Convert.ChangeType (value, type, CultureInfo.InvariantCulture);
			}
			if (m != null) {
				Invoke (c, m, value == null ? null : new object[] { value });
			}
		}

		static bool HasMessages (Component c) {
			foreach (string name in new string[] { "Start", "Update", "LateUpdate" }) {
				if (Method (c.GetType (), name, 0) != null) {
					return true;
				}
			}
			return false;
		}

		static void Call (Component c, string name, object arg = null) {
			MethodInfo m = Method (c.GetType (), name, arg == null ? 0 : 1);
			if (m != null) {
				Invoke (c, m, arg == null ? null : new object[] { arg });
			}
		}

		/// <summary>
		/// Messages are found by name whatever their access, the most derived first, as Unity does.
		/// </summary>
		static MethodInfo Method (Type type, string name, int parameters) {
			string key = type.FullName + "." + name + "/" + parameters;
			MethodInfo found;
			if (!methods.TryGetValue (key, out found)) {
				for (Type t = type; t != null && found == null; t = t.BaseType) {
					foreach (MethodInfo m in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (m.Name == name && m.GetParameters ().Length == parameters && !m.IsGenericMethod) {
							found = m;
							break;
						}
					}
				}
				methods [key] = found;
			}
			return found;
		}

		static void Invoke (Component c, MethodInfo m, object[] args) {
			try {
				m.Invoke (c, args);
			} catch (TargetInvocationException e) {
				LogException (e.InnerException);
			}
		}

		/// <summary>
		/// As in Unity, an exception in a script is logged and the frame goes on. Repeats of one
		/// are collapsed, as Unity's console does.
		/// </summary>
		static void LogException (Exception e) {
			if (logged.Add (e.GetType ().Name + e.Message + e.StackTrace)) {
				Console.Error.WriteLine (e.GetType ().Name + ": " + e.Message + "\n" + e.StackTrace);
			}
		}
	}
}
