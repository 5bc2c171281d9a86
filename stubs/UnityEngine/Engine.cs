// Stand-in for the Unity engine (a host program, not rebuilt): the scene, the fixed-step frame loop
// that the player calls, messages, coroutines on game time and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		public static float deltaTime = 0.02f;
		internal static List<GameObject> roots = new List<GameObject>();
		private static bool building;
		private static int frame;
		private static double now;
		private static List<Routine> routines = new List<Routine>();
		private static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();

		private class Routine {
			public MonoBehaviour owner;
			public IEnumerator body;
			public double wake;
			public int frame;
			public bool done;
		}

		public static IEnumerable<GameObject> Roots {
			get { return roots; }
		}

		// scenes are numbered in the order they are added
		public static void AddScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		public static void LoadScene(string name) {
			LoadScene(scenes.FindIndex(scene => scene.Key == name));
		}

		// ends every object of the current scene but those kept, then builds the scene
		public static void LoadScene(int index) {
			foreach (GameObject root in roots.ToList()) {
				if (!root.keep) Object.Destroy(root);
			}
			Build(scenes[index].Value);
		}

		// objects made in build get their Awake once it is over
		public static void Build(Action build) {
			building = true;
			try {
				build();
			}
			finally {
				building = false;
			}
			foreach (GameObject root in roots.ToList()) Wake(root);
		}

		// takes the object out of the scene: a template for Instantiate, which gets no messages
		public static GameObject Prefab(GameObject gameObject) {
			roots.Remove(gameObject);
			return gameObject;
		}

		// ends everything, kept objects too, and sets the clock back
		public static void Reset() {
			foreach (GameObject root in roots.ToList()) Object.Destroy(root);
			routines.Clear();
			now = 0;
			Time.time = 0;
		}

		public static void Frame() {
			frame++;
			now += deltaTime;
			Time.time = (float)now;
			Time.deltaTime = deltaTime;

			foreach (MonoBehaviour behaviour in Behaviours(roots.ToList())) {
				if (behaviour.destroyed || !behaviour.enabled || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy) continue;
				if (!behaviour.started) {
					behaviour.started = true;
					Send(behaviour, "Start");
				}
				if (!behaviour.destroyed) Send(behaviour, "Update");
			}

			foreach (Routine routine in routines.ToList()) {
				if (routine.owner == null) routine.done = true;
				else if (!routine.done && routine.frame < frame && now >= routine.wake - 1e-6) Step(routine);
			}
			routines.RemoveAll(routine => routine.done);
		}

		public static GameObject Find(string path, bool includeInactive) {
			string[] names = path.Split('/');
			return Objects(roots.ToList(), includeInactive).FirstOrDefault(gameObject => {
				Transform transform = gameObject.transform;
				for (int i = names.Length - 1; i >= 0; i--) {
					if (transform == null || transform.gameObject.name != names[i]) return false;
					transform = transform.parent;
				}
				return true;
			});
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator body) {
			Routine routine = new Routine { owner = owner, body = body };
			Step(routine);
			if (!routine.done) routines.Add(routine);
			return new Coroutine();
		}

		// Awake for the behaviours of a live, active object that have not had it
		internal static void Wake(GameObject gameObject) {
			if (building || !gameObject.activeInHierarchy || !roots.Contains(Root(gameObject))) return;
			foreach (MonoBehaviour behaviour in Behaviours(new List<GameObject> { gameObject })) {
				if (behaviour.awoken || behaviour.destroyed) continue;
				behaviour.awoken = true;
				Send(behaviour, "Awake");
			}
		}

		private static GameObject Root(GameObject gameObject) {
			Transform transform = gameObject.transform;
			while (transform.parent != null) transform = transform.parent;
			return transform.gameObject;
		}

		private static IEnumerable<GameObject> Objects(List<GameObject> from, bool includeInactive) {
			foreach (GameObject gameObject in from) {
				if (!includeInactive && !gameObject.activeSelf) continue;
				yield return gameObject;
				foreach (GameObject child in Objects(gameObject.transform.children.Select(child => child.gameObject).ToList(), includeInactive)) {
					yield return child;
				}
			}
		}

		private static List<MonoBehaviour> Behaviours(List<GameObject> from) {
			return Objects(from, false).SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).ToList();
		}

		// Awake, Start and Update may be of any visibility
		private static void Send(MonoBehaviour behaviour, string message) {
			MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method == null) return;
			try {
				method.Invoke(behaviour, null);
			}
			catch (TargetInvocationException e) {
				Console.Error.WriteLine(e.InnerException);
			}
		}

		// runs the body up to its next yield: WaitForSeconds waits on game time, anything else a frame
		private static void Step(Routine routine) {
			try {
				routine.done = !routine.body.MoveNext();
			}
			catch (Exception e) {
				Console.Error.WriteLine(e);
				routine.done = true;
			}
			WaitForSeconds wait = routine.body.Current as WaitForSeconds;
			routine.wake = wait != null ? now + wait.seconds : 0;
			routine.frame = frame;
		}
	}

	public static class Time {
		public static float time;
		public static float deltaTime;
	}

	public class WaitForSeconds {
		internal float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	public class Coroutine {
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		public static void LoadScene(int sceneBuildIndex) {
			Engine.LoadScene(sceneBuildIndex);
		}
	}
}
