// Replacement for DOTween (DG.Tweening): DOTween.To and the tween list, advanced every frame of the
// engine stand-in by a hidden runner object kept across scene loads.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum Ease { Unset, Linear, InSine, OutQuad }

	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static GameObject runner;

		public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t), null);
		}

		internal static Tweener Add(Tweener tween, Object target)
		{
			// The runner is gone after a scene reset: the tweens it drove went with it.
			if (runner == null)
			{
				tweens.Clear();
				runner = new GameObject("[DOTween]");
				runner.AddComponent<DOTweenComponent>();
				Object.DontDestroyOnLoad(runner);
			}
			tween.target = target;
			tween.hasTarget = !ReferenceEquals(target, null);
			tweens.Add(tween);
			return tween;
		}

		internal static void Remove(Tween tween) { tweens.Remove(tween); }

		internal static void Step(float deltaTime)
		{
			foreach (Tween t in tweens.ToArray()) t.Update(deltaTime);
		}
	}

	sealed class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Step(Time.deltaTime); }
	}
}

namespace DG.Tweening.Core
{
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);
}
