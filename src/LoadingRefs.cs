/*
 * Scene references for the loading screen, assigned in the Inspector.
 */
using UnityEngine;
using UnityEngine.UI;
public class LoadingRefs : MonoBehaviour {
	public Text hintText;
	public Image loadingFillBar;
	public Text progressText;
	public Animator cameraAnimation;
}
