using UnityEngine;

/// <summary>
/// The rate-us dialog. The refs of the first Open are kept for every later one.
/// </summary>
public class RateUsViewController : BaseController
{
	private RateUsRefs refs;

	public void Open(GameObject obj, object viewModel = null)
	{
		if (refs == null)
		{
			refs = obj.GetComponent<RateUsRefs>();
			SetTexts();
		}

		Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuOpen, 0.4f);
		AnimationHandler.PopIn(refs.dialogContainer, 0.5f);
		SetState(true);
	}

	/// <summary>
	/// The dialog stays active until the pop-out ends.
	/// </summary>
	public void Close()
	{
		Singleton<SoundController>.Instance.PlaySfx(Sfx.MenuClose, 0.4f);
		AnimationHandler.PopOut(refs.dialogContainer, TweenComplete, 0.15f);
	}

	private void SetTexts()
	{
		refs.rateUsHeader.text = TextConstants.RateUsHeading;
		refs.rateUsDesc.text = TextConstants.RateUsDesc;
		refs.rateUsText.text = TextConstants.FiveStars;
		refs.laterText.text = TextConstants.NoThanks;
	}

	private void SetState(bool state)
	{
		refs.gameObject.SetActive(state);
	}

	private void TweenComplete()
	{
		SetState(false);
	}
}
