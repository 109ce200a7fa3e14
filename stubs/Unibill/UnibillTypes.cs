// Stand-in for Unibill's UnibillState, PurchasableItem, PurchaseEvent, PurchaseFailedEvent (Unibill billing plug-in; not rebuilt).
namespace Unibill
{
	public enum UnibillState
	{
		/// <summary>
		/// Unibill's enum also has SUCCESS_WITH_ERRORS, which this stub lacks.
		/// </summary>
		SUCCESS,
		CRITICAL_ERROR
	}

	public class PurchasableItem
	{
		public string Id { get; private set; }
		public string localizedPriceString { get; private set; }

		public PurchasableItem(string id, string localizedPrice)
		{
			Id = id;
			localizedPriceString = localizedPrice;
		}
	}

	public class PurchaseEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		public PurchaseEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}

	public class PurchaseFailedEvent
	{
		public PurchasableItem PurchasedItem { get; private set; }

		public PurchaseFailedEvent(PurchasableItem item)
		{
			PurchasedItem = item;
		}
	}
}
