// Stand-in for the Unity engine (a host program, not rebuilt): parts, assets and services that the
// game's scripts call. Assets are named placeholders from a registry that the player fills.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Sprite : Object {
	}

	public class Texture2D : Object {
	}

	public class RuntimeAnimatorController : Object {
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public bool enabled = true;
	}

	// keeps the parameters it is given; nothing is drawn
	public class Animator : Behaviour {
		public RuntimeAnimatorController runtimeAnimatorController;
		private Dictionary<string, int> integers = new Dictionary<string, int>();
		private HashSet<string> triggers = new HashSet<string>();

		public void SetInteger(string name, int value) {
			integers[name] = value;
		}

		public void SetTrigger(string name) {
			triggers.Add(name);
		}

		public void ResetTrigger(string name) {
			triggers.Remove(name);
		}
	}

	// records that it played; no sound is made
	public class AudioSource : Behaviour {
		public bool isPlaying { get; private set; }

		public void Play() {
			isPlaying = true;
		}
	}

	// the stand-in screen is measured in world units
	public class Camera : Behaviour {
		public float orthographicSize = 5;
		public float aspect = 16f / 9f;

		public static Camera main {
			get { return Engine.Roots.Select(root => root.activeSelf ? root.GetComponent<Camera>() : null).FirstOrDefault(camera => camera != null); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position) {
			return position;
		}

		public Vector3 WorldToViewportPoint(Vector3 position) {
			Vector3 offset = position - transform.position;
			return new Vector3(offset.x / (2 * orthographicSize * aspect) + .5f, offset.y / (2 * orthographicSize) + .5f, offset.z);
		}
	}

	public static class Resources {
		private static Dictionary<string, Object[]> assets = new Dictionary<string, Object[]>();

		public static void Add(string path, params Object[] objects) {
			assets[path] = objects;
		}

		public static Object Load(string path) {
			return Load(path, typeof(Object));
		}

		public static Object Load(string path, Type type) {
			return assets.ContainsKey(path) ? assets[path].FirstOrDefault(type.IsInstanceOfType) : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object {
			return assets.ContainsKey(path) ? assets[path].OfType<T>().ToArray() : new T[0];
		}
	}

	public static class Debug {
		public static void Log(object message) {
			Console.WriteLine(message);
		}
	}

	// kept in memory for the run
	public static class PlayerPrefs {
		private static Dictionary<string, string> prefs = new Dictionary<string, string>();

		public static bool HasKey(string key) {
			return prefs.ContainsKey(key);
		}

		public static void SetString(string key, string value) {
			prefs[key] = value;
		}
	}

	public static class SystemInfo {
		// not available on this stand-in
		public static string deviceUniqueIdentifier {
			get { return "n/a"; }
		}
	}

	public static class Application {
		public static bool runInBackground;
	}

	public enum CursorMode {
		Auto
	}

	// there is no pointer to draw
	public static class Cursor {
		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) {
		}
	}

	// set by the player: the left button goes down in one frame and up in a later one
	public static class Input {
		public static Vector3 mousePosition;
		public static bool leftDown;
		public static bool leftUp;

		public static bool GetMouseButtonDown(int button) {
			return button == 0 && leftDown;
		}

		public static bool GetMouseButtonUp(int button) {
			return button == 0 && leftUp;
		}
	}
}
