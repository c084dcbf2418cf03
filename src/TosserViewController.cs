/*
 * Tweens two transforms with DOTween as out-and-back pulses: each public call scales to a given
 * value, and on completion a private call scales back to a stored start value. Durations and eases
 * come from setters, so SetStartValue, SetUpValues and SetDownValues must run before a pulse, or
 * the tweens take zero time.
 */
using DG.Tweening;
using UnityEngine;

public class TosserViewController
{
    private TosserRefs tosserRefs;

    private float environmentStartValue;    
    private float environmentUpTime;
    private float environmentDownTime;

    private float buddyStartValue;
    private float buddyUpTime;
    private float buddyDownTime;

    private float forwardTime;
    private float backwardTime;

    private Ease environmentUpEase;
    private Ease environmentDownEase;

    private Ease buddyUpEase;
    private Ease buddyDownEase;

    private Ease forwardEase;
    private Ease backwardEase;

    public TosserViewController()
    {
        // Reads the refs once at construction, so GameRefs must already be set up when this object
        // is created.
        tosserRefs = Singleton<GameRefs>.Instance.tosserRefs;
    }

    public void SetStartValue(float environmentValue, float buddyValue)
    {
        environmentStartValue = environmentValue;
        buddyStartValue = buddyValue;
    }

    public void SetUpValues(float environmentTime, Ease environmentEase, float buddyTime, Ease buddyEase)
    {
        environmentUpTime = environmentTime;
        environmentUpEase = environmentEase;

        buddyUpTime = buddyTime;
        buddyUpEase = buddyEase;
    }

    public void SetDownValues(float environmentTime, Ease environmentEase, float buddyTime, Ease buddyEase)
    {
        environmentDownTime = environmentTime;
        environmentDownEase = environmentEase;

        buddyDownTime = buddyTime;
        buddyDownEase = buddyEase;
    }

    public void SetForwardValues(float time, Ease ease)
    {
        forwardTime = time;
        forwardEase = ease;
    }

    public void SetBackwardValues(float time, Ease ease)
    {
        backwardTime = time;
        backwardEase = ease;
    }

    public void EnvironmentScaleUp(float value)
    {
        // The lambda reads environmentStartValue when the first tween ends, so a SetStartValue
        // call during the tween changes where it returns.
        tosserRefs.tosserTransform.DOScale(value, environmentUpTime).SetEase(environmentUpEase).OnComplete(() => EnvironmentScaleDown(environmentStartValue));
    }

    private void EnvironmentScaleDown(float value)
    {
        tosserRefs.tosserTransform.DOScale(value, environmentDownTime).SetEase(environmentDownEase);
    }

    public void BuddyScaleDown(float value)
    {
        // Uses the buddy up time and ease for this first leg, then the down values to return to
        // buddyStartValue.
        tosserRefs.scalingContainer.DOScale(value, buddyUpTime).SetEase(buddyUpEase).OnComplete(() => BuddyScaleUp(buddyStartValue));
    }

    private void BuddyScaleUp(float value)
    {
        tosserRefs.scalingContainer.DOScale(value, buddyDownTime).SetEase(buddyDownEase);
    }
}
