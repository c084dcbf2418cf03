using UnityEngine;

/// <summary>
/// Inspector-assigned view objects, one per Views member; each carries its view's *Refs component.
/// </summary>
public class ViewRefs : MonoBehaviour
{
	public GameObject mainMenu;
	public GameObject settings;
	public GameObject pause;
	public GameObject reward;
	public GameObject rateUs;
	public GameObject confirmationDialog;
}
