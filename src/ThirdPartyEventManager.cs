/*
 * Public static delegates carry the answers of sign-in, cloud load, purchases and reward videos to
 * their subscribers. Each DoFire method is the callback handed to a service and passes its
 * arguments on unchanged. Because the fields are public, any code can add, replace or invoke them
 * directly.
 */
using System;
using UnityEngine.Purchasing;

/// <summary>
/// Answers from the outside services (games services, billing, ads). Handlers stay registered
/// until UnAssignAllEvents.
/// </summary>
public static class ThirdPartyEventManager
{
	#region EVENTS
	public static Action OnSignInComplete;
	public static Action<string> OnLoadCloudData;
	public static Action<string> OnPurchaseSuccessfull;
	public static Action<string, PurchaseFailureReason> OnPurchaseFail;
	public static Action<bool> OnRewardBaseVideoClosed;
	#endregion

	#region FIRE EVENTS
	public static void DoFireSignInCompleteEvent()
	{
		// Invoking a null delegate would throw, so with no subscriber firing does nothing; every
		// DoFire method has this check.
		if (OnSignInComplete != null)
			OnSignInComplete();
	}

	public static void DoFireLoadCloudDataEvent(string data)
	{
		if (OnLoadCloudData != null)
			OnLoadCloudData(data);
	}

	public static void DoFirePurchaseSuccessfullEvent(string id)
	{
		if (OnPurchaseSuccessfull != null)
			OnPurchaseSuccessfull(id);
	}

	public static void DoFirePurchaseFailEvent(string id, PurchaseFailureReason reason)
	{
		if (OnPurchaseFail != null)
			OnPurchaseFail(id, reason);
	}

	public static void DoFireRewardBaseVideoClosedEvent(bool completed)
	{
		if (OnRewardBaseVideoClosed != null)
			OnRewardBaseVideoClosed(completed);
	}
	#endregion

	/// <summary>
	/// Setting the fields to null drops every handler at once, including those added with +=, and
	/// firing then does nothing until new handlers are added.
	/// </summary>
	public static void UnAssignAllEvents()
	{
		OnSignInComplete = null;
		OnLoadCloudData = null;
		OnPurchaseSuccessfull = null;
		OnPurchaseFail = null;
		OnRewardBaseVideoClosed = null;
	}
}
