/// <summary>
/// One badge: its id (from 1, picks the sprite) and the distance that earns it.
/// </summary>
public class BadgeModel {
	public int badgeId;
	public double distance;
}
