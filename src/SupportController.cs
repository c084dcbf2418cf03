using UnityEngine;

public class SupportController
{
	/// <summary>
	/// Opens the game's page in the store, where the player can rate it.
	/// </summary>
	public void RateApplication()
	{
		Application.OpenURL(ThirdPartyConstants.StorePageUrl + GameConstants.BundleIdentifier);
	}
}
