// Stand-in for the Unity engine's UI, events and event system (a host program, not rebuilt):
// nothing is drawn; the player presses buttons and fires pointer events by name.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {
	/// <summary>
	/// Unity's own delegate and event types are supplied by the engine; these definitions take the
	/// place of those.
	/// </summary>
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public class UnityEvent {
		private List<UnityAction> calls = new List<UnityAction>();

		public void AddListener(UnityAction call) {
			calls.Add(call);
		}

		public void RemoveAllListeners() {
			calls.Clear();
		}

		public void Invoke() {
			foreach (UnityAction call in calls.ToArray()) call();
		}
	}

	public class UnityEvent<T0> {
		private List<UnityAction<T0>> calls = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call) {
			calls.Add(call);
		}

		public void RemoveAllListeners() {
			calls.Clear();
		}

		public void Invoke(T0 arg0) {
			foreach (UnityAction<T0> call in calls.ToArray()) call(arg0);
		}
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Text : Behaviour {
		public string text = string.Empty;
	}

	public class Button : Behaviour {
		public UnityEvent onClick = new UnityEvent();
		public bool interactable = true;
	}

	public class Toggle : Behaviour {
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public bool interactable = true;
		private bool on;

		// a change calls the listeners with the new value
		public bool isOn {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	/// <summary>
	/// Empty here, unlike Unity's ScrollRect, which has content, velocity and scrolling members.
	/// </summary>
	public class ScrollRect : Behaviour {
	}
}

namespace UnityEngine.EventSystems {
	/// <summary>
	/// Only these two kinds exist here, while Unity's enum also lists clicks, drags, scrolls and
	/// more.
	/// </summary>
	public enum EventTriggerType {
		PointerEnter,
		PointerExit
	}

	public class BaseEventData {
	}

	public class EventTrigger : Behaviour {
		public List<Entry> triggers = new List<Entry>();

		public class TriggerEvent : UnityEvent<BaseEventData> {
		}

		public class Entry {
			public EventTriggerType eventID;
			public TriggerEvent callback = new TriggerEvent();
		}
	}
}
