// Stand-in for DOTween (DG.Tweening): not the library, a small working replacement written from the
// calls the game's scripts make. The shortcut methods they call on engine objects.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Transform
		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, duration, () => t.localScale, v => t.localScale = v, endValue, 7);
		}

		public static Tweener DOScale(this Transform t, float endValue, float duration)
		{
			return t.DOScale(Vector3.one * endValue, duration);
		}

		public static Tweener DOScaleX(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.localScale, v => t.localScale = v, new Vector3(endValue, 0f, 0f), 1);
		}

		public static Tweener DOScaleZ(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.localScale, v => t.localScale = v, new Vector3(0f, 0f, endValue), 4);
		}

		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, duration, () => t.position, v => t.position = v, endValue, 7);
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.position, v => t.position = v, new Vector3(0f, endValue, 0f), 2);
		}

		public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
		{
			return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, endValue, 7);
		}

		public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, new Vector3(endValue, 0f, 0f), 1);
		}

		public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, new Vector3(0f, endValue, 0f), 2);
		}

		public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration)
		{
			return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, new Vector3(0f, 0f, endValue), 4);
		}

		/// <summary>Fast turns each angle the short way; FastBeyond360 goes to the angles as given (360 = a full turn).</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return Tweener.To(t, duration, () =>
			{
				Vector3 s = t.rotation.eulerAngles;
				Vector3 e = mode == RotateMode.Fast ? s + new Vector3(Turn(endValue.x - s.x), Turn(endValue.y - s.y), Turn(endValue.z - s.z)) : endValue;
				return u => t.rotation = Quaternion.Euler(s + (e - s) * u);
			});
		}

		public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1f)
		{
			return Shake(t, t, duration, strength, 10, 90f, true);
		}
		#endregion

		#region Camera
		public static Tweener DOShakePosition(this Camera camera, float duration, float strength = 3f, int vibrato = 10, float randomness = 90f, bool fadeOut = true)
		{
			return Shake(camera, camera.transform, duration, strength, vibrato, randomness, fadeOut);
		}

		public static Tweener DOColor(this Camera camera, Color endValue, float duration)
		{
			return Tweener.To(camera, duration, () =>
			{
				Color s = camera.backgroundColor;
				return u => camera.backgroundColor = new Color(s.r + (endValue.r - s.r) * u, s.g + (endValue.g - s.g) * u, s.b + (endValue.b - s.b) * u, s.a + (endValue.a - s.a) * u);
			});
		}
		#endregion

		#region Fades
		public static Tweener DOFade(this Graphic g, float endValue, float duration)
		{
			return Float(g, duration, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue);
		}

		public static Tweener DOFade(this SpriteRenderer s, float endValue, float duration)
		{
			return Float(s, duration, () => s.color.a, a => { Color c = s.color; c.a = a; s.color = c; }, endValue);
		}

		public static Tweener DOFade(this AudioSource a, float endValue, float duration)
		{
			return Float(a, duration, () => a.volume, v => a.volume = v, endValue);
		}
		#endregion

		/// <summary>Stops the tweens made on this object; with complete they jump to their end and run OnComplete.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.Kill(target, complete);
		}

		#region Helpers
		static Tweener Float(object target, float duration, Func<float> get, Action<float> set, float end)
		{
			return Tweener.To(target, duration, () =>
			{
				float s = get();
				return u => set(s + (end - s) * u);
			});
		}

		// Tweens the axes in mask (1 x, 2 y, 4 z); the others keep what is there, so tweens of
		// different axes on one object run side by side.
		static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end, int mask)
		{
			return Tweener.To(target, duration, () =>
			{
				Vector3 s = get();
				return u =>
				{
					Vector3 v = s + (end - s) * u, c = get();
					set(new Vector3((mask & 1) != 0 ? v.x : c.x, (mask & 2) != 0 ? v.y : c.y, (mask & 4) != 0 ? v.z : c.z));
				};
			});
		}

		static float Turn(float angle)
		{
			angle %= 360f;
			return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
		}

		// Random offsets in the x/y plane around the start, each turned about half a turn from the
		// last (give or take randomness degrees), shrinking when fadeOut; it ends back at the start.
		static Tweener Shake(object target, Transform t, float duration, float strength, int vibrato, float randomness, bool fadeOut)
		{
			return Tweener.To(target, duration, () =>
			{
				Vector3 s = t.localPosition;
				int n = Math.Max(2, (int)(vibrato * duration));
				Vector3[] points = new Vector3[n + 1];
				float angle = UnityEngine.Random.Range(0f, 360f);
				for (int i = 1; i < n; i++)
				{
					angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
					float size = fadeOut ? strength * (n - i) / n : strength;
					points[i] = new Vector3(MathF.Cos(angle * MathF.PI / 180f), MathF.Sin(angle * MathF.PI / 180f), 0f) * size;
				}
				return u =>
				{
					float f = Math.Clamp(u, 0f, 1f) * n;
					int i = Math.Min((int)f, n - 1);
					t.localPosition = s + points[i] + (points[i + 1] - points[i]) * (f - i);
				};
			});
		}
		#endregion
	}
}
