/*
 * Inspector-set references for the reward dialog: its labels, the animated double-reward object,
 * the punched dialog container, both close buttons, the single and double claim containers and the
 * tinted button image.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardRefs : MonoBehaviour
{
    public Text rewardHeaderText;
    public Text rewardValueText;
    public Text descText;
    public Text claimText;
    public Text doubleText;
    public Transform doubleRewardObj;
    public Transform dialogContainer;

    public Button closeButton;
    public Button closeButtonWithAd;

    public GameObject doubleRewardContainer;
    public GameObject signleClaimContainer;

    public Text singleClaimText;

    public Image doubleRewardButtonImage;
}
