// Replacement for DOTween's shortcut extensions: each one is a tween over a property of its target
// (position, rotation, scale, anchored position, colour, alpha, light intensity).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		static float Snap(float v, bool snapping) { return snapping ? (float)Math.Round(v) : v; }
		static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
		static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
		static Vector3 Snap(Vector3 v, bool snapping) { return new Vector3(Snap(v.x, snapping), Snap(v.y, snapping), Snap(v.z, snapping)); }

		static Tweener Float(Component target, DG.Tweening.Core.DOGetter<float> getter, DG.Tweening.Core.DOSetter<float> setter, float end, float duration, bool snapping = false)
		{
			return DOTween.Add(new TweenerCore<float>(getter, setter, end, duration, (a, b, t) => Snap(Lerp(a, b, t), snapping)), target);
		}

		static Tweener Vector(Component target, DG.Tweening.Core.DOGetter<Vector3> getter, DG.Tweening.Core.DOSetter<Vector3> setter, Vector3 end, float duration, bool snapping = false, Func<Vector3, Vector3> endFromStart = null)
		{
			return DOTween.Add(new TweenerCore<Vector3>(getter, setter, end, duration, (a, b, t) => Snap(Lerp(a, b, t), snapping), endFromStart), target);
		}

		// Euler angles are turned the short way round on each axis, as DOTween's fast rotate mode does.
		static Vector3 ShortWay(Vector3 from, Vector3 to)
		{
			Func<float, float, float> near = (a, b) => a + (((b - a) % 360f + 540f) % 360f - 180f);
			return new Vector3(near(from.x, to.x), near(from.y, to.y), near(from.z, to.z));
		}

		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
		}

		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
		{
			// Unlike DOTween's DORotate, which takes a RotateMode argument defaulting to Fast,
			// this stub has no mode parameter and always turns each Euler axis the short way.
			return Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, false, start => ShortWay(start, endValue));
		}

		/// <summary>Turns the transform to face a world point; the end rotation is worked out when the tween starts.</summary>
		public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
		{
			// Unlike DOTween's DOLookAt, which also takes an axis constraint and an up vector,
			// this stub has neither: the end rotation comes from Transform.LookAt with its default
			// world up, and no axis is locked.
			return Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, Vector3.zero, duration, false, start =>
			{
				Quaternion before = target.rotation;
				target.LookAt(towards);
				Vector3 end = target.eulerAngles;
				target.rotation = before;
				return ShortWay(start, end);
			});
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
		{
			return Vector(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, snapping);
		}

		public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
		}

		public static Tweener DOIntensity(this Light target, float endValue, float duration)
		{
			return Float(target, () => target.intensity, i => target.intensity = i, endValue, duration);
		}

		public static Tweener DOColor(this Graphic target, Color endValue, float duration)
		{
			return DOTween.Add(new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, Color.Lerp), target);
		}
	}
}
