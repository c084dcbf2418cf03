using UnityEngine.Purchasing;

/// <summary>
/// Buys through the store; its answer goes out as a ThirdPartyEventManager purchase event.
/// </summary>
public class IAppController
{
	public void PurchaseItem(string id)
	{
		Store.Purchase(id, ThirdPartyEventManager.DoFirePurchaseSuccessfullEvent, ThirdPartyEventManager.DoFirePurchaseFailEvent);
	}
}
