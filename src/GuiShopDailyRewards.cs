using UnityEngine;

[System.Serializable]
public class GuiShopDailyRewards : GuiShopGeneric
{
	/// <summary>
	/// PrepareItems tints today's reward sprite with color_today and earlier days with
	/// color_days_passed, while later days stay white.
	/// </summary>
	public Color color_today;
	public Color color_days_passed;

	public GuiShopDailyRewards ()
	{
		color_today = new Color( 0.0f, 1.0f, 0.0f, 1.0f);
		color_days_passed = new Color( 0.0f, 0.75f, 0.0f, 1.0f);
	}

	public override void PrepareItems()
	{
		// Cleared first so that, if no item matches today's day, OnNextButtonClick buys nothing.
		m_selected_item = null;
		if( (m_items != null) && (m_items.Length != 0 ) )
		{
			for( int i = 0; i < m_items.Length; ++ i )
			{
				// Day index is the item's offset from BIT_DAILY_REWARD_1, so the enum values must
				// stay consecutive; e.g. reward3 gives day 2.
				int current_day = ( (int)m_items[i].billing_item_type - (int)BillingItemType.BIT_DAILY_REWARD_1 );
				if( current_day == PlayerInventory.s_daily_reward_day )
					m_selected_item = m_items[i];

				UISprite sprite = (UISprite)m_items[i].GetComponent(typeof(UISprite));

				// Items without a UISprite can still be selected but get no tint.
				if( sprite )
				{
					if( current_day < PlayerInventory.s_daily_reward_day )
						sprite.color = color_days_passed;
					else if( current_day == PlayerInventory.s_daily_reward_day )
						sprite.color = color_today;
					else
						sprite.color = Color.white;
				}
			}
		}
	}

	public override void OnNextButtonClick()
	{
		// Buying needs both the buy flag and a matched item; the menu page switches either way.
		if( (m_buy_enabled) && m_selected_item )
			m_selected_item.BuyItem();
		GuiMainMenu.ActivateMenuPage( eGuiMenuPageType.GMP_SPECIAL_BACK );
	}
};
