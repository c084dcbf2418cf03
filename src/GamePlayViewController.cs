/*
 * Drives the gameplay and main-menu UI. Every scene object is reached through the gamePlayRefs
 * held by the GameRefs singleton and changed with DOTween tweens, SetActive calls and the camera
 * animator. The constructor records layout positions and the camera pose before anything moves
 * them, then hides the badge and goal bar. Open and OnMainMenuOpen switch layouts by tweening the
 * same containers to different targets, and several tween methods call DOKill first so a new call
 * replaces a running tween. The goal bar needs SetGoalValues to set distanceToReach before the bar
 * methods map distances to x positions, and coroutines are started through the GamePlayController
 * singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using Velvomex.Utils;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;

public class GamePlayViewController : BaseController
{
    #region Variables   
    /// <summary>
    /// Resolved once in the constructor and read by every method, so GameRefs must already hold its
    /// gamePlayRefs when this controller is built.
    /// </summary>
    private GamePlayRefs refs;

    /// <summary>
    /// Replaced by each WaveImpactEffect call, so it refers only to the latest wave sequence.
    /// </summary>
    private Sequence waveImpactSequence;
    /// <summary>
    /// Device aspect ratio times the canvas width, computed once at construction.
    /// </summary>
    private float screenSize;
    private Coroutine handCoroutine;
    private WaitForSeconds waitForSecond;
    #endregion

    #region GoalBar
    /// <summary>
    /// Local positions of the goal bar's two ends; both score markers interpolate their x between
    /// them.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 endPosition;

    /// <summary>
    /// Resting local y of the menu buttons, read before any tween moves them; the menu layout and
    /// CloseSettings tween back to it, and Open sends the buttons 500 units above it.
    /// </summary>
    private float menuButtonsInitialPosition;
    private float settingsOpenPosition;

    /// <summary>
    /// Goal distance set by SetGoalValues; both bar methods divide by it, so goal values need to be
    /// set before the markers are placed.
    /// </summary>
    private float distanceToReach;
    #endregion

    /// <summary>
    /// Camera pose at construction, the target of the vector overload of CameraZoomOut.
    /// </summary>
    private Vector3 cameraResetPos;
    private Vector3 cameraResetRot;
    
    /// <summary>
    /// White with zero alpha, restored on wave sprites after their effect so they stay invisible
    /// until the next one.
    /// </summary>
    private Color32 defaultColor = new Color32(255, 255, 255, 0);
    public GamePlayViewController()
    {
        refs = Singleton<GameRefs>.Instance.gamePlayRefs;
        // Positions are copied here, before OnApplicationStart or any tween can move these
        // objects.
        menuButtonsInitialPosition = refs.menuButtonsContainer.localPosition.y;
        settingsOpenPosition = refs.settingsOpenPosition.localPosition.y;

        startPosition = refs.startPosition.localPosition;
        endPosition = refs.endPosition.localPosition;
        screenSize = Utility.DeviceAspectRatio() * GameConstants.canvasWidth;

        cameraResetPos = refs.cam.transform.position;
        cameraResetRot = refs.cam.transform.rotation.eulerAngles;

        // Hides the badge and goal bar and shows the UI container.
        OnApplicationStart();
    }

    /// <summary>
    /// Switches to the gameplay layout: menu buttons slide up 500 units, cash and gradient fade out
    /// over 0.15s, the top HUD moves to its game anchor, the high-score marker goes to the saved
    /// best and the current marker back to the bar's start.
    /// </summary>
    public void Open(GameObject obj = null, object viewModel = null)
    {

        TweenMenuButtons(menuButtonsInitialPosition + 500f);
        TweenHudCash(0f, 0.15f);
        TweenGradient(0f, 0.15f);
        // World y is used because TweenTopHud moves with DOMoveY, which works in world space.
        TweenTopHud(refs.hudGamePosition.position.y);
        SetHighScoreBar((float)PlayerData.HighScore);
        SetCurrentScoreBar(0F);
    }

    /// <summary>
    /// Adds the margin to the current anchor positions, so each call shifts both anchors down
    /// again; it has to run before the layouts read these anchors.
    /// </summary>
    public void iPhoneXSettings()
    {
        refs.hudGamePosition.localPosition += new Vector3(0, -GameConstants.iphoneXTopMargin, 0);
        refs.hudMenuPosition.localPosition += new Vector3(0, -GameConstants.iphoneXTopMargin, 0);
    }

    public void Close()
    {
       // Only the UI container is deactivated; nothing else is reset.
       SetState(false);
    }

    private void SetState(bool state)
    {
        refs.uiContainer.SetActive(state);
    }

    public void UpdateCurrentDistanceText(string distance)
    {
        refs.currentDistanceText.text = distance + "m";
    }

    public void SetCurrentDistanceText(bool state)
    {
        refs.currentDistanceText.gameObject.SetActive(state);
    }

    public void ActiveTexts()
    {
        refs.currentLineText.gameObject.SetActive(true);
        refs.bestLineText.gameObject.SetActive(true);
    }

    public void PerfectHitObjState(bool state)
    {
        refs.perfectHitObj.SetActive(state);
    }

    public void OnFireTextPartices(bool state)
    {
        refs.onFireTextParticles.gameObject.SetActive(state);
    }

    public void SetCurrentLineState(bool state)
    {
        refs.currentLine.gameObject.SetActive(state);
    }

    public void SetBestLineState(bool state)
    {
        refs.bestLine.gameObject.SetActive(state);
    }

    /// <summary>
    /// Only y changes, in world space; x and z stay where they are.
    /// </summary>
    public void SetCurrentLine(float yPosition)
    {
        var position = refs.currentLine.position;
        position.y = yPosition;
        refs.currentLine.position = position;
    }

    public void SetBestLine(float yPosition)
    {
        var position = refs.bestLine.position;
        position.y = yPosition;
        refs.bestLine.position = position;
    }

    /// <summary>
    /// Slides the fire banner in from x = -500 to 0 over 0.5s, holds 0.25s, then exits to x = 500
    /// over 0.5s, about 1.25s in all. The lines and distance text stay hidden for that time and
    /// come back in OnComplete.
    /// </summary>
    public void OnFireObjState()
    {
        var sequence = DOTween.Sequence();
        refs.fireHitObj.SetActive(true);
        OnFireTextPartices(true);
        SetCurrentLineState(false);
        SetBestLineState(false);
        SetCurrentDistanceText(false);
        // The start x is reset on every call, because the previous run leaves the banner at x =
        // 500.
        refs.fireHitObj.transform.localPosition = new Vector3(-500, refs.fireHitObj.transform.localPosition.y, refs.fireHitObj.transform.localPosition.z);
        sequence.Append(refs.fireHitObj.transform.DOLocalMoveX(0f, 0.5f).SetEase(Ease.OutBack))
        .AppendInterval(0.25f)
        .Append(refs.fireHitObj.transform.DOLocalMoveX(500f, 0.5f).SetEase(Ease.InBack))
        .OnComplete(() =>
        {
            refs.fireHitObj.SetActive(false);
            OnFireTextPartices(false);
            SetCurrentLineState(true);
            SetBestLineState(true);
            SetCurrentDistanceText(true);
        });
        sequence.Play();
    }


    /// <summary>
    /// A Yoyo tween with two loops grows the object to endValue and back to its current scale, 0.2s
    /// each way.
    /// </summary>
    public void PerfectHitObjState(bool state, Sprite sprite, float endValue = 1.2F)
    {
        refs.perfectHitImage.sprite = sprite;
        refs.perfectHitImage.SetNativeSize();
        refs.perfectHitObj.SetActive(state);
        if (state)
        {
            refs.perfectHitObj.transform.DOScale(Vector3.one * endValue, 0.2f).SetLoops(2, LoopType.Yoyo);
        }
    }

    public void PerfectHitStreakImageState(int index, bool state)
    {
        // index picks a sprite straight from perfectHitComboImg, so it must be within that array.
        refs.perfectComboHitImg.sprite = UIIconsData.Instance.perfectHitComboImg[index];
        refs.perfectComboHitImg.SetNativeSize();
        refs.perfectComboHitImg.gameObject.SetActive(state);
        if (state)
        {
            refs.perfectComboHitImg.transform.DOScale(Vector3.one * 2, 0.2f).SetLoops(2, LoopType.Yoyo);
        }
    }

    public void PlayBestScoreParticles()
    {
        refs.bestScoreParticles.Play();
    }

    public void BestScoreParticlesState(bool state)
    {
        refs.bestScoreParticles.gameObject.SetActive(state);
    }

    /// <summary>
    /// The instant fade to alpha 1 is needed because the previous run ends with the image faded to
    /// 0. The sequence pulses it to 1.2x and back over 0.4s, waits 0.2s, fades it out over 0.1s and
    /// then deactivates it.
    /// </summary>
    public void ShowHighscoreText()
    {
        refs.highscoreImg.gameObject.SetActive(true);
        refs.highscoreImg.SetNativeSize();
        PlayBestScoreParticles();
        var sequence = DOTween.Sequence();
        refs.highscoreImg.DOFade(1f, 0.01f);
        sequence.Append(refs.highscoreImg.transform.DOScale(Vector3.one * 1.2f, 0.2f).SetLoops(2, LoopType.Yoyo))
         .AppendInterval(0.2f)
         .Append(refs.highscoreImg.DOFade(0f, 0.1f))
         .OnComplete(() =>
         {
           refs.highscoreImg.gameObject.SetActive(false);
         });
    }

    /// <summary>
    /// id indexes badges directly, whereas SetGoalValues subtracts one from goalIndex before
    /// indexing the same array.
    /// </summary>
    public void ShowBadge(string distance, int id)
    {
        refs.badgeText.text = distance + "M";
        refs.badgeImage.sprite = UIIconsData.Instance.badges[id];
        StartBadgeTween();
    }

    /// <summary>
    /// Kills any running badge tweens so a new badge restarts cleanly. The zero-duration fades and
    /// rotation apply at once: hidden, three times the size, tilted by a random whole angle from
    /// -20 to 19 degrees. It then fades in over 0.1s while shrinking to normal size over 0.35s with
    /// an overshoot.
    /// </summary>
    private void StartBadgeTween()
    {
        refs.badgeBg.DOKill();
        refs.badgeImage.DOKill();
        refs.badgeTransform.DOKill();
        refs.badgeText.DOKill();
        refs.badgeImage.DOFade(0f, 0f);
        refs.badgeText.DOFade(0f, 0f);
        refs.badgeBg.DOFade(0f, 0f);
        refs.badgeTransform.localScale = Vector3.one * 3F;
        refs.badgeTransform.DORotate(Vector3.forward * UnityEngine.Random.Range(-20, 20), 0f, RotateMode.Fast);
        SetBadgeState(true);
        refs.badgeImage.DOFade(1f, 0.1f);
        refs.badgeText.DOFade(1f, 0.1f);
        refs.badgeBg.DOFade(1f, 0.1F);
        refs.badgeTransform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).OnComplete(() =>
        {
            TweenEnd();
        });
    }

    /// <summary>
    /// Tells GamePlayController as soon as the badge has landed, then holds it for 1s and fades all
    /// three parts over 0.2s. Only the background fade's completion deactivates the badge, and all
    /// three fades share the same timing.
    /// </summary>
    private void TweenEnd()
    {
        Singleton<GamePlayController>.Instance.ShowBadge();
        refs.badgeImage.DOFade(0f, 0.2f).SetDelay(1f).SetEase(Ease.InQuart);
        refs.badgeText.DOFade(0f, 0.2f).SetDelay(1f).SetEase(Ease.InQuart);
        refs.badgeBg.DOFade(0f, 0.2f).SetDelay(1f).SetEase(Ease.InQuart).OnComplete(() =>
        {
            SetBadgeState(false);
        });
    }

    private void SetBadgeState(bool state)
    {
        refs.badgeTransform.gameObject.SetActive(state);
    }

    /// <summary>
    /// The animator is off for the shake and turned back on in OnComplete, so it does not drive the
    /// camera while the shake runs. The arguments are strength 7, vibrato 15, randomness 90 and
    /// snapping on.
    /// </summary>
    public void CameraShake(float duration)
    {
        refs.camAnimator.enabled = false;
        refs.cam.DOShakePosition(duration, 7f, 15, 90f, true).OnComplete(() =>
        {
            refs.camAnimator.enabled = true;
        });
    }

    /// <summary>
    /// Any running flash is killed and alpha reset to 0 so every flash starts from clear. It fades
    /// to full over 0.2s, back to clear over 0.2s, and is then hidden.
    /// </summary>
    public void Flash()
    {
        refs.flashImg.gameObject.SetActive(true);
        refs.flashImg.DOKill();
        ResetFlash(0f);
        refs.flashImg.DOFade(1f, 0.2f).SetLoops(2, LoopType.Yoyo)
        .OnComplete(() =>
        {
            refs.flashImg.gameObject.SetActive(false);
        });
    }

    void ResetFlash(float alpha)
    {
        var col = refs.flashImg.color;
        col.a = alpha;
        refs.flashImg.color = col;
    }

    public bool IsAutoPlay()
    {
        return refs.autoPlay;
    }

    public void UpdateCurrentScoreLineText(string distance)
    {
        refs.currentLineText.text = distance + "m";
    }

    public void UpdateBestScoreLineText(string distance)
    {
        refs.bestLineText.text = distance + "m";
    }

    /// <summary>
    /// Moves in world space, unlike SetHitTextPos below, which changes local y.
    /// </summary>
    public void SetCurrentDistancePos(float yPosition)
    {
        var position = refs.currentDistanceText.transform.position;
        position.y = yPosition;
        refs.currentDistanceText.transform.position = position;
    }

    public void SetHitTextPos(float yPosition)
    {
        var position = refs.perfectHitObj.transform.localPosition;
        position.y = yPosition;
        refs.perfectHitObj.transform.localPosition = position;
    }

    public void SetFireParticles()
    {

    }

    public void SetTapToJumpObj(bool state)
    {
        refs.TutorialHand.SetActive(state);
    }

    public void SetTapToJumpTextObj(bool state)
    {
        refs.TapText.SetActive(state);
    }

    /// <summary>
    /// goalIndex is one-based for the badge sprite: goal 1 shows badges[0], while the level text
    /// uses goalIndex as is. F0 rounds, so a max of 250.6 is shown as "251m".
    /// </summary>
    public void SetGoalValues(float minValue, float maxValue, int goalIndex)
    {
        distanceToReach = maxValue;
        refs.goalSlider.minValue = minValue;
        refs.goalSlider.maxValue = maxValue;
        refs.goalImage.sprite = UIIconsData.Instance.badges[goalIndex - 1];
        refs.distanceToReach.text = maxValue.ToString("F0") + "m";
        refs.levelText.text = string.Format(TextConstants.Level, goalIndex);
    }

    public void UpdateCurrentScoreBar(float currentDistance)
    {
        refs.goalSlider.value = currentDistance;
    }

    /// <summary>
    /// The normal and faded bars each have a label and a copy, and all four get the same text.
    /// </summary>
    public void SetHighScoreBarText(float currentDistance)
    {
        refs.highestDistanceSliderText.text = currentDistance.ToString("F0") + "m";
        refs.highestDistanceSliderTextCopy.text = refs.highestDistanceSliderText.text;
        refs.fadedhighestDistanceSliderText.text = refs.highestDistanceSliderText.text;
        refs.fadedhighestDistanceSliderTextCopy.text = refs.highestDistanceSliderText.text;
    }

    /// <summary>
    /// Exactly one of the two high-score bars is visible: the faded one when fadeObj is true.
    /// </summary>
    public void SetHighScoreBar(bool fadeObj)
    {
        refs.highScoreBar.gameObject.SetActive(!fadeObj);
        refs.fadedHighestScoreBar.gameObject.SetActive(fadeObj);
    }

    /// <summary>
    /// Example: with ends at x = -300 and 300, a distance of 50 toward a 200 goal gives t = 0.25
    /// and x = -150. Mathf.Lerp clamps t, so distances past the goal stay at the end. The result
    /// has z = 0, and the faded bar copies it so switching bars does not make the marker jump.
    /// </summary>
    public void SetHighScoreBar(float currentDistance)
    {
        float y = refs.highScoreBar.localPosition.y;
        float x = Mathf.Lerp(startPosition.x, endPosition.x, currentDistance / distanceToReach);
        refs.highScoreBar.localPosition = Vector3.up * y + Vector3.right * x;
        refs.fadedHighestScoreBar.localPosition = refs.highScoreBar.localPosition;

        SetHighScoreBarText(currentDistance);
    }

    /// <summary>
    /// Same mapping as SetHighScoreBar, for the current-run marker, with no label.
    /// </summary>
    public void SetCurrentScoreBar(float currentDistance)
    {
        float y = refs.currentMaxBar.localPosition.y;
        float x = Mathf.Lerp(startPosition.x, endPosition.x, currentDistance / distanceToReach);
        refs.currentMaxBar.localPosition = Vector3.up * y + Vector3.right * x;
    }

    public void UpdateCash()
    {
        refs.cash.text = Utility.ConvertToCurrencyNotation(PlayerData.Cash);
    }

    public void SetGoalObj(bool state)
    {
        refs.goalContainer.gameObject.SetActive(state);
    }

    public void OnApplicationStart()
    {
        SetBadgeState(false);
        SetGoalObj(false);
        SetState(true);
    }

    /// <summary>
    /// Reverses Open: buttons back to rest, HUD to its menu anchor, cash shown at once and the
    /// gradient at 0.64 alpha. The no-ads button shows only while no-ads has not been bought.
    /// </summary>
    public void OnMainMenuOpen()
    {
        SetNoAdsButton();
        SetGoalObj(true);

        TweenMenuButtons(menuButtonsInitialPosition);
        TweenTopHud(refs.hudMenuPosition.position.y);
        TweenHudCash(1f, 0.005f);
        TweenGradient(0.64f, 0.005f);
    }

    public Transform GetCashTransform()
    {
        return refs.coinImg.transform;
    }

    /// <summary>
    /// Takes a world y, so callers pass anchor.position.y rather than the local value.
    /// </summary>
    public void TweenTopHud(float yPosition)
    {
        refs.goalContainer.DOKill();
        refs.goalContainer.DOMoveY(yPosition, 0.2f).SetEase(Ease.Linear);
    }

    public void TweenHudCash(float alpha, float time)
    {
        refs.cash.DOKill();
        refs.coinImg.DOKill();
        refs.cash.DOFade(alpha, time).SetEase(Ease.Linear);
        refs.coinImg.DOFade(alpha, time).SetEase(Ease.Linear);
    }

    public void TweenGradient(float alpha, float time)
    {
        refs.gradient.DOKill();
        refs.gradient.DOFade(alpha, time).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Takes a local y, matching the cached menu and settings positions.
    /// </summary>
    public void TweenMenuButtons(float yPosition)
    {
        refs.menuButtonsContainer.DOKill();
        refs.menuButtonsContainer.DOLocalMoveY(yPosition, 0.2f).SetEase(Ease.Linear);
    }

    public void SetNoAdsButton()
    {
        refs.noAdsButtonObj.SetActive(!GameData.IsNoAdsPurchased);
    }

    /// <summary>
    /// Shares the menu-button tween with CloseSettings, so opening or closing mid-slide takes over
    /// from the other.
    /// </summary>
    public void OpenSettings()
    {
        TweenMenuButtons(settingsOpenPosition);
        refs.settingsOutline.SetActive(true);
    }

    public void CloseSettings()
    {
        TweenMenuButtons(menuButtonsInitialPosition);
        refs.settingsOutline.SetActive(false);
    }

    /// <summary>
    /// true shows the "off" marker, so state means vibration is off; sound and music follow the
    /// same rule.
    /// </summary>
    public void UpdateVibrationView(bool state)
    {
        refs.vibrationOffObj.SetActive(state);
    }

    /// <summary>
    /// Exactly one of the two quality markers is shown.
    /// </summary>
    public void UpdateQualityView(bool state)
    {
        refs.qualityOffObj.SetActive(state);
        refs.qualityOnObj.SetActive(!state);
    }

    public void UpdateSoundView(bool state)
    {
        refs.soundOffObj.SetActive(state);
    }

    public void UpdateMusicView(bool state)
    {
        refs.musicOffObj.SetActive(state);
    }

    /// <summary>
    /// index 1 places the air sprite at the head position; any other value uses the hand position.
    /// While rising it fades to half alpha over 2s and its x scale swings to 12 and back every 0.1s
    /// with no end, until a false call kills the loop, sets the scale to 13 and fades it out over
    /// 0.1s.
    /// </summary>
    public void AirEffectUp(bool isGoingUp, int index)
    {
        refs.airEffectUp.gameObject.SetActive(isGoingUp);
        refs.headAir.gameObject.SetActive(isGoingUp);
        if (isGoingUp)
        {
            refs.airEffectUp.Play();
            if(index == 1)
            {
                refs.headAir.transform.localPosition = GameConstants.headAirPos;
            }
            else
            {
                refs.headAir.transform.localPosition = GameConstants.handAirPos;
            }
            
            refs.headAir.DOFade(0.5f, 2f).SetEase(Ease.InCubic);
            refs.headAir.transform.DOScaleX(12f, 0.1f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            refs.airEffectUp.Stop();
            // DOKill on the transform stops only the scale loop; the fade tween belongs to the
            // graphic.
            refs.headAir.transform.DOKill();
            refs.headAir.transform.localScale = Vector3.one * 13f;
            refs.headAir.DOFade(0f, 0.1f);
        }
    }

    public void AirEffectDown(bool isGoingDown)
    {
        refs.airEffectDown.gameObject.SetActive(isGoingDown);
        refs.footAir.gameObject.SetActive(isGoingDown);
        if (isGoingDown)
        {
            refs.airEffectDown.Play();
            refs.footAir.DOFade(0.5f, 2f).SetEase(Ease.InCubic);
            refs.footAir.transform.DOScaleX(12f, 0.1f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            refs.airEffectDown.Stop();
            refs.footAir.transform.DOKill();
            // The foot sprite's rest scale has y = -13, so it stays flipped vertically.
            refs.footAir.transform.localScale = new Vector3(13f, -13f, 1f);
            refs.footAir.DOFade(0f, 0.1f);
        }
    }

    public void PlayTapTimeImgAnimation(Sprite sprite)
    {
        refs.tapTimeImage.sprite = sprite;
        refs.tapTimeImage.SetNativeSize();
        AnimationHandler.PlayWarningAnimationImage(refs.tapTimeImage, 0.25f, 0.75f);
    }

    public void SetLeftArrowState(bool state)
    {
        refs.leftButton.SetActive(state);
    }

    public void SetRightArrowState(bool state)
    {
        refs.rightButton.SetActive(state);
    }

    /// <summary>
    /// Shows the character selection and narrows the field of view toward 50; CameraZoomOut hides
    /// it and widens toward 60. Each coroutine stops when the selection state no longer matches it.
    /// </summary>
    public void CameraZoomIn()
    {
        refs.characterSelection.SetActive(true);
        Singleton<GamePlayController>.Instance.StartCoroutine(CameraZoomInOutCoroutine(50f, true));
    }

    public void CameraZoomOut()
    {
        refs.characterSelection.SetActive(false);
        Singleton<GamePlayController>.Instance.StartCoroutine(CameraZoomInOutCoroutine(60f, false));
    }

    /// <summary>
    /// Join runs the rotation beside the move, so both finish together after zoomInTime.
    /// </summary>
    public void CameraZoom(Vector3 endPos, Vector3 endRot, float zoomInTime, float zoomOutTime, float zoomOutDelay)
    {
        Sequence s = DOTween.Sequence();
        s.Append(refs.cam.transform.DOMove(endPos, zoomInTime).SetEase(Ease.Linear));
        s.Join(refs.cam.transform.DORotate(endRot, zoomInTime, RotateMode.Fast).SetEase(Ease.Linear));
        s.Play();
    }

    /// <summary>
    /// Returns the camera to the pose saved at construction, over zoomInTime.
    /// </summary>
    public void CameraZoomOut(Vector3 endPos, Vector3 endRot, float zoomInTime, float zoomOutTime, float zoomOutDelay)
    {
        Sequence s = DOTween.Sequence();
        s.Append(refs.cam.transform.DOMove(cameraResetPos, zoomInTime).SetEase(Ease.Linear));
        s.Join(refs.cam.transform.DORotate(cameraResetRot, zoomInTime, RotateMode.Fast).SetEase(Ease.Linear));
        s.Play();

    }

    /// <summary>
    /// The caller must start this as a coroutine. It sets onFire and plays the zoom-in state at
    /// zoomInSpeed, waits delay seconds, then clears onFire and plays the zoom-out state at
    /// zoomOutSpeed.
    /// </summary>
    public IEnumerator CameraOnFireEffect(float zoomInSpeed, float zoomOutSpeed, float delay)
    {
        refs.camAnimator.SetBool("onFire", true);
        refs.camAnimator.speed = zoomInSpeed;
        refs.camAnimator.Play("CameraOnFireZoomIn");
        yield return new WaitForSeconds(delay);
        refs.camAnimator.SetBool("onFire", false);
        refs.camAnimator.speed = zoomOutSpeed;
        refs.camAnimator.Play("CameraOnFireZoomOut");
    }

    public void CameraZoomIn(float speed)
    {
        refs.camAnimator.speed = speed;
        refs.camAnimator.Play("CameraOnFireZoomIn");
    }

    /// <summary>
    /// Unlike CameraZoomIn, this only sets the speed and clears onFire; it does not call Play.
    /// </summary>
    public void CameraZoomOut(float speed)
    {
        refs.camAnimator.speed = speed;
        refs.camAnimator.SetBool("onFire", false);
    }

    IEnumerator CameraZoomInOutCoroutine(float endValue, bool isZoomIn)
    {
        float value = isZoomIn ? -2 : 2;
        // The field of view moves 2 degrees per frame and the loop ends only when it lands exactly
        // on endValue, so the start must differ from it by a multiple of 2; 60 to 50 takes five
        // frames. It also ends once the selection is closed or opened again, so the zoom that
        // starts then takes over.
        while (refs.cam.fieldOfView != endValue && refs.characterSelection.activeSelf == isZoomIn)
        {
            refs.cam.fieldOfView += value;
            yield return null;
        }
    }

    /// <summary>
    /// Available shows the unlocked panel with either the selected or the select marker. Locked and
    /// ComingSoon both show the locked panel, with the timer for locked and the coming-soon label
    /// otherwise. Any other state leaves every panel as it was.
    /// </summary>
    public void SetCharacterStates(CharacterSelectionState state, bool isSelected)
    {
        if (state == CharacterSelectionState.Available)
        {
            refs.unLockedState.SetActive(true);
            refs.lockedState.SetActive(false);

            refs.selectedState.SetActive(isSelected);
            refs.selectState.SetActive(!isSelected);
        }
        else if (state == CharacterSelectionState.locked || state == CharacterSelectionState.ComingSoon)
        {
            bool isLocked = (state == CharacterSelectionState.locked);
            refs.unLockedState.SetActive(false);
            refs.lockedState.SetActive(true);
            refs.timerState.SetActive(isLocked);
            refs.comingSoonState.SetActive(!isLocked);
        }
    }

    public void UpdateTime(string time)
    {
        refs.availableTimer.text = time;
    }

    public void SetNewCharacterUnlockedState(bool state)
    {
        refs.notificationObj.SetActive(state);
    }

    #region waveImpact
    /// <summary>
    /// Grows go to the uniform scale value over time, then snaps it to zero so it stays hidden
    /// until the next call.
    /// </summary>
    public void WaveParticles(Transform go, float value, float time)
    {
        go.DOScale(value, time).OnComplete(() =>
        {
            go.transform.localScale = Vector3.zero;
        });
    }

    /// <summary>
    /// The sprite starts at the given color's alpha and grows while fading to 0 over the same time.
    /// It then drops back to zero scale and the transparent defaultColor.
    /// </summary>
    public void WaveImpactEffect(SpriteRenderer sprite, float scale, float time, Color32 color)
    {
        sprite.color = color;
        waveImpactSequence = DOTween.Sequence();
        waveImpactSequence.Append(sprite.transform.DOScale(scale, time));
        waveImpactSequence.Join(sprite.DOFade(0f, time));
        waveImpactSequence.OnComplete(() =>
        {
            sprite.transform.localScale = Vector3.zero;
            sprite.color = defaultColor;
        });
    }
    #endregion
}
