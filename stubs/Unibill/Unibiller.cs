// Stand-in for Unibiller (Unibill billing plug-in; the store is not rebuilt): ready at once, every purchase fails unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Unibill
{
	public static class Unibiller
	{
		public static event Action<UnibillState> onBillerReady;
		public static event Action<PurchaseEvent> onPurchaseCompleteEvent;
		public static event Action<PurchaseFailedEvent> onPurchaseFailed;
#pragma warning disable 67, 414 // never raised: without a store no purchase is deferred
		public static event Action<PurchasableItem> onPurchaseDeferred;
#pragma warning restore 67, 414
		public static event Action<bool> onTransactionsRestored;

		static readonly Dictionary<string, PurchasableItem> s_items = new Dictionary<string, PurchasableItem>();
		static bool s_initialised;
		static bool s_succeed_next_purchase;

		// There is no store to connect to, so the biller is ready at once. Items passed here are added
		// to those it knows.
		public static void Initialise(List<PurchasableItem> runtimeItems = null)
		{
			if (runtimeItems != null)
			{
				foreach (PurchasableItem item in runtimeItems)
				{
					s_items[item.Id] = item;
				}
			}
			s_initialised = true;
			if (onBillerReady != null)
			{
				onBillerReady(UnibillState.SUCCESS);
			}
		}

		// The item with that Id. Without a store nothing has told the price, so an item that was not
		// passed to Initialise has an empty localized price.
		public static PurchasableItem GetPurchasableItemById(string id)
		{
			if (id == null)
			{
				return null;
			}
			PurchasableItem item;
			if (!s_items.TryGetValue(id, out item))
			{
				item = new PurchasableItem(id, string.Empty);
				s_items[id] = item;
			}
			return item;
		}

		// Nobody pays here: the purchase fails, unless a test asked for the next one to succeed.
		public static void initiatePurchase(string purchasableId, string developerPayload = "")
		{
			PurchasableItem item = GetPurchasableItemById(purchasableId);
			if (s_initialised && item != null && s_succeed_next_purchase)
			{
				s_succeed_next_purchase = false;
				Debug.Log("Unibill stand-in: purchase of " + item.Id + " completed (requested by a test)");
				if (onPurchaseCompleteEvent != null)
				{
					onPurchaseCompleteEvent(new PurchaseEvent(item));
				}
				return;
			}
			string message = s_initialised ? "no store: nothing was paid" : "the biller is not initialised";
			Debug.Log("Unibill stand-in: purchase of " + purchasableId + " failed (" + message + ")");
			if (onPurchaseFailed != null)
			{
				onPurchaseFailed(new PurchaseFailedEvent(item));
			}
		}

		// Nothing was bought before, so nothing is restored; the restore itself succeeds.
		public static void restoreTransactions()
		{
			if (onTransactionsRestored != null)
			{
				onTransactionsRestored(true);
			}
		}

		// For Engine.Reset: no subscriber, no item, not initialised, no success asked for.
		internal static void Reset()
		{
			onBillerReady = null;
			onPurchaseCompleteEvent = null;
			onPurchaseFailed = null;
			onPurchaseDeferred = null;
			onTransactionsRestored = null;
			s_items.Clear();
			s_initialised = false;
			s_succeed_next_purchase = false;
		}

		// Stand-in only (tests): the next initiatePurchase completes instead of failing.
		public static void SucceedNextPurchase()
		{
			s_succeed_next_purchase = true;
		}
	}
}
