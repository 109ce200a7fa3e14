using System;
using UnityEngine;

/// <summary>
/// The HUD dialog that the tutorial's TA_ACTIVATE_FULL_GAME step opens: it offers the full game
/// (billing item BIT_ACTIVATE_FULL_GAME, or its activation code where the carrier takes codes).
/// The tutorial step ends by itself once the full game is owned.
/// </summary>
[Serializable]
public class GuiActivateFullGame : MonoBehaviour
{
	// Shown and hidden as the dialog; this object when not set.
	public GameObject dialog_root = null;
	public UILabel price_label = null;
	public UILabel description_label = null;
	public UIButton activate_button = null;

	public virtual void ShowDialog()
	{
		SetVisible(true);
		UpdateGui();
		GUIMy.ShowCursor();
	}

	public virtual void HideDialog()
	{
		SetVisible(false);
	}

	public virtual void UpdateGui()
	{
		BillingItem billing_item = BillingSystem.GetItem(BillingItemType.BIT_ACTIVATE_FULL_GAME);
		if (price_label)
		{
			if (!billing_item)
				price_label.text = " ";
			else
				price_label.text = (billing_item.currency_type == CurrencyType.CT_RMB) ? billing_item.GetLocalizedPriceString() : billing_item.price.ToString();
		}
		if (description_label)
			description_label.text = billing_item ? Localization.Get(billing_item.GetDescription()) : " ";
		// No second request while one is open.
		if (activate_button)
			activate_button.isEnabled = BillingSystem.s_billing_item == null;
	}

	public virtual void OnActivateFullGame()
	{
		if (globals.HasFullGame())
		{
			HideDialog();
			return;
		}
		BillingItem billing_item = BillingSystem.GetItem(BillingItemType.BIT_ACTIVATE_FULL_GAME);
		if (!billing_item)
			return;
		if (billing_item.currency_type != CurrencyType.CT_RMB && !billing_item.CanBuy())
		{
			GuiShopGeneric.ShowNotEnoughCurrency(billing_item.currency_type);
			return;
		}
		if (BillingCarrierBase.GetInstance().IsRedeemCodeEnabled())
			BillingSystem.ActivationCodeItem(BillingItemType.BIT_ACTIVATE_FULL_GAME, OnActivationFinished);
		else
			BillingSystem.BuyItem(BillingItemType.BIT_ACTIVATE_FULL_GAME, OnActivationFinished);
		UpdateGui();
	}

	public virtual void OnActivationFinished(bool _success)
	{
		// Only the granted reward counts, not the answer alone.
		if (globals.HasFullGame())
			HideDialog();
		else
			UpdateGui();
	}

	private void SetVisible(bool _visible)
	{
		GameObject root = dialog_root ? dialog_root : gameObject;
		root.SetActive(_visible);
	}
}
