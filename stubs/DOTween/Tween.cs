// Stand-in for DOTween (DG.Tweening): not the library, a small working replacement written from the
// calls the game's scripts make. Tweens, sequences and their settings.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal object target;
		internal float duration, delay, elapsed, at;
		internal int loops = 1;
		internal LoopType loopType;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		internal bool started, done, fired, killed;

		internal virtual void Startup() { }

		// Puts the target at progress p (0..1) of loop number loop.
		internal abstract void Apply(int loop, float p);

		// Shows the tween at a time counted from when it began playing (delay included).
		internal void Render(float time)
		{
			elapsed = time;
			if (done || killed || time < delay)
				return;
			if (!started)
			{
				// The start value is read here, when the tween really starts.
				started = true;
				Startup();
			}
			float t = time - delay;
			if (duration <= 0f || (loops >= 0 && t >= loops * duration))
			{
				Apply(Math.Max(loops, 1) - 1, 1f);
				done = true;
			}
			else
			{
				int loop = (int)(t / duration);
				Apply(loop, t / duration - loop);
			}
		}

		// Jumps to the end; an endless tween ends its current loop (a yoyo ends back at its start).
		internal void Complete()
		{
			if (done)
				return;
			if (!started)
			{
				started = true;
				Startup();
			}
			int count = loops;
			if (count < 0)
			{
				count = Math.Max(1, (int)Math.Ceiling((elapsed - delay) / duration));
				if (loopType == LoopType.Yoyo && count % 2 == 1)
					count++;
			}
			Apply(Math.Max(count, 1) - 1, 1f);
			done = true;
		}

		internal void Finish()
		{
			if (fired)
				return;
			fired = true;
			if (onComplete != null)
				onComplete();
		}

		public void Kill(bool complete = false)
		{
			if (killed)
				return;
			if (complete)
				Complete();
			killed = true;
			if (complete)
				Finish();
		}
	}

	public sealed class Tweener : Tween
	{
		readonly Func<Action<float>> setup;
		Action<float> apply;

		// setup reads the start value and returns a setter for a progress u (0 = start, 1 = end).
		internal Tweener(object target, float duration, Func<Action<float>> setup)
		{
			this.target = target;
			this.duration = duration;
			this.setup = setup;
		}

		internal static Tweener To(object target, float duration, Func<Action<float>> setup)
		{
			Tweener tween = DOTween.Add(new Tweener(target, duration, setup));
			// A zero duration applies at once.
			if (duration <= 0f)
				tween.Render(0f);
			return tween;
		}

		internal override void Startup()
		{
			apply = setup();
		}

		internal override void Apply(int loop, float p)
		{
			float e = DOTween.Evaluate(ease, loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - p : p);
			apply(loopType == LoopType.Incremental ? loop + e : e);
		}
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		float lastStart;
		int lastLoop;

		internal Sequence()
		{
			ease = Ease.Linear;
		}

		Sequence Add(float time, Tween tween)
		{
			DOTween.tweens.Remove(tween);
			tween.at = lastStart = time;
			int i = items.Count;
			while (i > 0 && items[i - 1].at > time)
				i--;
			items.Insert(i, tween);
			duration = Math.Max(duration, time + tween.delay + tween.duration * Math.Max(tween.loops, 1));
			return this;
		}

		public Sequence Append(Tween tween) { return Add(duration, tween); }

		public Sequence Join(Tween tween) { return Add(lastStart, tween); }

		public Sequence Insert(float time, Tween tween) { return Add(time, tween); }

		public Sequence AppendInterval(float interval)
		{
			lastStart = duration;
			duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			return Add(duration, new Tweener(null, 0f, () => u => { }) { onComplete = callback });
		}

		internal override void Apply(int loop, float p)
		{
			if (loop != lastLoop)
			{
				// A new loop puts the tweens back at their starts, latest first.
				for (int i = items.Count - 1; i >= 0; i--)
				{
					if (items[i].started)
						items[i].Apply(0, 0f);
					items[i].done = items[i].fired = false;
				}
				lastLoop = loop;
			}
			float time = DOTween.Evaluate(ease, p) * duration;
			for (int i = 0; i < items.Count; i++)
			{
				Tween item = items[i];
				if (item.done || item.killed || time < item.at)
					continue;
				item.Render(time - item.at);
				if (item.done)
					item.Finish();
			}
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		/// <summary>loops -1 repeats forever.</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops;
			t.loopType = loopType;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = delay;
			return t;
		}

		/// <summary>The target DOTween.Kill and DOKill look for.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			t.target = target;
			return t;
		}

		/// <summary>Runs once, after the last loop.</summary>
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		/// <summary>Tweens play as soon as they are made; Play on a playing tween changes nothing.</summary>
		public static T Play<T>(this T t) where T : Tween
		{
			return t;
		}
	}
}
