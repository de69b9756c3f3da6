// Replacement for the DOTween library (namespace DG.Tweening), with the members the game calls.
// Tweens run over scaled time in the engine's frame loop, moved by a hidden updater object, and
// start on their own at the next frame, sequences too, unless paused before then. Values change
// linearly between start and end.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public enum Ease { Linear, InOutBack }
	public enum LoopType { Restart }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Full3D }

	public abstract class Tween
	{
		internal object target, id;
		internal float delay, elapsed;
		internal int loops = 1, bornFrame;
		internal bool autoKill = true, relative, playing = true, complete, killed, initialized;
		internal Ease ease;
		internal TweenCallback onComplete;
		internal Sequence owner;

		internal abstract float Duration { get; }
		/// <summary>Takes the start values from where the target stands now.</summary>
		internal abstract void Startup();
		internal abstract void Goto(float time);
		internal virtual bool Targets(object t) { return target == t; }

		public void Pause() { playing = false; }
		public void Play() { playing = true; }

		public void Restart(bool includeDelay = true)
		{
			if (killed) { Debug.LogWarning("DOTween: a killed tween cannot be restarted"); return; }
			Rewind();
			elapsed = includeDelay ? 0f : delay;
			playing = true;
		}

		internal virtual void Rewind() { initialized = false; complete = false; }

		/// <summary>Advances by dt; false once the tween is killed.</summary>
		internal bool Advance(float dt)
		{
			if (killed) return false;
			if (!playing || complete) return true;
			elapsed += dt;
			float time = elapsed - delay;
			if (time < 0f) return true;
			if (!initialized) { initialized = true; Startup(); }
			float d = Duration;
			if (loops < 0)
			{
				while (d > 0f && time >= d) { Goto(d); Goto(0f); elapsed -= d; time -= d; }
				Goto(time);
				return true;
			}
			if (time < d * loops) { Goto(time % d); return true; }
			Goto(d);
			complete = true;
			onComplete?.Invoke();
			if (autoKill && complete) killed = true;
			return !killed;
		}
	}

	public class Tweener : Tween
	{
		private readonly float duration;
		private readonly Func<Vector3> getter;
		private readonly Action<Vector3> setter;
		private readonly Vector3[] points;
		private Vector3 start;

		internal Tweener(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3[] points, float duration)
		{
			this.target = target; this.getter = getter; this.setter = setter; this.points = points; this.duration = duration;
		}

		internal override float Duration { get { return duration; } }
		internal override void Startup() { start = getter(); }

		internal override void Goto(float time)
		{
			bool rel = relative || (owner != null && owner.relative);
			float t = duration <= 0f ? 1f : Math.Min(time / duration, 1f);
			// A path of n points is n even legs from the start; a plain tween is one leg.
			float leg = t * points.Length;
			int i = Math.Min((int)leg, points.Length - 1);
			Vector3 from = i == 0 ? start : Point(i - 1, rel);
			setter(Vector3.Lerp(from, Point(i, rel), leg - i));
		}

		private Vector3 Point(int i, bool rel) { return rel ? start + points[i] : points[i]; }
	}

	public class Sequence : Tween
	{
		private readonly List<Tween> tweens = new List<Tween>();
		private readonly List<float> starts = new List<float>();
		private float lastStart;

		internal override float Duration
		{
			get
			{
				float d = 0f;
				for (int i = 0; i < tweens.Count; i++) d = Math.Max(d, starts[i] + tweens[i].delay + tweens[i].Duration);
				return d;
			}
		}

		internal override bool Targets(object t) { return tweens.Exists(x => x.Targets(t)); }

		internal Sequence Insert(float at, Tween t)
		{
			DOTween.active.Remove(t);
			t.owner = this;
			tweens.Add(t);
			starts.Add(at);
			lastStart = at;
			return this;
		}

		public Sequence Append(Tween t) { return Insert(Duration, t); }
		public Sequence Join(Tween t) { return Insert(lastStart, t); }

		internal override void Startup() { }
		internal override void Rewind()
		{
			base.Rewind();
			foreach (Tween t in tweens) t.Rewind();
		}

		internal override void Goto(float time)
		{
			if (time == 0f && tweens.TrueForAll(t => t.initialized))
			{
				for (int i = tweens.Count - 1; i >= 0; i--) tweens[i].Goto(0f);
				return;
			}
			for (int i = 0; i < tweens.Count; i++)
			{
				Tween t = tweens[i];
				float local = time - starts[i] - t.delay;
				if (local < 0f) continue;
				if (!t.initialized) { t.initialized = true; t.Startup(); }
				t.Goto(Math.Min(local, t.Duration));
			}
		}
	}

	public static class DOTween
	{
		internal static List<Tween> active = new List<Tween>();
		private static GameObject updater;

		internal static T Add<T>(T t) where T : Tween
		{
			if (updater == null)
			{
				active = new List<Tween>();
				updater = new GameObject("[DOTween]");
				updater.AddComponent<DOTweenComponent>();
			}
			t.bornFrame = Time.frameCount;
			active.Add(t);
			return t;
		}

		public static Sequence Sequence() { return Add(new Sequence()); }

		/// <summary>
		/// Only the id is compared, and a paused tween counts as idle here; DOTween.IsTweening also
		/// matches tween targets and by default counts paused tweens as tweening.
		/// </summary>
		public static bool IsTweening(object id)
		{
			return active.Exists(t => Equals(t.id, id) && !t.killed && t.playing && !t.complete);
		}

		/// <summary>
		/// Only ids are compared; DOTween.Kill also kills tweens whose target is the given object.
		/// </summary>
		public static int Kill(object id)
		{
			int n = 0;
			foreach (Tween t in active)
				if (Equals(t.id, id) && !t.killed) { t.killed = true; n++; }
			return n;
		}

		internal static void Update(float dt)
		{
			foreach (Tween t in active.ToArray())
				if (t.bornFrame < Time.frameCount && !t.Advance(dt)) active.Remove(t);
		}

		internal static void ForTarget(object target, bool play)
		{
			foreach (Tween t in active) if (t.Targets(target)) t.playing = play;
		}
	}

	/// <summary>The hidden object whose Update moves every tween.</summary>
	public class DOTweenComponent : MonoBehaviour
	{
		private void Update() { DOTween.Update(Time.deltaTime); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKill) where T : Tween { t.autoKill = autoKill; return t; }
		public static T SetRelative<T>(this T t) where T : Tween { t.relative = true; return t; }
		/// <summary>
		/// The ease is only stored: Goto always moves linearly, unlike DOTween, which shapes the
		/// motion with the ease curve (OutQuad when none is set).
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		private static Tweener Make(Transform t, Func<Vector3> get, Action<Vector3> set, float duration, params Vector3[] points)
		{
			return DOTween.Add(new Tweener(t, get, set, points, duration));
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return Make(t, () => t.localScale, v => t.localScale = v, duration, new Vector3(endValue, endValue, endValue));
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return Make(t, () => new Vector3(t.localPosition.x, 0), v => t.localPosition.x = v.x, duration, new Vector3(endValue, 0));
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return Make(t, () => new Vector3(0, t.localPosition.y), v => t.localPosition.y = v.y, duration, new Vector3(0, endValue));
		}

		public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration)
		{
			return Make(t, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v), duration, endValue);
		}

		/// <summary>
		/// pathType and pathMode are ignored: the points are joined by straight legs, each given an
		/// equal share of the duration whatever its length, whereas DOTween curves a CatmullRom
		/// path through the points.
		/// </summary>
		public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
		{
			return Make(t, () => t.localPosition, v => t.localPosition = v, duration, path);
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return Make(t, () => t.position, v => t.position = v, duration, endValue);
		}

		public static void DOPause(this Transform t) { DOTween.ForTarget(t, false); }
		public static void DOPlay(this Transform t) { DOTween.ForTarget(t, true); }
	}
}
