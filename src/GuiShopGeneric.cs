using UnityEngine;

/// <summary>
/// A shop page that sells billing items (coins, gems, energy, event points, daily rewards...): the
/// items are the page's GuiShopItem children, each bound to one BillingItemType and bought through
/// BillingSystem. The page gets OnMenuPageActivated and OnNextButtonClick from the main menu.
/// A page that names one item to sell (m_selected_item, see PrepareItems) sells only that one, once
/// per opening; otherwise a tap on any item buys it.
/// </summary>
[System.Serializable]
public class GuiShopGeneric : MonoBehaviour
{
	protected GuiShopItem[] m_items = null;
	protected GuiShopItem m_selected_item = null;
	protected bool m_buy_enabled = false;

	public virtual void Awake()
	{
		FindItems();
	}

	protected virtual void FindItems()
	{
		if (m_items == null)
			m_items = gameObject.GetComponentsInChildren<GuiShopItem>(true);
	}

	public virtual void OnMenuPageActivated()
	{
		FindItems();
		m_buy_enabled = true;
		PrepareItems();
		UpdateGui();
	}

	/// <summary>
	/// A plain shop names no item: every item can be bought.
	/// </summary>
	public virtual void PrepareItems()
	{
		m_selected_item = null;
	}

	public virtual void UpdateGui()
	{
		FindItems();
		for (int i = 0; i < m_items.Length; i++)
			if (m_items[i])
				m_items[i].UpdateGui();
	}

	public virtual void OnNextButtonClick()
	{
		if (m_buy_enabled && m_selected_item)
			BuySelectedItem();
	}

	/// <summary>
	/// A tap on an item. Where the page names its item, only that one sells.
	/// </summary>
	public virtual void OnItemClick(GuiShopItem _item)
	{
		if (!m_buy_enabled || !_item)
			return;
		if (m_selected_item)
		{
			if (_item == m_selected_item)
				BuySelectedItem();
			return;
		}
		_item.BuyItem();
	}

	private void BuySelectedItem()
	{
		m_buy_enabled = false;
		m_selected_item.BuyItem();
	}

	/// <summary>
	/// The main menu's not-enough page for the currency; in a level, the HUD's coin and gem shop.
	/// </summary>
	public static void ShowNotEnoughCurrency(CurrencyType _currency_type)
	{
		eGuiMenuPageType page_type = (_currency_type == CurrencyType.CT_GEMS) ? eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_GEMS : eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_COINS;
		if (GuiMainMenu.FindMenuPage(page_type))
			GuiMainMenu.ActivateMenuPage(page_type);
		else if (GuiHud.s_instance)
			GuiHud.ShowShopIAP();
	}
}
