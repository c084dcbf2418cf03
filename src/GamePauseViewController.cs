/*
 * Animates the pause panel in and out, caching its references and setting its labels on first
 * open.
 */
using UnityEngine;

public class GamePauseViewController : BaseController {
	GamePauseRefs refs;

	public GamePauseViewController () {
		
	}
	public void Open (GameObject obj, object viewModel = null) {
		// References and labels are set only on the first Open; later calls ignore the passed
		// object.
		if (refs == null) {
			refs = obj.GetComponent<GamePauseRefs> ();
			SetTexts ();
		}
		// The panel slides in over 0.15 seconds and is activated.
		AnimationHandler.SlideInFromRight (refs.transform, 0.15f);
		SetState (true);
	}

	public void Close () {
		// Deactivation waits for the SlideComplete callback so the panel stays visible during the
		// slide-out.
		AnimationHandler.SlideOutToRight (refs.transform, SlideComplete, 0.15f);
	}

	void SetState (bool state) {
		refs.gameObject.SetActive (state);
	}

	void SetTexts () {
		refs.header.text = TextConstants.GamePauseHeading;
		refs.resumeText.text = TextConstants.Resume;
		refs.homeText.text = TextConstants.Home;
	}

	#region CALLBACK
	void SlideComplete () {
		SetState (false);
	}
	#endregion
}
