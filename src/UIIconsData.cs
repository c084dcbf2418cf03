using UnityEngine;

/// <summary>
/// Sprites the UI picks at run time, set in the inspector. badges is indexed by badge id - 1 and by
/// goal number - 1; perfectHitComboImg by the perfect streak.
/// </summary>
public class UIIconsData : Singleton<UIIconsData> {
	public Sprite coin;
	public Sprite perfectHitImg;
	public Sprite[] perfectHitComboImg;
	public Sprite[] badges;
	public Sprite[] tooEarlyImgs;
	public Sprite[] tooLateImgs;
	public Sprite[] mediumHitImgs;
	public Sprite[] lowHitImgs;
}
