using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The views' shared animations, built on DOTween. A callback passed in runs when its tween ends.
/// </summary>
public static class AnimationHandler
{
	#region Init
	public static void Initialize()
	{
		DOTween.Init();
	}
	#endregion

	#region Pop
	/// <summary>
	/// Grows the target from nothing to full size.
	/// </summary>
	public static void PopIn(Transform target, float time)
	{
		target.DOKill();
		target.localScale = Vector3.zero;
		target.DOScale(Vector3.one, time).SetEase(Ease.OutBack);
	}

	/// <summary>
	/// Shrinks the target to nothing; PopIn grows it back.
	/// </summary>
	public static void PopOut(Transform target, TweenCallback onComplete, float time)
	{
		target.DOKill();
		target.DOScale(Vector3.zero, time).SetEase(Ease.InBack).OnComplete(onComplete);
	}
	#endregion

	#region Slide
	/// <summary>
	/// Starts the target one screen width to the right of its place and slides it back there.
	/// </summary>
	public static void SlideInFromRight(Transform target, float time)
	{
		// Completing a slide still running puts the target back at its own place first.
		target.DOKill(true);
		Vector3 position = target.localPosition;
		target.localPosition = position + new Vector3(Screen.width, 0f, 0f);
		target.DOLocalMoveX(position.x, time).SetEase(Ease.OutQuad);
	}

	/// <summary>
	/// Slides the target one screen width to the right, then puts it back at its place (the
	/// callback hides it) so the next slide in starts from there.
	/// </summary>
	public static void SlideOutToRight(Transform target, TweenCallback onComplete, float time)
	{
		target.DOKill(true);
		Vector3 position = target.localPosition;
		target.DOLocalMoveX(position.x + Screen.width, time).SetEase(Ease.InQuad).OnComplete(() =>
		{
			target.localPosition = position;
			if (onComplete != null)
			{
				onComplete();
			}
		});
	}
	#endregion

	#region Punch
	/// <summary>
	/// Swells the target by the punch fraction of its size and back, in time seconds.
	/// </summary>
	public static void PlayPunchAnimation(Transform target, float time, float punch, TweenCallback onComplete)
	{
		// Completing the last punch first returns the target to its resting size.
		target.DOKill(true);
		target.DOScale(target.localScale * (1f + punch), time / 2f).SetLoops(2, LoopType.Yoyo).OnComplete(onComplete);
	}

	public static void PlayButtonPunchAnimation(Transform target, float time)
	{
		PlayPunchAnimation(target, time, 0.1f, null);
	}

	public static void PlayScalePunchAnim(Transform target, float time)
	{
		PlayPunchAnimation(target, time, 0.2f, null);
	}
	#endregion

	#region Attention
	/// <summary>
	/// Shakes the target around its place until the next animation on it.
	/// </summary>
	public static void PlayShakeAnim(Transform target, float time)
	{
		target.DOKill(true);
		target.DOShakePosition(time, 10f).SetLoops(-1);
	}

	/// <summary>
	/// Pulses the target between its size and a tenth bigger until the next animation on it.
	/// </summary>
	public static void PlayScaleAnim(Transform target, float time)
	{
		target.DOKill(true);
		target.DOScale(target.localScale * 1.1f, time).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutQuad);
	}
	#endregion

	#region Warning
	/// <summary>
	/// Shows the background and its text, fades them in, holds, fades them out and hides them.
	/// </summary>
	public static void PlayWarningAnimation(Image background, Text text, float fadeTime, float holdTime)
	{
		PlayWarning(fadeTime, holdTime, background, text);
	}

	public static void PlayWarningAnimationImage(Image image, float fadeTime, float holdTime)
	{
		PlayWarning(fadeTime, holdTime, image);
	}

	/// <summary>
	/// A new warning on the same graphics replaces the one still running.
	/// </summary>
	private static void PlayWarning(float fadeTime, float holdTime, params Graphic[] graphics)
	{
		graphics[0].DOKill();
		Sequence sequence = DOTween.Sequence().SetTarget(graphics[0]);
		foreach (Graphic graphic in graphics)
		{
			Color color = graphic.color;
			color.a = 0f;
			graphic.color = color;
			graphic.gameObject.SetActive(true);
			sequence.Insert(0f, graphic.DOFade(1f, fadeTime));
			sequence.Insert(fadeTime + holdTime, graphic.DOFade(0f, fadeTime));
		}
		sequence.OnComplete(() =>
		{
			foreach (Graphic graphic in graphics)
			{
				graphic.gameObject.SetActive(false);
			}
		});
	}
	#endregion
}
