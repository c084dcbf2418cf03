/*
 * Wraps the loading screen's scene references; constructing it shows the screen and Close hides
 * it.
 */
using UnityEngine;

public class LoadingViewController {
	private LoadingRefs refs;

	public LoadingViewController () {
		refs = Singleton<GameRefs>.Instance.loadingRefs;
		SetState(true);
	}

	#region _CORE_METHODS_INHERITED_...
	public void Close () {
		SetState(false);
	}
	private void SetState (bool state) {
		refs.gameObject.SetActive(state);
	}
	#endregion

	#region _CORE_METHODS_...
	public void UpdateHintText () {
		// Random.Range with ints excludes the upper bound, so any hint index is valid.
		refs.hintText.text = TextConstants.hintTexts[Random.Range(0, TextConstants.hintTexts.Length)];
	}
	public void UpdateLoadingFillBar (float amount) {
		refs.loadingFillBar.fillAmount = amount;
		// The percentage is truncated, not rounded: 0.456 shows as 45%.
		refs.progressText.text = ((int)(amount * 100)).ToString() + "%";
	}
	public void PlayCameraAnimation () {
		refs.cameraAnimation.Play("Camera");
	}
	public void DestroyCamAnimation () {
		Object.Destroy(refs.cameraAnimation);
	}
	#endregion
}
