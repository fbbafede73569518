// Stand-in for the DOTween tweening library: value tweens (float, Vector3) and local-move shortcuts on
// Transform, with delay, completion callback and kill by target, run each frame by the engine's loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		// Slack for frame times that add up to a hair under a delay or duration.
		const float epsilon = 1e-5f;
		internal object target;
		internal float delay;
		internal float duration;
		internal TweenCallback onComplete;
		internal bool killed;
		float delayElapsed;
		float elapsed;
		bool started;

		// Reads the start value.
		internal abstract void Startup();
		// Sets the value at t (0..1).
		internal abstract void Apply(float t);

		// Advances the tween by dt; returns true when it reached its end this time.
		internal bool Advance(float dt)
		{
			if (!started) {
				delayElapsed += dt;
				if (delayElapsed < delay - epsilon)
					return false;
				dt = Math.Max(0f, delayElapsed - delay);
				started = true;
				Startup();
			}
			elapsed += dt;
			float t = elapsed >= duration - epsilon ? 1f : elapsed / duration;
			Apply(t);
			return t >= 1f;
		}

		internal bool TargetDestroyed()
		{
			// A destroyed engine object compares equal to null.
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}
	}

	public abstract class Tweener : Tween
	{
	}

	// A tween between two values of T through a getter and a setter.
	sealed class ValueTweener<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly T endValue;
		T startValue;

		internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.lerp = lerp;
		}

		internal override void Startup()
		{
			startValue = getter();
		}

		internal override void Apply(float t)
		{
			setter(t >= 1f ? endValue : lerp(startValue, endValue, t));
		}
	}

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static bool updating;

		static DOTween()
		{
			Engine.onReset += () => tweens.Clear();
		}

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new ValueTweener<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
		}

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
		}

		internal static Tweener Add(Tweener t)
		{
			tweens.Add(t);
			return t;
		}

		// Kills the tweens of target (the object given as their target); the game never asks to complete them.
		public static void Kill(object target, bool complete = false)
		{
			KillWhere(t => t.target != null && ReferenceEquals(t.target, target));
		}

		public static void KillAll(bool complete = false)
		{
			KillWhere(t => true);
		}

		static void KillWhere(Predicate<Tween> match)
		{
			foreach (Tween t in tweens)
				if (match(t)) t.killed = true;
			if (!updating)
				tweens.RemoveAll(t => t.killed);
		}

		// Runs each frame: tweens in creation order; ones made during this update wait for the next.
		public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
		{
			updating = true;
			try {
				int count = tweens.Count;
				for (int i = 0; i < count && i < tweens.Count; i++) {
					Tween t = tweens[i];
					if (t.killed)
						continue;
					// Safe mode: a destroyed target or a failing getter/setter kills the tween.
					if (t.TargetDestroyed()) {
						t.killed = true;
						continue;
					}
					bool ended;
					try {
						ended = t.Advance(deltaTime);
					} catch (Exception) {
						t.killed = true;
						continue;
					}
					if (ended) {
						t.killed = true;
						Safe(t.onComplete);
					}
				}
			} finally {
				updating = false;
				tweens.RemoveAll(t => t.killed);
			}
		}

		// Calls a callback; an error inside it is logged, not thrown (safe mode).
		static void Safe(TweenCallback call)
		{
			try {
				call?.Invoke();
			} catch (Exception e) {
				Debug.LogWarning("An error inside a tween callback was taken care of: " + e);
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, 0, endValue, duration, snapping);
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) => Move(target, 1, endValue, duration, snapping);

		// Tweens one axis (0 x, 1 y) of the local position.
		static Tweener Move(Transform target, int axis, float endValue, float duration, bool snapping)
		{
			Tweener t = DOTween.To(() => target.localPosition[axis], v => {
				Vector3 p = target.localPosition;
				p[axis] = snapping ? Mathf.Round(v) : v;
				target.localPosition = p;
			}, endValue, duration);
			t.target = target;
			return t;
		}
	}
}
