using UnityEngine;

/// <summary>
/// One item of a GuiShopGeneric page: the billing item of billing_item_type with its price, amount
/// and description. Buying goes through BillingSystem, which takes the price or asks the billing
/// carrier and grants the rewards; an item the player cannot pay for opens the not-enough page.
/// </summary>
[System.Serializable]
public class GuiShopItem : ShopItem
{
	public BillingItemType billing_item_type = BillingItemType.BIT_NONE;
	public UILabel price_label = null;
	public UILabel amount_label = null;
	public UILabel description_label = null;
	public UITexture currency_ui_texture = null;
	// Shown instead of the price once a one-time item is owned.
	public GameObject owned_root = null;
	public AudioSource buy_sound = null;

	public virtual BillingItem GetBillingItem()
	{
		return BillingSystem.GetItem(billing_item_type);
	}

	public virtual bool IsOwned()
	{
		BillingItem billing_item = GetBillingItem();
		return billing_item && billing_item.one_time && BillingSystem.HasAllPersistentRewards(billing_item_type);
	}

	public virtual void UpdateGui()
	{
		BillingItem billing_item = GetBillingItem();
		bool owned = IsOwned();
		string price_text = " ";
		if (billing_item && !owned)
			price_text = (billing_item.currency_type == CurrencyType.CT_RMB) ? billing_item.GetLocalizedPriceString() : billing_item.price.ToString();
		if (price_label)
			price_label.text = price_text;
		if (currency_ui_texture)
			currency_ui_texture.mainTexture = (billing_item && !owned) ? PlayerInventory.GetCurrencyTexture(billing_item.currency_type) : null;
		if (amount_label)
			amount_label.text = billing_item ? billing_item.GetFirstRewardAmount().ToString() : " ";
		if (description_label)
			description_label.text = billing_item ? Localization.Get(billing_item.GetDescription()) : " ";
		if (owned_root)
			owned_root.SetActive(owned);
	}

	public virtual void BuyItem()
	{
		BillingItem billing_item = GetBillingItem();
		if (!billing_item || IsOwned())
			return;
		if (billing_item.currency_type != CurrencyType.CT_RMB && !billing_item.CanBuy())
		{
			GuiShopGeneric.ShowNotEnoughCurrency(billing_item.currency_type);
			return;
		}
		BillingSystem.BuyItem(billing_item_type, OnBuyFinished);
	}

	public virtual void OnBuyFinished(bool _success)
	{
		if (_success && buy_sound)
			buy_sound.Play();
		GuiMainMenu.UpdateGuiPlayerInfoStatic();
		GuiShopGeneric shop = PlatformUtils.GetComponentInParentMy<GuiShopGeneric>(transform);
		if (shop)
			shop.UpdateGui();
		else
			UpdateGui();
	}

	public virtual void OnClick()
	{
		GuiShopGeneric shop = PlatformUtils.GetComponentInParentMy<GuiShopGeneric>(transform);
		if (shop)
			shop.OnItemClick(this);
	}
}
