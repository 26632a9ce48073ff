// Stands in for Unity's built-in components and assets: not Unity. Nothing is rendered and no collision is
// detected; they keep the state that the scripts read back, and Rigidbody, Animation and AudioSource time
// runs each frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Mesh : Object
	{
		Vector3[] verts = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Bounds bounds;

		// Setting the vertices recalculates the bounds, as in Unity.
		public Vector3[] vertices { get { return verts; } set { verts = value; RecalculateBounds(); } }

		public void Clear()
		{
			vertices = new Vector3[0];
			triangles = new int[0];
			uv = new Vector2[0];
		}

		public void RecalculateBounds()
		{
			if (verts.Length == 0)
			{
				bounds = new Bounds();
				return;
			}
			Vector3 min = verts[0], max = verts[0];
			foreach (Vector3 v in verts)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds { center = (min + max) / 2, size = max - min };
		}

		/// <summary>
		/// Empty in this stub; Unity's RecalculateNormals computes normals from the triangles.
		/// </summary>
		public void RecalculateNormals() { }

		internal Mesh Copy()
		{
			return new Mesh { name = name, vertices = (Vector3[])verts.Clone(), triangles = (int[])triangles.Clone(), uv = (Vector2[])uv.Clone() };
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get
			{
				if (sharedMesh == null)
					sharedMesh = new Mesh();
				return sharedMesh;
			}
			set { sharedMesh = value; }
		}

		internal override Component Copy()
		{
			MeshFilter c = (MeshFilter)base.Copy();
			c.sharedMesh = sharedMesh ? sharedMesh.Copy() : null;
			return c;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material shared;
		bool own;

		public Material sharedMaterial { get { return shared; } set { shared = value; own = false; } }

		// A copy of the shared material made on first use, then kept.
		public Material material
		{
			get
			{
				if (!own && shared != null)
				{
					shared = new Material(shared);
					own = true;
				}
				return shared;
			}
			set { shared = value; own = true; }
		}

		internal override Component Copy()
		{
			Renderer c = (Renderer)base.Copy();
			c.own = false;
			return c;
		}
	}

	public class MeshRenderer : Renderer { }

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader in this stub; Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;

		public Material(Shader shader) { this.shader = shader; }

		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
		}
	}

	public class PhysicMaterial : Object
	{
		public float staticFriction, dynamicFriction, bounciness;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public PhysicMaterial material;

		internal Bounds? MeshBounds()
		{
			MeshFilter f = GetComponent<MeshFilter>();
			return f != null && f.sharedMesh != null ? f.sharedMesh.bounds : (Bounds?)null;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		internal override void Added()
		{
			Bounds? b = MeshBounds();
			if (b != null)
			{
				center = b.Value.center;
				size = b.Value.size;
			}
		}
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		internal override void Added()
		{
			Bounds? b = MeshBounds();
			if (b != null)
			{
				Vector3 e = b.Value.extents;
				center = b.Value.center;
				radius = Mathf.Max(e.x, Mathf.Max(e.y, e.z));
			}
		}
	}

	// Made by the host, which sends OnCollisionEnter itself.
	public class Collision
	{
		public Transform transform;
		public Collider collider;
		public GameObject gameObject;
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// Fixed in this stub; Unity takes gravity from Physics.gravity, which scripts can change.
		/// </summary>
		static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);

		public float mass = 1;
		public bool useGravity = true;
		public Vector3 velocity, angularVelocity;
		public RigidbodyConstraints constraints;
		Vector3 force, torque;
		bool sleeping;

		public void AddForce(Vector3 f) { force += f; sleeping = false; }
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddTorque(float x, float y, float z) { torque += new Vector3(x, y, z); sleeping = false; }
		public void Sleep() { sleeping = true; velocity = angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }

		Vector3 Hold(Vector3 v, RigidbodyConstraints x, RigidbodyConstraints y, RigidbodyConstraints z)
		{
			return new Vector3((constraints & x) != 0 ? 0 : v.x, (constraints & y) != 0 ? 0 : v.y, (constraints & z) != 0 ? 0 : v.z);
		}

		internal void Step(float dt)
		{
			if (!sleeping)
			{
				velocity = Hold(velocity + (force / mass + (useGravity ? gravity : Vector3.zero)) * dt,
					RigidbodyConstraints.FreezePositionX, RigidbodyConstraints.FreezePositionY, RigidbodyConstraints.FreezePositionZ);
				angularVelocity = Hold(angularVelocity + torque / mass * dt,
					RigidbodyConstraints.FreezeRotationX, RigidbodyConstraints.FreezeRotationY, RigidbodyConstraints.FreezeRotationZ);
				transform.position += velocity * dt;
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
			}
			force = torque = Vector3.zero;
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;

		public static Camera[] allCameras { get { return Scene.All<Camera>().Where(c => c.enabled).ToArray(); } }
		public static Camera main { get { return allCameras.FirstOrDefault(c => c.tag == "MainCamera"); } }
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, maxDistance = 500, dopplerLevel = 1;
		public AudioRolloffMode rolloffMode;
		public float time;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			time = 0;
			isPlaying = clip != null;
		}

		public void Pause() { isPlaying = false; }

		public void Stop()
		{
			isPlaying = false;
			time = 0;
		}

		internal void Step(float dt)
		{
			if (!isPlaying)
				return;
			time += dt;
			if (time >= clip.length)
			{
				if (!loop)
					Stop();
				else
					time = clip.length > 0 ? time % clip.length : 0;
			}
		}

		internal override Component Copy()
		{
			AudioSource c = (AudioSource)base.Copy();
			c.Stop();
			return c;
		}
	}

	public class AnimationClip : Object
	{
		public float length;
	}

	public class AnimationState
	{
		public float speed = 1, time, length;
		internal bool playing;
	}

	// One state for each clip name asked for; a state's time runs by speed x deltaTime and its play stops
	// (rewound) past either end. No curves are evaluated.
	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s) && clip != null && clip.name == name)
					states[name] = s = new AnimationState { length = clip.length };
				return s;
			}
		}

		public bool isPlaying { get { return states.Values.Any(s => s.playing); } }

		public void Play()
		{
			if (clip != null)
				Play(clip.name);
		}

		public void Play(string name)
		{
			AnimationState s = this[name];
			if (s == null)
				return;
			foreach (AnimationState other in states.Values)
				other.playing = false;
			s.playing = true;
		}

		public void Stop(string name)
		{
			AnimationState s = this[name];
			if (s != null)
			{
				s.playing = false;
				s.time = 0;
			}
		}

		internal void Step(float dt)
		{
			foreach (AnimationState s in states.Values.Where(s => s.playing))
			{
				s.time += s.speed * dt;
				if (s.time > s.length || s.time < 0)
				{
					s.playing = false;
					s.time = 0;
				}
			}
		}

		internal override Component Copy()
		{
			Animation c = (Animation)base.Copy();
			c.states = new Dictionary<string, AnimationState>();
			return c;
		}
	}
}
