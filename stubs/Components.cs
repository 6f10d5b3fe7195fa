// Stand-in for UnityEngine's built-in components and assets: physics (Rigidbody, box colliders,
// layers), Camera, renderers, materials, meshes, particles, audio and animation. Physics moves
// bodies and reports contacts through Engine; the rest hold their values and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine {
	public class Rigidbody : Component {
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>
		/// A continuous force on a body of mass 1: the velocity changes by force over the frame.
		/// </summary>
		public void AddForce (Vector3 force) {
			velocity += force * Time.deltaTime;
		}

		public void AddForce (float x, float y, float z) {
			AddForce (new Vector3 (x, y, z));
		}
	}

	public class Collider : Component {
		public bool isTrigger;

		internal Rigidbody attachedRigidbody {
			get {
				for (Transform t = transform; t != null; t = t.parent) {
					Rigidbody rb = t.gameObject.GetComponent<Rigidbody> ();
					if (rb != null) {
						return rb;
					}
				}
				return null;
			}
		}

		internal virtual bool Overlaps (Collider other) {
			return false;
		}
	}

	/// <summary>
	/// An axis-aligned box: the object's rotation is not applied.
	/// </summary>
	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;

		internal override bool Overlaps (Collider other) {
			BoxCollider box = other as BoxCollider;
			if (box == null) {
				return false;
			}
			Vector3 a = transform.position, b = box.transform.position;
			Vector3 ha = Vector3.Scale (size, transform.lossyScale) / 2f, hb = Vector3.Scale (box.size, box.transform.lossyScale) / 2f;
			return Mathf.Abs (a.x - b.x) < Mathf.Abs (ha.x) + Mathf.Abs (hb.x) && Mathf.Abs (a.y - b.y) < Mathf.Abs (ha.y) + Mathf.Abs (hb.y) && Mathf.Abs (a.z - b.z) < Mathf.Abs (ha.z) + Mathf.Abs (hb.z);
		}
	}

	public class Collision {
		public GameObject gameObject;

		public Collision (GameObject gameObject) {
			this.gameObject = gameObject;
		}
	}

	public static class LayerMask {
		static Dictionary<string, int> layers = new Dictionary<string, int> { { "Default", 0 } };

		/// <summary>
		/// Each layer name gets its own number, from 8 on as user layers do.
		/// </summary>
		public static int NameToLayer (string layerName) {
			int layer;
			if (!layers.TryGetValue (layerName, out layer)) {
				layer = layers.Count + 7;
				layers [layerName] = layer;
			}
			return layer;
		}
	}

	public enum RenderingPath {
		UsePlayerSettings = -1,
		VertexLit = 0
	}

	public static class RenderSettings {
		public static float ambientIntensity = 1f;
		public static Color ambientLight;
	}

	public class Camera : Component {
		public float fieldOfView = 60f;
		public RenderingPath renderingPath = RenderingPath.UsePlayerSettings;

		/// <summary>
		/// The active camera whose object is tagged MainCamera.
		/// </summary>
		public static Camera main {
			get {
				foreach (GameObject go in Engine.objects) {
					if (go.tag == "MainCamera" && go.activeInHierarchy && !go.pendingDestroy && go.GetComponent<Camera> () != null) {
						return go.GetComponent<Camera> ();
					}
				}
				return null;
			}
		}

		/// <summary>
		/// A plain perspective projection onto the screen, in pixels from its lower left corner.
		/// </summary>
		public Vector3 WorldToScreenPoint (Vector3 position) {
			Vector3 p = Quaternion.Inverse (transform.rotation) * (position - transform.position);
			float focal = Screen.height / 2f / (float)System.Math.Tan (fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3 (Screen.width / 2f + p.x * focal / p.z, Screen.height / 2f + p.y * focal / p.z, p.z);
		}
	}

	public class Texture : Object {
	}

	public class Shader : Object {
		public static Shader Find (string name) {
			Shader shader = new Shader ();
			shader.name = name;
			return shader;
		}
	}

	public class Material : Object {
		public Color color = Color.white;
		public Shader shader;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture> ();
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		public Material () {
		}

		public Material (Material source) {
			color = source.color;
			shader = source.shader;
			textures = new Dictionary<string, Texture> (source.textures);
			offsets = new Dictionary<string, Vector2> (source.offsets);
			objectName = source.objectName;
		}

		public void SetTexture (string name, Texture value) {
			textures [name] = value;
		}

		public Texture GetTexture (string name) {
			Texture value;
			textures.TryGetValue (name, out value);
			return value;
		}

		public void SetTextureOffset (string name, Vector2 value) {
			offsets [name] = value;
		}
	}

	public class Renderer : Component {
		Material sharedMaterial = new Material ();
		[System.NonSerialized] Material instance;

		/// <summary>
		/// Reading it gives this renderer its own copy of the shared material, as in Unity.
		/// </summary>
		public Material material {
			get {
				if (instance == null) {
					instance = new Material (sharedMaterial);
				}
				return instance;
			}
			set { instance = value; }
		}
	}

	public class MeshRenderer : Renderer {
	}

	public class TrailRenderer : Renderer {
		public void Clear () {
		}
	}

	public class Mesh : Object {
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv2 = new Vector2[0];

		public void RecalculateNormals () {
		}
	}

	public class MeshFilter : Component {
		Mesh sharedMesh = new Mesh ();
		[System.NonSerialized] Mesh instance;

		public Mesh mesh {
			get {
				if (instance == null) {
					instance = new Mesh ();
					instance.uv = (Vector2[])sharedMesh.uv.Clone ();
					instance.uv2 = (Vector2[])sharedMesh.uv2.Clone ();
				}
				return instance;
			}
		}
	}

	/// <summary>
	/// Keeps its particles as they are set; it does not age or move them.
	/// </summary>
	public class ParticleSystem : Component {
		public struct Particle {
			public Vector3 position;
			public float lifetime;
			public float startSize;
		}

		public int maxParticles = 1000;
		Particle[] particles = new Particle[0];

		public int particleCount {
			get { return particles.Length; }
		}

		public void Emit (int count) {
			List<Particle> list = new List<Particle> (particles);
			for (int i = 0; i < count && list.Count < maxParticles; i++) {
				Particle p = new Particle ();
				p.position = transform.position;
				p.lifetime = 1f;
				p.startSize = 1f;
				list.Add (p);
			}
			particles = list.ToArray ();
		}

		public int GetParticles (Particle[] into) {
			int count = System.Math.Min (into.Length, particles.Length);
			System.Array.Copy (particles, into, count);
			return count;
		}

		public void SetParticles (Particle[] from, int size) {
			particles = new Particle[System.Math.Max (0, System.Math.Min (size, maxParticles))];
			System.Array.Copy (from, particles, particles.Length);
		}
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Component {
		public float volume = 1f;
		public AudioClip clip;
		public bool loop;

		public void Play () {
		}

		public void Stop () {
		}

		public void PlayOneShot (AudioClip clip, float volumeScale) {
		}
	}

	public class Animation : Component {
		public bool isPlaying { get; private set; }

		public bool Play () {
			isPlaying = true;
			return true;
		}

		public void Stop () {
			isPlaying = false;
		}
	}
}
