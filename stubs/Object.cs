// Stand-in for UnityEngine's scene graph: Object, GameObject, Component, Transform and MonoBehaviour.
// They hold the hierarchy and hand the lifecycle work (activation, messages, coroutines, Instantiate,
// Destroy) to Engine, which does it as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Object {
		static int nextInstanceID;

		int instanceID = ++nextInstanceID;
		internal string objectName;
		internal bool destroyed;

		public string name {
			get { return this is Component ? ((Component)this).gameObject.objectName : objectName; }
			set {
				if (this is Component) {
					((Component)this).gameObject.objectName = value;
				} else {
					objectName = value;
				}
			}
		}

		public int GetInstanceID () {
			return instanceID;
		}

		public static Object Instantiate (Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be cloned here: a Component throws an InvalidCastException,
			// where Unity clones the component's whole GameObject and returns the new copy of that
			// component.
			return Engine.Instantiate ((GameObject)original, position, rotation);
		}

		/// <summary>
		/// The object goes at the end of the frame; from then on it compares equal to null.
		/// </summary>
		public static void Destroy (Object obj) {
			// Only GameObjects are destroyed; a Component passed in is silently left in place,
			// where Unity removes just that component from its object.
			if (obj is GameObject && obj) {
				Engine.Destroy ((GameObject)obj);
			}
		}

		internal virtual bool IsDestroyed () {
			return destroyed;
		}

		static bool IsNull (Object o) {
			return ReferenceEquals (o, null) || o.IsDestroyed ();
		}

		public static bool operator == (Object a, Object b) {
			if (IsNull (a) || IsNull (b)) {
				return IsNull (a) && IsNull (b);
			}
			return ReferenceEquals (a, b);
		}

		public static bool operator != (Object a, Object b) {
			return !(a == b);
		}

		public static implicit operator bool (Object o) {
			return !IsNull (o);
		}

		public override bool Equals (object other) {
			return ReferenceEquals (this, other);
		}

		public override int GetHashCode () {
			return instanceID;
		}

		/// <summary>
		/// This gives the bare name, or the type name when there is none, where Unity gives the
		/// name followed by the type in brackets.
		/// </summary>
		public override string ToString () {
			return objectName ?? GetType ().Name;
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component> ();
		internal bool active = true;
		internal bool pendingDestroy;

		public int layer;
		public string tag = "Untagged";

		public GameObject (string name) {
			objectName = name;
			components.Add (new Transform (this));
			Engine.objects.Add (this);
		}

		public Transform transform {
			get { return (Transform)components [0]; }
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (active != value) {
				active = value;
				Engine.UpdateActivation (this);
			}
		}

		public T GetComponent<T> () {
			foreach (Component c in components) {
				if (c is T) {
					return (T)(object)c;
				}
			}
			return default (T);
		}

		public Component GetComponent (string type) {
			return components.Find (c => c.GetType ().Name == type);
		}

		public T AddComponent<T> () where T : Component {
			return (T)Engine.AddComponent (this, typeof (T));
		}

		/// <summary>
		/// Calls the method on every script of this active object; a text argument is converted to
		/// the method's parameter type.
		/// </summary>
		public void SendMessage (string methodName, object value = null) {
			if (activeInHierarchy) {
				foreach (Component c in components.ToArray ()) {
					Engine.SendMessage (c, methodName, value);
				}
			}
		}

		/// <summary>
		/// The first active object of that name, or at that path of names such as "a/b".
		/// </summary>
		public static GameObject Find (string name) {
			string[] path = name.Split (new char[] { '/' }, 2);
			foreach (GameObject go in Engine.objects) {
				if (go.objectName == path [0] && go.activeInHierarchy && !go.pendingDestroy) {
					Transform t = path.Length == 1 ? go.transform : go.transform.FindChild (path [1]);
					if (t != null && t.gameObject.activeInHierarchy) {
						return t.gameObject;
					}
				}
			}
			return null;
		}
	}

	public class Component : Object {
		internal GameObject owner;
		internal bool awoken, enabledCalled, started;

		public GameObject gameObject {
			get { return owner; }
		}

		public Transform transform {
			get { return owner.transform; }
		}

		public T GetComponent<T> () {
			return owner.GetComponent<T> ();
		}

		internal override bool IsDestroyed () {
			return destroyed || owner.destroyed;
		}
	}

	public class MonoBehaviour : Component {
		/// <summary>
		/// Runs the routine to its first yield at once. It stops when this object is switched off
		/// or destroyed.
		/// </summary>
		public Coroutine StartCoroutine (IEnumerator routine) {
			return Engine.StartCoroutine (this, routine);
		}

		/// <summary>
		/// Stops only the coroutine that was started with this same enumerator.
		/// </summary>
		public void StopCoroutine (IEnumerator routine) {
			Engine.StopCoroutine (this, routine);
		}
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform (GameObject owner) {
			this.owner = owner;
		}

		/// <summary>
		/// The world position stays when the parent changes, as in Unity.
		/// </summary>
		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				bool wasActive = gameObject.activeInHierarchy;
				if (parentTransform != null) {
					parentTransform.children.Remove (this);
				}
				parentTransform = value;
				if (value != null) {
					value.children.Add (this);
				}
				// Only world position and rotation are restored; localScale is kept as it was, so
				// under a scaled parent the world scale changes, where Unity keeps world scale
				// too.
				position = worldPosition;
				rotation = worldRotation;
				if (wasActive != gameObject.activeInHierarchy) {
					Engine.UpdateActivation (gameObject);
				}
			}
		}

		public Vector3 lossyScale {
			get { return parent == null ? localScale : Vector3.Scale (parent.lossyScale, localScale); }
		}

		public Vector3 position {
			get { return parent == null ? localPosition : parent.TransformPoint (localPosition); }
			set { localPosition = parent == null ? value : parent.InverseTransformPoint (value); }
		}

		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse (parent.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler (value); }
		}

		internal Vector3 TransformPoint (Vector3 p) {
			return position + rotation * Vector3.Scale (lossyScale, p);
		}

		internal Vector3 InverseTransformPoint (Vector3 p) {
			Vector3 s = lossyScale;
			return Vector3.Scale (new Vector3 (1f / s.x, 1f / s.y, 1f / s.z), Quaternion.Inverse (rotation) * (p - position));
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild (int index) {
			return children [index];
		}

		/// <summary>
		/// Finds a descendant by a path of names such as "speed/button", inactive ones too.
		/// </summary>
		public Transform FindChild (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.children.Find (c => c.name == part);
				if (t == null) {
					return null;
				}
			}
			return t;
		}

		public void Translate (Vector3 translation) {
			position += rotation * translation;
		}

		public void Translate (float x, float y, float z) {
			Translate (new Vector3 (x, y, z));
		}

		public void Rotate (Vector3 eulerAngles) {
			localRotation = localRotation * Quaternion.Euler (eulerAngles);
		}

		public void Rotate (float x, float y, float z) {
			Rotate (new Vector3 (x, y, z));
		}

		public IEnumerator GetEnumerator () {
			return children.ToArray ().GetEnumerator ();
		}
	}

	public sealed class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds (float seconds) {
			this.seconds = seconds;
		}
	}

	public sealed class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object current;
		internal int frame;
		internal float resumeAt;
		internal bool done;
	}

	[AttributeUsage (AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {
	}

	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type type;

		public RequireComponent (Type type) {
			this.type = type;
		}
	}
}
