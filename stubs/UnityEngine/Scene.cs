// Stands in for the Unity engine's player loop: not Unity. Host is the host's side (the example and the
// tests): it runs frames, empties the scene and pauses the application; Scene keeps what the engine holds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		// One frame: time, Start, Rigidbody motion, Update, Animation and AudioSource time, deferred
		// Destroys, a pending LoadLevel, then the keys pressed this frame are released.
		public static void Frame(float deltaTime = 0.02f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour b in Scene.All<MonoBehaviour>())
				if (!b.started && b.enabled && !b.destroyed)
				{
					b.started = true;
					Scene.Call(b, "Start", null);
				}
			foreach (Rigidbody r in Scene.All<Rigidbody>())
				r.Step(deltaTime);
			foreach (MonoBehaviour b in Scene.All<MonoBehaviour>())
				if (b.started && b.enabled && !b.destroyed)
					Scene.Call(b, "Update", null);
			foreach (Animation a in Scene.All<Animation>())
				a.Step(deltaTime);
			foreach (AudioSource a in Scene.All<AudioSource>())
				a.Step(deltaTime);
			foreach (Object o in Scene.pendingDestroy.ToList())
				o.Kill();
			Scene.pendingDestroy.Clear();
			if (Application.pendingLevel >= 0)
			{
				int level = Application.pendingLevel;
				Application.pendingLevel = -1;
				Scene.Clear();
				Application.sceneLoader?.Invoke(level);
			}
			Input.keysDown.Clear();
		}

		// Runs frames until the condition holds or the time runs out; tells whether it held.
		public static bool FramesUntil(Func<bool> condition, float seconds = 30)
		{
			for (float t = 0; t < seconds; t += 0.02f)
			{
				if (condition())
					return true;
				Frame();
			}
			return condition();
		}

		// An empty scene and the host's settings back at their defaults; time goes on.
		public static void Reset()
		{
			Scene.Clear();
			Scene.pendingDestroy.Clear();
			Resources.Reset();
			Input.Reset();
			Application.Reset();
			Screen.width = 1024;
			Screen.height = 768;
		}

		public static void Pause(bool paused)
		{
			Scene.Deliver(Scene.objects.ToList(), "OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
		}
	}

	static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		internal static List<T> All<T>() where T : Component
		{
			return objects.SelectMany(g => g.components).OfType<T>().ToList();
		}

		internal static void Clear()
		{
			foreach (GameObject g in objects.ToList())
				g.Kill();
		}

		// Takes an object and its descendants out of the scene (a registered prefab).
		internal static void Remove(GameObject g)
		{
			foreach (GameObject o in g.Tree())
				objects.Remove(o);
		}

		static MethodInfo Find(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found))
				return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		// Calls the script's method of that name, public or not, with no or one argument.
		internal static bool Call(MonoBehaviour b, string name, object arg)
		{
			MethodInfo m = Find(b.GetType(), name);
			if (m == null)
				return false;
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
			return true;
		}

		internal static void Deliver(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options)
		{
			bool taken = false;
			foreach (MonoBehaviour b in targets.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && Call(b, name, arg))
					taken = true;
			if (!taken && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		internal static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name) { tag = source.tag };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.SetLocal(parent, source.transform);
			foreach (Component c in source.components.Where(c => !(c is Transform)))
				map[c] = copy.Attach(c.Copy());
			foreach (Transform child in source.transform.children)
				Copy(child.gameObject, copy.transform, map);
			return copy;
		}
	}
}
