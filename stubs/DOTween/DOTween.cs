// Stand-in for DOTween (DG.Tweening): not the library, a small working replacement written from the
// calls the game's scripts make, so their tweens really run over game time here.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public enum LoopType { Restart, Yoyo, Incremental }

	public enum RotateMode { Fast, FastBeyond360 }

	public enum Ease
	{
		Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
		InQuart, OutQuart, InOutQuart, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
	}

	public static class DOTween
	{
		// Top-level tweens only; a tween put in a sequence is driven by that sequence.
		internal static readonly List<Tween> tweens = new List<Tween>();
		static TweenDriver driver;

		/// <summary>Makes the hidden driver if there is none (also done on first use).</summary>
		public static void Init()
		{
			// A destroyed driver (scene reload, host reset) compares equal to null: the tweens it
			// drove belong to the old scene, so they are dropped.
			if (driver == null)
			{
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				go.hideFlags = HideFlags.HideInHierarchy;
				driver = go.AddComponent<TweenDriver>();
			}
		}

		internal static T Add<T>(T tween) where T : Tween
		{
			Init();
			tweens.Add(tween);
			return tween;
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		/// <summary>Kills the running tweens of a target; with complete they first jump to their end and run OnComplete.</summary>
		public static int Kill(object target, bool complete = false)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.killed && tween.target == target)
				{
					tween.Kill(complete);
					count++;
				}
			}
			return count;
		}

		internal static void Tick(float deltaTime)
		{
			// Tweens made during this pass (in callbacks) start on the next frame.
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.killed)
					continue;
				tween.Render(tween.elapsed + deltaTime);
				if (tween.done)
				{
					tween.killed = true;
					tween.Finish();
				}
			}
			tweens.RemoveAll(t => t.killed);
		}

		internal static float Evaluate(Ease ease, float p)
		{
			if (ease == Ease.Linear)
				return p;
			string name = (ease == Ease.Unset ? Ease.OutQuad : ease).ToString();
			if (name.StartsWith("InOut"))
			{
				string kind = name.Substring(5);
				return p < 0.5f ? In(kind, 2f * p) / 2f : 1f - In(kind, 2f - 2f * p) / 2f;
			}
			if (name.StartsWith("In"))
				return In(name.Substring(2), p);
			return 1f - In(name.Substring(3), 1f - p);
		}

		static float In(string kind, float p)
		{
			switch (kind)
			{
				case "Sine": return 1f - System.MathF.Cos(p * System.MathF.PI / 2f);
				case "Quad": return p * p;
				case "Cubic": return p * p * p;
				case "Quart": return p * p * p * p;
				case "Back": return p * p * (2.70158f * p - 1.70158f);
				default: return 1f - OutBounce(1f - p);
			}
		}

		static float OutBounce(float p)
		{
			if (p < 1f / 2.75f)
				return 7.5625f * p * p;
			if (p < 2f / 2.75f)
				return 7.5625f * (p - 1.5f / 2.75f) * (p - 1.5f / 2.75f) + 0.75f;
			if (p < 2.5f / 2.75f)
				return 7.5625f * (p - 2.25f / 2.75f) * (p - 2.25f / 2.75f) + 0.9375f;
			return 7.5625f * (p - 2.625f / 2.75f) * (p - 2.625f / 2.75f) + 0.984375f;
		}
	}

	// The hidden behaviour the engine updates each frame; it advances every tween by game time.
	sealed class TweenDriver : MonoBehaviour
	{
		void Update()
		{
			DOTween.Tick(Time.deltaTime);
		}
	}
}
