/*
 * Billing carrier built on Unibill. InitializeApp registers the handlers and starts Unibill, and
 * the ready callback stores the state it reports. Until a state other than CRITICAL_ERROR arrives,
 * DoBilling fails at once. Outcomes reach BillingSystem.OnBillingResult as "6378" for a completed
 * purchase and "0" for a failure or deferral. GetBillingResult maps those strings back and forces
 * success while globals.s_debug is set.
 */
using System;
using Unibill;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class BillingCarrierUnibill : BillingCarrierBase
{
	/// <summary>
	/// Starts as CRITICAL_ERROR so purchases are refused until Unibill reports ready.
	/// </summary>
	private UnibillState init_result = UnibillState.CRITICAL_ERROR;
	
	public override void InitializeApp()
	{
		// Each call adds another set of handlers; BillingSystem.Awake calls this once, for the
		// singleton.
		Unibiller.onBillerReady += onBillerReady;
		Unibiller.onPurchaseCompleteEvent += onPurchaseCompleteEvent;
		Unibiller.onPurchaseFailed += onPurchaseFailed;
		Unibiller.onPurchaseDeferred += onPurchaseDeferred;
		Unibiller.onTransactionsRestored += onTransactionsRestored;
		Unibiller.Initialise(null);
	}
	
	private void onBillerReady(UnibillState _result)
	{
		init_result = _result;
	}
	
	public static void onPurchaseCompleteEvent(PurchaseEvent _purchase_event)
	{
		if (!RuntimeServices.EqualityOperator(_purchase_event, null) && !RuntimeServices.EqualityOperator(_purchase_event.PurchasedItem, null))
		{
			// A completion with no pending item, such as one not started by DoBilling, is matched
			// to an item by its Unibill id so the reward can still be granted. If no item matches,
			// nothing is granted.
			if (BillingSystem.s_billing_item == null)
			{
				BillingSystem.s_billing_item = BillingSystem.s_instance.FindItemByUnibillId(_purchase_event.PurchasedItem.Id);
			}
			Debug.Log("onPurchaseComplete: " + _purchase_event.PurchasedItem.Id);
			BillingSystem.s_instance.OnBillingResult("6378");
		}
	}
	
	public static void onPurchaseFailed(PurchaseFailedEvent _purchase_failed_event)
	{
		Debug.Log("onPurchaseFailed: " + ((RuntimeServices.EqualityOperator(_purchase_failed_event, null) || RuntimeServices.EqualityOperator(_purchase_failed_event.PurchasedItem, null)) ? "x" : _purchase_failed_event.PurchasedItem.Id));
		// A failed purchase is reported as a failure, which clears the pending item and hides the
		// dialog.
		BillingSystem.s_instance.OnBillingResult("0");
	}
	
	public static void onPurchaseDeferred(PurchasableItem _purchasable_item)
	{
		Debug.Log("onPurchaseDeferred: " + (RuntimeServices.EqualityOperator(_purchasable_item, null) ? "x" : _purchasable_item.Id));
		BillingSystem.s_instance.OnBillingResult("0");
	}
	
	public static void onTransactionsRestored(bool _restored)
	{
		Debug.Log("onTransactionsRestored: " + _restored.ToString());
		GuiBillingDialog.HideDialog();
	}
	
	public override void RestoreTransactions()
	{
		Unibiller.restoreTransactions();
	}
	
	public override string GetLocalizedPriceString(BillingItem _billing_item)
	{
		string result = " ";
		// Unity's bool conversion is false for null or destroyed items, which get the placeholder.
		if (_billing_item)
		{
			var purchasable_item = Unibiller.GetPurchasableItemById(_billing_item.unibill_id);
			if (purchasable_item != null)
			{
				result = purchasable_item.localizedPriceString;
			}
		}
		return result;
	}
	
	public override void DoBilling(BillingItem _billing_item)
	{
		if (init_result == UnibillState.CRITICAL_ERROR)
		{
			BillingSystem.s_instance.OnBillingResult("0");
		}
		else
		{
			Unibiller.initiatePurchase(_billing_item.unibill_id, string.Empty);
		}
	}
	
	public override BillingResultType GetBillingResult(string _result)
	{
		BillingResultType result = BillingResultType.BRT_FAILED;
		if (_result == "6378")
		{
			Debug.Log("Billing Succes");
			result = BillingResultType.BRT_SUCCESS;
		}
		else
		{
			Debug.Log("Billing Failed");
		}
		return (!globals.s_debug) ? result : BillingResultType.BRT_SUCCESS;
	}
}
