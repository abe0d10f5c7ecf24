// Replacement for DOTween's Tween and Tweener: a value moved from its start to an end over a duration,
// with delay, ease, auto-kill, completion and rewind callbacks, and play controls.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal float duration, delay, elapsedDelay, position;
		internal Ease ease = Ease.OutQuad;
		internal bool autoKill = true, isPlaying = true, isBackwards, startupDone, killed, hasTarget;
		internal UnityEngine.Object target;
		internal TweenCallback onComplete, onRewind;

		internal abstract void Startup();
		internal abstract void Apply(float eased);

		/// <summary>Jumps back to the start (firing OnRewind if it was past it) and plays forward.</summary>
		public void Restart(bool includeDelay = true)
		{
			Rewind(includeDelay);
			isBackwards = false;
			isPlaying = !killed;
		}

		/// <summary>Jumps back to the start and pauses; OnRewind fires if the tween was past its start.</summary>
		public void Rewind(bool includeDelay = true)
		{
			if (killed) return;
			isPlaying = false;
			if (includeDelay) elapsedDelay = 0;
			MoveTo(0, false);
		}

		public void PlayBackwards() { if (!killed) { isBackwards = true; isPlaying = true; } }
		public void PlayForward() { if (!killed) { isBackwards = false; isPlaying = true; } }
		public void Play() { if (!killed) isPlaying = true; }
		public void Pause() { isPlaying = false; }

		public void Kill()
		{
			killed = true;
			isPlaying = false;
			DOTween.Remove(this);
		}

		internal void Update(float dt)
		{
			if (killed || !isPlaying) return;
			// A tween on a destroyed object dies with it.
			if (hasTarget && target == null) { Kill(); return; }
			if (isBackwards)
			{
				MoveTo(position - dt, false);
				if (position <= 0) isPlaying = false;
				return;
			}
			if (elapsedDelay < delay)
			{
				elapsedDelay += dt;
				if (elapsedDelay < delay) return;
				dt = elapsedDelay - delay;
				elapsedDelay = delay;
			}
			float from = position;
			MoveTo(position + dt, true);
			if (position < duration) return;
			isPlaying = false;
			if (from < duration || duration <= 0)
			{
				if (onComplete != null) onComplete();
				if (autoKill) Kill();
			}
		}

		void MoveTo(float to, bool forward)
		{
			// The start value is read when the tween first moves, after its delay, as DOTween does.
			if (!startupDone) { startupDone = true; Startup(); }
			float from = position;
			position = Math.Max(0, Math.Min(duration, to));
			Apply(Evaluate(duration > 0 ? position / duration : (forward ? 1 : 0)));
			// OnRewind fires on reaching the start from past it, not when already there.
			if (from > 0 && position <= 0 && onRewind != null) onRewind();
		}

		float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
				default: return t * (2f - t);
			}
		}
	}

	public abstract class Tweener : Tween { }

	/// <summary>A tweener over one value of type T, read by a getter and written by a setter.</summary>
	sealed class TweenerCore<T> : Tweener
	{
		readonly DOGetter<T> getter;
		readonly DOSetter<T> setter;
		readonly Func<T, T, float, T> lerp;
		readonly Func<T, T> endFromStart;
		T start, end;

		internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T> endFromStart = null)
		{
			this.getter = getter;
			this.setter = setter;
			this.end = endValue;
			this.duration = duration;
			this.lerp = lerp;
			this.endFromStart = endFromStart;
		}

		internal override void Startup()
		{
			start = getter();
			if (endFromStart != null) end = endFromStart(start);
		}

		internal override void Apply(float eased) { setter(lerp(start, end, eased)); }
	}

	public static class TweenSettingsExtensions
	{
		public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
		public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }
	}
}
