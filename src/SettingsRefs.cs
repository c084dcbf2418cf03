/*
 * Inspector-set references for the settings dialog: the restore purchases object, the sound,
 * music, notifications and vibration toggles with their on and off labels, the other labels, the
 * dialog container and the close button.
 */
using UnityEngine;
using UnityEngine.UI;

public class SettingsRefs : MonoBehaviour 
{
    public GameObject restorePurchasesObj;

    public Transform soundToggleObj;
    public Transform musicToggleObj;
    public Transform notificationsToggleObj;
    public Transform vibrationToggleObj;

    public Text headerText;
    public Text restoreText;
	public Text rateUsText;
    public Text soundText;
    public Text musicText;
    public Text notificationsText;
    public Text vibrationText;
    public Text supportText;
    public Text soundOnText;
    public Text soundOffText;
    public Text musicOnText;
    public Text musicOffText;
    public Text notificationsOnText;
    public Text notificationsOffText;
    public Text vibrationOnText;
    public Text vibrationOffText;
    public Transform dialogContainer;

    public Button closeButton;
}
