// Stands in for Unity's UnityEngine.Object, GameObject, Component, Behaviour and MonoBehaviour: not Unity.
// It keeps the scene's objects, runs the scripts' life cycle (Awake, Start, Update) and delivers messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;

		public virtual string name { get; set; }

		public int GetInstanceID() { return id; }

		internal void Renew() { id = ++lastId; destroyed = false; }

		// A destroyed object equals null, as in Unity.
		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return id; }
		/// <summary>
		/// Gives the name alone in this stub; Unity's Object.ToString adds the type in brackets
		/// after the name.
		/// </summary>
		public override string ToString() { return name; }

		internal virtual void Kill() { destroyed = true; }

		public static void Destroy(Object o) { if (o) Scene.pendingDestroy.Add(o); }
		public static void DestroyImmediate(Object o) { if (o) o.Kill(); }

		public static Object Instantiate(Object original) { return Instantiate(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate(original, (Vector3?)position, rotation); }

		static Object Instantiate(Object original, Vector3? position, Quaternion? rotation)
		{
			if (!original)
				throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = Scene.Copy(source, null, map);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position ?? source.transform.position;
			copy.transform.rotation = rotation ?? source.transform.rotation;
			List<MonoBehaviour> scripts = map.Values.OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour b in scripts)
				b.Remap(map);
			foreach (MonoBehaviour b in scripts)
				Scene.Call(b, "Awake", null);
			return map[original];
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			Object[] found = (type == typeof(GameObject) ? Scene.objects.Cast<Object>()
				: Scene.objects.SelectMany(g => g.components).Where(type.IsInstanceOfType)).ToArray();
			// An array of that element type, as Unity gives: TouchObject casts it to GameObject[].
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			found.CopyTo(result, 0);
			return result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Scene.objects.Add(this);
		}

		internal Component Attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null)
					AddComponent(r.type);
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			c.Added();
			if (c is MonoBehaviour b)
				Scene.Call(b, "Awake", null);
			return c;
		}

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return Tree().SelectMany(g => g.GetComponents<T>()).ToArray(); }

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		// This object, then its descendants, depth first.
		internal IEnumerable<GameObject> Tree()
		{
			return new[] { this }.Concat(transform.children.ToList().SelectMany(t => t.gameObject.Tree()));
		}

		internal override void Kill()
		{
			if (destroyed)
				return;
			foreach (Transform child in transform.children.ToList())
				child.gameObject.Kill();
			foreach (Component c in components)
				c.destroyed = true;
			if (transform.parentTransform != null)
				transform.parentTransform.children.Remove(transform);
			Scene.objects.Remove(this);
			destroyed = true;
		}

		/// <summary>
		/// Matches the whole name only in this stub; Unity's GameObject.Find also accepts a
		/// hierarchy path such as "Parent/Child".
		/// </summary>
		public static GameObject Find(string name) { return Scene.objects.FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// Any tag is accepted here and an unknown one gives an empty array; Unity throws for a tag
		/// that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Scene.objects.Where(g => g.tag == tag).ToArray(); }

		/// <summary>
		/// Every primitive type gets the same eight-corner box mesh and a BoxCollider here; Unity
		/// builds the matching shape and collider, such as a SphereCollider for a sphere.
		/// </summary>
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			GameObject obj = new GameObject(type.ToString());
			Mesh mesh = new Mesh();
			var v = new List<Vector3>();
			for (int i = 0; i < 8; i++)
				v.Add(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f));
			mesh.vertices = v.ToArray();
			obj.AddComponent<MeshFilter>().sharedMesh = mesh;
			obj.AddComponent<MeshRenderer>();
			obj.AddComponent<BoxCollider>();
			return obj;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public Renderer renderer { get { return gameObject.renderer; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Collider collider { get { return gameObject.collider; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Animation animation { get { return gameObject.animation; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

		public void SendMessage(string method) { SendMessage(method, null); }
		public void SendMessage(string method, object arg, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Scene.Deliver(new[] { gameObject }, method, arg, options);
		}

		public void SendMessageUpwards(string method) { SendMessageUpwards(method, null); }
		public void SendMessageUpwards(string method, object arg, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			var chain = new List<GameObject>();
			for (Transform t = transform; t != null; t = t.parent)
				chain.Add(t.gameObject);
			Scene.Deliver(chain, method, arg, options);
		}

		public void BroadcastMessage(string method) { BroadcastMessage(method, null); }
		public void BroadcastMessage(string method, object arg, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			Scene.Deliver(gameObject.Tree(), method, arg, options);
		}

		// Called when AddComponent attaches this component.
		internal virtual void Added() { }

		// A copy for Instantiate: a built-in component copies its settings.
		internal virtual Component Copy()
		{
			Component c = (Component)MemberwiseClone();
			c.Renew();
			return c;
		}

		internal override void Kill()
		{
			destroyed = true;
			gameObject.components.Remove(this);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public static void print(object message) { Debug.Log(message); }

		static IEnumerable<FieldInfo> Serialized(Type type)
		{
			for (Type t = type; t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						yield return f;
		}

		// A script is made new, so its field initialisers run, and takes the original's serialized fields.
		internal override Component Copy()
		{
			MonoBehaviour copy = (MonoBehaviour)Activator.CreateInstance(GetType(), true);
			copy.enabled = enabled;
			foreach (FieldInfo f in Serialized(GetType()))
			{
				object value = f.GetValue(this);
				// Only arrays are cloned, and shallowly; lists and other class values stay shared
				// with the original, whereas Unity's copy through serialization duplicates
				// serializable ones.
				f.SetValue(copy, value is Array a ? a.Clone() : value);
			}
			return copy;
		}

		// References into the copied tree point at the copy.
		internal void Remap(Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in Serialized(GetType()))
				if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object copy))
					f.SetValue(this, copy);
		}
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		internal readonly Type type;
		public RequireComponent(Type type) { this.type = type; }
	}

	public sealed class ExecuteInEditMode : Attribute { }

	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
