/*
 * Plays the coin burst that credits a reward. Icons are taken from an image pool and scattered
 * around the container, then each one flies to a target and adds its share of cash when it lands.
 * AnimateReward splits the total across up to maxObjects icons, starts one coroutine per icon, and
 * adds the rounding remainder at once. Open must run first, since only its first call builds the
 * pool from the menu's template and container. Landed icons go back to the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class vHUDRewardAnimation
{
    private GameObject container;
    private Image rewardItem;
    ImageObjectsPool imageObjectsPool;

    public void Open(MainMenuRefs refs)
    {
        // Built only once, so later calls keep the first template and container.
        if (imageObjectsPool == null)
        {
            rewardItem = refs.rewardAnimationItem;
            container = refs.rewardAnimationContainer;
            // Pre-creates 30 icons. Bursts that need more, or that overlap, make the pool clone
            // extra icons on demand.
            imageObjectsPool = new ImageObjectsPool(30, rewardItem, container.transform);
        }
    }

    public void AnimateReward(double rewardQuantity, CurrencyType rewardType, Transform target, float maxObjects = 24)
    {
        Singleton<SoundController>.Instance.PlaySfx(Sfx.RewardCollection, 0.4f);

        // Gives at least 1 and at most maxObjects icons. With the default of 24, 500 coins gives
        // 24, 3 coins gives 3, and 0.5 is raised to 1.
        var loopCount = Mathf.Clamp((float)rewardQuantity, 1, maxObjects);

        var rewardObjects = new Dictionary<Vector3, GameObject>();

        // For example, 500 / 24 is about 20.83, which rounds to 21 coins per icon.
        var smallestQuantityPerObject = System.Math.Round(rewardQuantity / loopCount);

        var timeWait = DisperseObjects(rewardObjects, loopCount, rewardType);

        foreach (var rewardObject in rewardObjects)
        {
            // This class is not a MonoBehaviour, so the coroutines run on the GameController
            // singleton.
            Singleton<GameController>.Instance.StartCoroutine(PlayPushRewardEffect(rewardObject, timeWait,
                smallestQuantityPerObject, rewardType, target));
        }

        // Counts the icons actually flown: a fractional loopCount still flies a whole number.
        var totalObjectQuantity = smallestQuantityPerObject * rewardObjects.Count;
        // With 24 icons worth 21 each the icons pay 504, so the remainder is -4. It is added at
        // once, and the total credited still comes to 500.
        var remainingRewardQuantity = rewardQuantity - totalObjectQuantity;

        AddReward(remainingRewardQuantity, rewardType);
    }

    private float DisperseObjects(Dictionary<Vector3, GameObject> rewardObjects, float loopCount, CurrencyType rewardType)
    {
        var time = 0.3f;
        GameObject obj = null;
        for (var i = 0; i < loopCount; i++)
        {
            obj = GetImageObject(GetCurrencySprite(rewardType));
            var randPos = Random.insideUnitCircle * 200;
            obj.transform.DOLocalMove(randPos, time);
            // Keyed by the scatter offset, which PlayPushRewardEffect reads back to drift each
            // icon outward from its own spot.
            rewardObjects.Add(randPos, obj);
        }

        return time;
    }

    private IEnumerator PlayPushRewardEffect(KeyValuePair<Vector3, GameObject> rewardObject, float timeWait, double rewardQuantity, CurrencyType rewardType, Transform target)
    {
        // Waits half the 0.3 scatter time returned by DisperseObjects, so each drift starts while
        // its scatter is still running.
        yield return new WaitForSeconds(timeWait * 0.5f);

        var rewardObjectTransform = rewardObject.Value.transform;
        // Would drift to 1.2 times the scatter offset over 5, but is cut off after 0.1 to 1.1
        // seconds, so the icons leave at staggered times.
        rewardObjectTransform.DOLocalMove(rewardObject.Key * 1.2f, 5);
        yield return new WaitForSeconds(0.1f + UnityEngine.Random.Range(0f, 1f));
        // Stops the drift and any scatter tween left on this transform before the flight sequence
        // takes over.
        rewardObjectTransform.DOKill();

        Sequence seq = DOTween.Sequence();

        // Moves in world space to the target's position, then shrinks the icon to zero.
        seq.Append(rewardObjectTransform.DOMove(target.position, 0.5f));
        seq.Append(rewardObjectTransform.DOScale(0f, 0.2f));
        seq.AppendCallback(() =>
        {
            AddReward(rewardQuantity, rewardType);
            AnimationHandler.PlayPunchAnimation(target, 0.2f, 0.075f, PopOutComplete);
            // Returned at scale 0; GetImageObject resets scale, position and tweens when the icon
            // is reused.
            imageObjectsPool.AddToPool(rewardObjectTransform.GetComponent<Image>());
        });
    }

    private GameObject GetImageObject(Sprite imageSprite)
    {
        // Pops a pooled icon, or clones a new one when the pool is empty. The base pop leaves the
        // icon inactive, so SetActive follows below.
        var obj = imageObjectsPool.GetCachedObject().gameObject;
        obj.GetComponent<Image>().sprite = imageSprite;
        obj.transform.SetParent(container.transform, false);
        obj.transform.SetAsLastSibling();
        // Completes and kills any leftover tweens before the resets, so an old tween cannot
        // overwrite the new position or scale.
        obj.transform.DOKill(true);
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(true);
        return obj;
    }

    private Sprite GetCurrencySprite(CurrencyType rewardType)
    {
        switch (rewardType)
        {
            case CurrencyType.Coin:
                return UIIconsData.Instance.coin;
        }

        // Any currency type gets the coin sprite.
        return UIIconsData.Instance.coin;
    }

    private void AddReward(double quantity, CurrencyType rewardType)
    {
        // Only Coin is credited; other types add nothing.
        switch (rewardType)
        {
			case CurrencyType.Coin:
				PlayerData.AddCash (quantity);
				EventManager.DoFireUpdateCashEvent ();
				Singleton<SoundController>.Instance.PlaySfx (Sfx.Coin, 0.3f);
                break;

        }
    }

    private void OnAnimationCompletion()
    {
        DisableContainer();
    }

    private void DisableContainer()
    {
        container.gameObject.SetActive(false);
    }

    /// <summary>
    /// Converts a world point to screen pixels measured from the screen centre. For a point at
    /// viewport x 0.75 on a screen 1080 pixels wide, x = 810 - 540 = 270.
    /// </summary>
    private Vector3 ConvertWorldSpaceToUI(Vector3 giftPosition)
    {
        var viewportPoint = Camera.main.WorldToViewportPoint(giftPosition);
        return new Vector2((viewportPoint.x * Screen.width) - (Screen.width * 0.5f),
            ((viewportPoint.y * Screen.height) - (Screen.height * 0.5f)));
    }

    private void PopOutComplete()
    {
    }
}
