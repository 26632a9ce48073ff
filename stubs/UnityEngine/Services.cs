// Stands in for Unity's engine services (Time, Screen, Input, Application, Debug, Resources) and enums: not
// Unity. The host sets what a device would (screen, mouse, touches, keys, accelerometer, platform), reads
// back Quit and the URLs opened, and registers prefabs and the scene loader.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// These are plain fields that the host writes. In Unity both are read-only properties that
		/// the engine advances.
		/// </summary>
		public static float time, deltaTime;
	}

	public static class Screen
	{
		public static int width = 1024, height = 768;
	}

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		public static Vector3 mousePosition, acceleration;
		public static bool mouseButton;
		public static readonly List<Vector2> touches = new List<Vector2>();
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static DeviceOrientation deviceOrientation;

		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return new Touch { position = touches[index] }; }
		/// <summary>
		/// Only button 0 answers here, read from the single mouseButton flag. Unity reports each
		/// button.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Reset()
		{
			mousePosition = acceleration = Vector3.zero;
			mouseButton = false;
			touches.Clear();
			keysDown.Clear();
			deviceOrientation = DeviceOrientation.Unknown;
		}
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		public static bool quitCalled;
		public static readonly List<string> openedURLs = new List<string>();
		// Called with the level's number once LoadLevel has emptied the scene.
		public static Action<int> sceneLoader;
		internal static int pendingLevel = -1;

		/// <summary>
		/// This only logs and sets quitCalled. Unity's Quit ends a built player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			quitCalled = true;
		}

		public static void OpenURL(string url)
		{
			Debug.Log("Application.OpenURL " + url);
			openedURLs.Add(url);
		}

		// At the end of the frame.
		public static void LoadLevel(int index) { pendingLevel = index; }

		internal static void Reset()
		{
			platform = RuntimePlatform.IPhonePlayer;
			quitCalled = false;
			openedURLs.Clear();
			sceneLoader = null;
			pendingLevel = -1;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Resources
	{
		public static string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static int unloadCount;
		static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

		// A prefab as an asset: out of the scene, kept over LoadLevel.
		public static void Register(string path, GameObject prefab)
		{
			Scene.Remove(prefab);
			prefabs[path] = prefab;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static Object Load(string path, Type type)
		{
			if (prefabs.TryGetValue(path, out Object prefab) && type.IsInstanceOfType(prefab))
				return prefab;
			// Reads loose files under folder, trying a fixed list of extensions and caching each
			// one read. Unity loads from its built assets, not from files.
			foreach (string ext in new[] { ".png", ".mat", ".txt", ".xml", ".plist" })
			{
				string file = Path.Combine(folder, path + ext);
				if (!File.Exists(file))
					continue;
				if (!loaded.TryGetValue(file, out Object asset))
					loaded[file] = asset = Read(file, ext);
				if (type.IsInstanceOfType(asset))
					return asset;
			}
			return null;
		}

		static Object Read(string file, string ext)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			if (ext == ".png")
			{
				// The width and height of the PNG header, big-endian.
				byte[] b = File.ReadAllBytes(file);
				return new Texture { name = name, width = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], height = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23] };
			}
			string text = File.ReadAllText(file);
			if (ext == ".mat")
			{
				// The text names the main texture's Resources path: "mainTexture: interface".
				string texture = text.Substring(text.IndexOf(':') + 1).Trim();
				return new Material((Shader)null) { name = name, mainTexture = (Texture)Load(texture, typeof(Texture)) };
			}
			return new TextAsset { name = name, text = text };
		}

		public static void UnloadUnusedAssets()
		{
			loaded.Clear();
			unloadCount++;
		}

		internal static void Reset()
		{
			prefabs.Clear();
			loaded.Clear();
		}
	}

	public enum RuntimePlatform { IPhonePlayer, Android }

	public enum KeyCode { Escape, Home, Menu }

	public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

	public enum PrimitiveType { Cube }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public enum AudioRolloffMode { Logarithmic, Linear }

	[Flags]
	public enum RigidbodyConstraints
	{
		None = 0,
		FreezePositionX = 2,
		FreezePositionY = 4,
		FreezePositionZ = 8,
		FreezeRotationX = 16,
		FreezeRotationY = 32,
		FreezeRotationZ = 64
	}
}
