// Stand-in for the Unity engine's built-in components: rigidbody, collider, renderer and material,
// an orthographic camera looking down the y axis, and audio that only keeps its values.
namespace UnityEngine
{
	public sealed class Rigidbody : Component
	{
		public float mass = 1;
		public float drag;
		public Vector3 velocity;
		public bool isKinematic;

		/// <summary>Changes velocity by force / mass over the fixed step of 0.02 s.</summary>
		public void AddForce(Vector3 force) { velocity = velocity + force * (0.02f / mass); }

		internal override void CopyFrom(Component original)
		{
			Rigidbody r = (Rigidbody)original;
			mass = r.mass; drag = r.drag; velocity = r.velocity; isKinematic = r.isKinematic;
		}
	}

	/// <summary>A box of the renderer's bounds, or of the transform's scale without a renderer.</summary>
	public sealed class Collider : Component
	{
		internal Bounds box
		{
			get
			{
				Renderer r = gameObject.GetComponent<Renderer>();
				return r != null ? r.bounds : new Bounds(transform.position, transform.localScale);
			}
		}
	}

	public sealed class Collision
	{
		public GameObject gameObject { get; internal set; }
	}

	public static class Physics
	{
		public static void IgnoreCollision(Collider a, Collider b) { EngineHost.IgnoreCollision(a, b); }
	}

	public sealed class Material : Object
	{
		readonly System.Collections.Generic.Dictionary<string, Vector2> offsets = new System.Collections.Generic.Dictionary<string, Vector2>();
		public Material(string name) { this.name = name; }
		public Material(Material source) { name = source.name; offsets = new System.Collections.Generic.Dictionary<string, Vector2>(source.offsets); }
		public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
		public void SetTextureOffset(string property, Vector2 offset) { offsets[property] = offset; }
		public Vector2 GetTextureOffset(string property) { Vector2 v; return offsets.TryGetValue(property, out v) ? v : Vector2.zero; }
	}

	public sealed class Renderer : Component
	{
		public bool enabled = true;
		Material ownMaterial;

		/// <summary>Each renderer has its own material, as the engine makes one on first use.</summary>
		public Material material
		{
			get { if (ownMaterial == null) ownMaterial = new Material(gameObject.name); return ownMaterial; }
			set { ownMaterial = value == null ? null : new Material(value); }
		}

		/// <summary>Centred on the transform, sized by its localScale.</summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.localScale); } }

		internal override void CopyFrom(Component original)
		{
			Renderer r = (Renderer)original;
			enabled = r.enabled;
			ownMaterial = r.ownMaterial == null ? null : new Material(r.ownMaterial);
		}
	}

	/// <summary>Orthographic, looking straight down the y axis; screen up is +z.</summary>
	public sealed class Camera : Behaviour
	{
		public float orthographicSize = 1;

		public static Camera main { get { return EngineHost.MainCamera(); } }
		public static Camera mainCamera { get { return EngineHost.MainCamera(); } }

		public int pixelWidth { get { return Screen.width; } }
		public int pixelHeight { get { return Screen.height; } }

		float unitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

		/// <summary>The point's z is its distance below the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * unitsPerPixel, c.y - p.z, c.z + (p.y - Screen.height / 2f) * unitsPerPixel);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3((w.x - c.x) / unitsPerPixel + Screen.width / 2f, (w.z - c.z) / unitsPerPixel + Screen.height / 2f, c.y - w.y);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)), new Vector3(0, -1, 0)); }

		internal override void CopyFrom(Component original)
		{
			base.CopyFrom(original);
			orthographicSize = ((Camera)original).orthographicSize;
		}
	}

	public sealed class AudioClip : Object { }

	/// <summary>Plays nothing; keeps the clips it was asked to play.</summary>
	public sealed class AudioSource : Behaviour
	{
		internal readonly System.Collections.Generic.List<AudioClip> played = new System.Collections.Generic.List<AudioClip>();
		public void PlayOneShot(AudioClip clip) { played.Add(clip); }
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}
}
