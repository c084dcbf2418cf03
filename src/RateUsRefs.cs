/*
 * Inspector-set references to the rate dialog's container, its text labels and the no-thanks
 * object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RateUsRefs : MonoBehaviour
{
    public Transform dialogContainer;

    public Text rateUsHeader;
    public Text rateUsDesc;
    public Text rateUsText;
    public Text laterText;
    public GameObject noThanksObj;
}
