/// <summary>
/// One offline-earning level: its purchase cost and per-minute earning.
/// </summary>
public class OfflineEarningUpgradeModel
{
	public double upgradeCost;
	public int offlineEarning;
}
