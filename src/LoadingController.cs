/*
 * Shows the loading screen, starts a coroutine that animates its progress bar and, in the same
 * constructor, initializes GameController and loads data. The bar rises in three timed phases to
 * 1, then the game is flagged loaded and Close plays the camera animation and hides the screen.
 * The first animation-exit event afterwards tells GameController loading is complete and removes
 * its own handler, so later exits are ignored.
 */
using UnityEngine;
using System.Collections;

public class LoadingController {

	private LoadingViewController loadingViewController;
	private float fillAmount;

	/// <summary>
	/// Cached so the loops reuse one wait object per phase rather than allocating one every step.
	/// </summary>
	private WaitForSeconds firstIncreaseFillAmountWait;
	private WaitForSeconds secondIncreaseFillAmountWait;
	private WaitForSeconds thirdIncreaseFillAmountWait;

	private float firstIncreaseFactor = 0.75f;
	private float secondIncreaseFactor = 0.35f;
	private float thirdIncreaseFactor = 0.75f;

	private float firstincreaseFillAmountCrDelay = 0.0001f;
	private float secondincreaseFillAmountCrDelay = 0.001f;
	private float thirdincreaseFillAmountCrDelay = 0.001f;

	public LoadingController () {

		firstIncreaseFillAmountWait = new WaitForSeconds(firstincreaseFillAmountCrDelay);
		secondIncreaseFillAmountWait = new WaitForSeconds(secondincreaseFillAmountCrDelay);
		thirdIncreaseFillAmountWait = new WaitForSeconds(thirdincreaseFillAmountCrDelay);

		loadingViewController = new LoadingViewController();
		EventManager.OnAnimationExitEvent += AnimationExitEvent;
		Singleton<GameController>.Instance.StartCoroutine(LoadGameCR());
		Singleton<GameController>.Instance.Initialize();
		MetaLoader.LoadData(false);
		Singleton<GameController>.Instance.LoadDataBeforeAnimation();
	}

	#region _CORE_METHODS_INHERITED_...
	public void Close () {
		loadingViewController.PlayCameraAnimation();
		loadingViewController.Close();
	}

	private IEnumerator LoadGameCR() {
		loadingViewController.UpdateHintText();
		fillAmount = 0;
		loadingViewController.UpdateLoadingFillBar(fillAmount);
		// The tiny waits resume about once per frame, so scaling by deltaTime makes the factors
		// rates per second: 0 to 0.5 at 0.75 takes about 0.67 s, 0.5 to 0.8 at 0.35 about 0.86 s,
		// and the last 0.2 at 0.75 about 0.27 s.
		while (fillAmount < 0.5f) {
			fillAmount += firstIncreaseFactor * Time.deltaTime;
			loadingViewController.UpdateLoadingFillBar(fillAmount);
			yield return firstIncreaseFillAmountWait;
		}
		yield return new WaitForSeconds(0.5f);
		while (fillAmount < 0.8f) {
			fillAmount += secondIncreaseFactor * Time.deltaTime;
			loadingViewController.UpdateLoadingFillBar(fillAmount);
			yield return secondIncreaseFillAmountWait;
		}
		yield return new WaitForSeconds(0.35f);
		while (fillAmount < 1) {
			fillAmount += thirdIncreaseFactor * Time.deltaTime;
			loadingViewController.UpdateLoadingFillBar(fillAmount);
			yield return thirdIncreaseFillAmountWait;
		}
		Singleton<ApplicationController>.Instance.IsGameLoaded = true;
		yield return new WaitForSeconds(0.2f);
		Close();
	}
	private void AnimationExitEvent(Animator animator) {
		Singleton<GameController>.Instance.GameLoadingComplete();
		EventManager.OnAnimationExitEvent -= AnimationExitEvent;
	}
	#endregion
}
