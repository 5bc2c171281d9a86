// Stand-in for the Unity engine (a host program, not rebuilt): objects, components, prefab cloning
// and messages, with only the members that the game's scripts call and what the player needs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class Object {
		public string name;
		internal bool destroyed;

		// a destroyed object compares equal to null, as in the engine
		public static bool operator ==(Object a, Object b) {
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}

		public override bool Equals(object other) {
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode() {
			return base.GetHashCode();
		}

		/// <summary>
		/// Only a GameObject is destroyed, and it is destroyed at once. Unity can also destroy
		/// components, and it defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) {
			GameObject gameObject = obj as GameObject;
			if (gameObject == null) return;
			gameObject.Detach();
			gameObject.MarkDestroyed();
		}

		public static void DontDestroyOnLoad(Object obj) {
			((GameObject)obj).keep = true;
		}

		// a deep copy of a GameObject with its children and components, as the engine clones a prefab
		public static Object Instantiate(Object original) {
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy = ((GameObject)original).Copy(null, pairs);
			copy.name += "(Clone)";
			Dictionary<Object, Object> map = pairs.ToDictionary(pair => (Object)pair.Key, pair => (Object)pair.Value);
			foreach (KeyValuePair<Component, Component> pair in pairs) {
				CopyFields(pair.Key, pair.Value, map);
			}
			Engine.Wake(copy);
			return copy;
		}

		public static T Instantiate<T>(T original) where T : Object {
			return (T)Instantiate((Object)original);
		}

		// public fields of plain types and object references are copied; collections and events start anew
		static void CopyFields(object from, object to, Dictionary<Object, Object> map) {
			// Only public fields are copied. Unity's cloning also copies private fields marked
			// SerializeField.
			foreach (FieldInfo field in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
				Type type = field.FieldType;
				if (field.IsInitOnly || !(type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type))) continue;
				object value = field.GetValue(from);
				if (value is Object reference && map.ContainsKey(reference)) value = map[reference];
				field.SetValue(to, value);
			}
		}
	}

	public class GameObject : Object {
		public Transform transform;
		internal List<Component> components = new List<Component>();
		internal bool keep;
		private bool active = true;

		public GameObject(string name, params Type[] components) {
			this.name = name;
			transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.roots.Add(this);
			foreach (Type type in components) {
				if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
			}
		}

		public bool activeSelf {
			get { return active; }
		}

		public bool activeInHierarchy {
			get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			active = value;
			Engine.Wake(this);
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		// self first, then active children, depth first
		public T GetComponentInChildren<T>() {
			T found = GetComponent<T>();
			foreach (Transform child in transform.children.Where(child => child.gameObject.activeSelf)) {
				if (found == null) found = child.gameObject.GetComponentInChildren<T>();
			}
			return found;
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			Component component = Attach((Component)Activator.CreateInstance(type));
			Engine.Wake(this);
			return component;
		}

		// active objects only; "A/B" finds B whose parent is A
		public static GameObject Find(string name) {
			return Engine.Find(name, false);
		}

		internal Component Attach(Component component) {
			component.gameObject = this;
			components.Add(component);
			return component;
		}

		internal void Detach() {
			if (transform.parent != null) transform.parent.children.Remove(transform);
			else Engine.roots.Remove(this);
		}

		internal void MarkDestroyed() {
			destroyed = true;
			foreach (Component component in components) component.destroyed = true;
			foreach (Transform child in transform.children.ToList()) child.gameObject.MarkDestroyed();
		}

		internal GameObject Copy(Transform parent, List<KeyValuePair<Component, Component>> pairs) {
			GameObject copy = new GameObject(name, transform.GetType());
			copy.active = active;
			pairs.Add(new KeyValuePair<Component, Component>(transform, copy.transform));
			foreach (Component component in components.Where(component => component != transform)) {
				pairs.Add(new KeyValuePair<Component, Component>(component, copy.Attach((Component)Activator.CreateInstance(component.GetType()))));
			}
			if (parent != null) copy.transform.SetParent(parent, false);
			foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform, pairs);
			return copy;
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		public T GetComponentInChildren<T>() {
			return gameObject.GetComponentInChildren<T>();
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken;
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine) {
			return Engine.Run(this, routine);
		}
	}

	public class Transform : Component {
		public Vector3 localPosition;
		/// <summary>
		/// These angles are kept exactly as set. Unity stores a rotation and reads eulerAngles back
		/// in the range 0 to 360.
		/// </summary>
		public Vector3 eulerAngles;
		public Vector3 localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		private Transform up;

		// world position: the parent's position plus the local one
		public Vector3 position {
			// Parent rotation and scale are ignored here. In Unity, the local position is also
			// rotated and scaled by each parent.
			get { return up == null ? localPosition : up.position + localPosition; }
			set { localPosition = up == null ? value : value - up.position; }
		}

		public Transform parent {
			get { return up; }
			set { SetParent(value); }
		}

		public int childCount {
			get { return children.Count; }
		}

		public Transform GetChild(int index) {
			return children[index];
		}

		public void SetParent(Transform parent) {
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays) {
			Vector3 world = position;
			gameObject.Detach();
			up = parent;
			if (parent != null) parent.children.Add(this);
			else Engine.roots.Add(gameObject);
			if (worldPositionStays) position = world;
		}

		// a direct child by name, inactive ones too
		public Transform FindChild(string name) {
			return children.FirstOrDefault(child => child.gameObject.name == name);
		}
	}

	public class RectTransform : Transform {
		public Vector2 sizeDelta;
		public Vector2 anchoredPosition;
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : System.Attribute {
	}
}
