/*
 * Inspector-assigned text fields on the pause panel, filled by GamePauseViewController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePauseRefs : MonoBehaviour {
	public Text header;
	public Text resumeText;
	public Text homeText;
}
