/*
 * Scene references for the main menu, assigned in the Inspector: cash and warning texts, the
 * upgrade panel's texts, buttons and colors, tutorial and tap-to-jump hints, reward animation
 * objects and per-upgrade notification badges.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuRefs : MonoBehaviour {
	public GameObject noAdsObj;
	public Transform bottomContainer;
	public Text cash;
	public Text warningText;
	public Image warningBGImage;
	public Text playText;
	public GameObject rewardAnimationContainer;
	public Image rewardAnimationItem;
	public Transform cashTransform;
	public Transform[] upgradesTransform;
	public GameObject[] buttonOutlines;
	public Text titleText;
	public Text levelText;
	public Text maxText;
	public Text upgradeText;
	public Text disabledUpgradeText;
	public Text costText;
	public Text disabledCostText;
	public GameObject upgradeButtonObj;
	public Image footerImage;
	public Transform footerTransform;
	public GameObject disabledButton;
	public Color[] footerColors;
	public Color[] levelTextColors;
	public GameObject TutorialBG;
	public GameObject TutorialHand;
	public GameObject tapToJumpHand;
	public GameObject tapToJumpText;
	public Transform upgradeButtonContainer;
	public Animator upgradeBtnAnimation;
	/// <summary>
	/// One badge object and one animator for each of the three upgrade types.
	/// </summary>
	public GameObject strengthNotification;
	public GameObject firstThrowNotification;
	public GameObject offlineEarningsNotification;
	public Animator strengthNotify;
	public Animator throwNotify;
	public Animator offlineNotify;
	/// <summary>
	/// Input fields for the tap and perfect range tuning values.
	/// </summary>
	public InputField minTapRange;
	public InputField maxTapRange;
	public InputField tapRangeLimit;
	public InputField minPerfectRange;
	public InputField maxPerfectRange;
	public InputField perfectRangeLimit;
}
