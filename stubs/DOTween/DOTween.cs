// Replacement for the DOTween tweening library (DG.Tweening), which no package registry serves:
// own code written from the calls that the game's scripts make. Tweens run on the engine's game
// clock, moved every frame by a hidden MonoBehaviour that survives scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening {
	/// <summary>
	/// Unlike DOTween's LoopType, this stub has no Incremental value.
	/// </summary>
	public enum LoopType {
		Restart,
		Yoyo
	}

	/// <summary>
	/// DOTween also has Default and Verbose; this stub keeps only ErrorsOnly.
	/// </summary>
	public enum LogBehaviour {
		ErrorsOnly
	}

	public delegate void TweenCallback();

	public static class DOTween {
		internal static List<Tween> tweens = new List<Tween>();
		private static GameObject runner;

		/// <summary>
		/// All three settings are ignored here, whereas DOTween applies recycling, safe mode and
		/// log level. Here the call only makes sure the runner object exists.
		/// </summary>
		public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) {
			Run();
		}

		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration) {
			return Add(new Tweener(null, getter, setter, endValue, new Vector3(1, 1, 1), duration));
		}

		public static Sequence Sequence() {
			return Add(new Sequence());
		}

		// stops the tweens with this id or target without completing them
		public static int Kill(object targetOrId) {
			return tweens.RemoveAll(tween => Equals(tween.id, targetOrId) || ReferenceEquals(tween.target, targetOrId));
		}

		internal static T Add<T>(T tween) where T : Tween {
			Run();
			tweens.Add(tween);
			return tween;
		}

		// a tween whose target is destroyed is dropped; OnComplete comes once, after the last loop
		internal static void Update(float deltaTime) {
			foreach (Tween tween in tweens.ToList()) {
				if (!tweens.Contains(tween)) continue;
				if (!ReferenceEquals(tween.target, null) && tween.target == null) {
					tweens.Remove(tween);
				}
				else if (tween.Advance(deltaTime)) {
					tweens.Remove(tween);
					if (tween.onComplete != null) tween.onComplete();
				}
			}
		}

		private static void Run() {
			if (runner != null) return;
			tweens.Clear();
			runner = new GameObject("[DOTween]", typeof(DOTweenComponent));
			Object.DontDestroyOnLoad(runner);
		}
	}

	public class DOTweenComponent : MonoBehaviour {
		void Update() {
			DOTween.Update(Time.deltaTime);
		}
	}

	public abstract class Tween {
		internal object id;
		internal Object target;
		internal bool relative;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onComplete;
		internal bool started;
		private float elapsed;

		// one loop
		internal abstract float span { get; }

		// reads the start values
		internal abstract void Begin();

		// sets the values for a time within one loop
		internal abstract void Goto(float time);

		public float Duration(bool includeLoops = true) {
			return includeLoops ? span * loops : span;
		}

		// true once the last loop is over
		internal bool Advance(float deltaTime) {
			elapsed += deltaTime;
			bool done = loops >= 0 && elapsed >= span * loops - 1e-5f;
			Seek(done ? span * loops : elapsed);
			return done;
		}

		internal void Seek(float time) {
			if (!started) {
				started = true;
				Begin();
			}
			int loop = (int)(time / span);
			if (loops >= 0) loop = Math.Min(loop, loops - 1);
			float local = Math.Min(time - loop * span, span);
			Goto(loopType == LoopType.Yoyo && loop % 2 == 1 ? span - local : local);
		}
	}

	// moves a Vector3 value, or only the axes that the mask names, from where it is to an end value
	public class Tweener : Tween {
		private Func<Vector3> getter;
		private Action<Vector3> setter;
		private Vector3 endValue;
		private Vector3 mask;
		private float duration;
		private Vector3 from;
		private Vector3 to;

		internal Tweener(Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, Vector3 mask, float duration) {
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.mask = mask;
			this.duration = duration;
		}

		internal override float span {
			get { return duration; }
		}

		internal override void Begin() {
			from = getter();
			to = relative ? from + endValue : Masked(from, endValue);
		}

		internal override void Goto(float time) {
			// The value moves linearly with time. DOTween eases with OutQuad by default, so
			// durations match but the curve does not.
			setter(Masked(getter(), from + (to - from) * (time / duration)));
		}

		private Vector3 Masked(Vector3 value, Vector3 masked) {
			return new Vector3(mask.x != 0 ? masked.x : value.x, mask.y != 0 ? masked.y : value.y, mask.z != 0 ? masked.z : value.z);
		}
	}

	public class Sequence : Tween {
		private List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		private float lastStart;
		private float length;

		internal override float span {
			get { return length; }
		}

		public Sequence Append(Tween tween) {
			return Insert(length, tween);
		}

		// at the start of the tween added last
		public Sequence Join(Tween tween) {
			return Insert(lastStart, tween);
		}

		public Sequence Insert(float atPosition, Tween tween) {
			DOTween.tweens.Remove(tween);
			items.Add(new KeyValuePair<float, Tween>(atPosition, tween));
			lastStart = atPosition;
			length = Math.Max(length, atPosition + tween.Duration());
			return this;
		}

		internal override void Begin() {
		}

		// each tween starts, reading its start values, when the sequence reaches it
		internal override void Goto(float time) {
			foreach (KeyValuePair<float, Tween> item in items) {
				if (time >= item.Key || item.Value.started) {
					item.Value.Seek(Math.Max(0, Math.Min(time - item.Key, item.Value.Duration())));
				}
			}
		}
	}

	public static class TweenSettingsExtensions {
		public static T SetRelative<T>(this T tween) where T : Tween {
			tween.relative = true;
			return tween;
		}

		// -1 loops for ever
		public static T SetLoops<T>(this T tween, int loops, LoopType loopType) where T : Tween {
			tween.loops = loops;
			tween.loopType = loopType;
			return tween;
		}

		public static T SetId<T>(this T tween, object id) where T : Tween {
			tween.id = id;
			return tween;
		}

		public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween {
			tween.onComplete = action;
			return tween;
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) {
			return Position(target, endValue, new Vector3(1, 1, 1), duration);
		}

		public static Tweener DOMoveX(this Transform target, float endValue, float duration) {
			return Position(target, new Vector3(endValue, 0, 0), new Vector3(1, 0, 0), duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration) {
			return Position(target, new Vector3(0, endValue, 0), new Vector3(0, 1, 0), duration);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration) {
			return DOTween.Add(new Tweener(target, () => target.localPosition, value => target.localPosition = value, new Vector3(0, endValue, 0), new Vector3(0, 1, 0), duration));
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) {
			// The Euler angles are interpolated component by component. DOTween's DORotate in its
			// default mode takes the shortest way round instead.
			return DOTween.Add(new Tweener(target, () => target.eulerAngles, value => target.eulerAngles = value, endValue, new Vector3(1, 1, 1), duration));
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration) {
			return DOTween.Add(new Tweener(target, () => target.localScale, value => target.localScale = value, new Vector3(0, endValue, 0), new Vector3(0, 1, 0), duration));
		}

		private static Tweener Position(Transform target, Vector3 endValue, Vector3 mask, float duration) {
			return DOTween.Add(new Tweener(target, () => target.position, value => target.position = value, endValue, mask, duration));
		}
	}
}
