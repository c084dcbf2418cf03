// Stand-in for Unity IAP (UnityEngine.Purchasing, the billing service): not the package, a plain
// replacement so the game's purchase buttons run here. No payment is ever taken: every purchase is
// declined unless a test itself sets Store.ApproveForTests.
using System;

namespace UnityEngine.Purchasing
{
	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		ExistingPurchasePending,
		ProductUnavailable,
		SignatureInvalid,
		UserCancelled,
		PaymentDeclined,
		DuplicateTransaction,
		Unknown
	}

	public static class Store
	{
		/// <summary>
		/// Stand-in only, for tests: while false (the default) the store answers every purchase as
		/// unpaid. Nothing in the game or the example sets it.
		/// </summary>
		public static bool ApproveForTests;

		/// <summary>
		/// Answers through exactly one of the two callbacks.
		/// </summary>
		public static void Purchase(string productId, Action<string> onPaid, Action<string, PurchaseFailureReason> onFailed)
		{
			if (ApproveForTests)
			{
				Debug.Log("Store: purchase of " + productId + " approved");
				onPaid(productId);
			}
			else
			{
				Debug.Log("Store: purchase of " + productId + " declined (" + PurchaseFailureReason.PaymentDeclined + ")");
				onFailed(productId, PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
