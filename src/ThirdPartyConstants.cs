/// <summary>
/// Product ids and store addresses of the outside services.
/// </summary>
public class ThirdPartyConstants
{
	#region IN APP PURCHASES
	/// <summary>
	/// [0] removes ads, [1] unlocks the second character; callers index by position.
	/// </summary>
	public static string[] NonConsumableIApps = new string[]
	{
		GameConstants.BundleIdentifier + ".noads",
		GameConstants.BundleIdentifier + ".girl"
	};
	#endregion

	#region STORE
	public const string StorePageUrl = "https://play.google.com/store/apps/details?id=";
	#endregion
}
