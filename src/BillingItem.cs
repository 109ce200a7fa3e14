/*
 * Describes one purchasable item and how it is bought with in-game currency. CanBuy and Buy spend
 * the player's currency and grant the rewards package. Items priced in RMB always pass CanBuy,
 * since BillingSystem sends those to a billing carrier instead of calling Buy.
 * BillingSystem.UpdateFromGameData overwrites price, currency, description and rewards from game
 * data, and the id fields link the item to the carrier and redeem code systems.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

/// 内购项目
[Serializable]
public class BillingItem : MonoBehaviour
{
	/// 内购项目类型
	public BillingItemType item_type;
	/// 可获得的奖励，多个物品时为数组形式；对应Game Data中的Rewards
	public RewardsPackage rewards;
	/// 货币类型
	public CurrencyType currency_type;
	/// 价格
	public int price;
	/// 描述；对应Game Data中的Description
	public string description;
	
	/// 是否计费点？可重复购买的，为false；一次性购买的，为true
	public bool one_time;
	/// The unibill identifier. 对应 Unibill 文件夹下的Pruchase Catalog.unibill文件中PurchasableItemConfig字段中的ID
	public string unibill_id;
	/// The China mobile mm identifier. 对应移动MM平台的计费code/ID
	public string china_mobile_mm_id;
	/// The (mm) Baidu phone (百宝内购平台) (for China mobile) identifier. 对应百宝内购平台的计费code/ID
	public string china_mobile_mm_baidu_id;
	/// The China mobile G plus identifier. 对应移动G+平台的计费code/ID
	public string china_mobile_g_plus_id;
	/// The China telecom identifier.
	public string china_telecom_id;
	/// The China telecom (3 net) identifier.
	public string china_3_net_telecom_id;
	/// The China unicom identifier. 对应联通平台的计费code/ID
	public string china_unicom_id;
	/// 对应兑换码ID
	public string redeem_code_id;
	
	public virtual bool CanBuy()
	{
		// A price of 100 with a balance of 80 gives false; RMB items always give true.
		var result = (currency_type == CurrencyType.CT_RMB) || price <= PlayerInventory.GetCurrency(currency_type);
		return result;
	}
	
	public virtual void Buy()
	{
		if (CanBuy())
		{
			// Spends by adding a negative amount; when CanBuy is false, nothing is spent or
			// granted.
			PlayerInventory.AddCurrency(currency_type, -price);
			rewards.ClaimRewardsPackage();
			Analytics.OnBuyItem(item_type.ToString(), GetFirstRewardAmount(), GetFirstRewardType().ToString(), price, currency_type.ToString());
		}
	}
	
	public virtual int GetFirstRewardAmount()
	{
		// Reports only the first reward, or 0 when the package or its list is null or empty.
		var result = (rewards != null && rewards.rewards_list != null && UnityScript.Lang.Extensions.get_length(rewards.rewards_list) != 0) ? rewards.rewards_list[0].reward : 0;
		return result;
	}
	
	public virtual RewardType GetFirstRewardType()
	{
		var result = (rewards != null && rewards.rewards_list != null && UnityScript.Lang.Extensions.get_length(rewards.rewards_list) != 0) ? rewards.rewards_list[0].reward_type : RewardType.RT_NONE;
		return result;
	}
	
	public virtual string GetCarrierId()
	{
		// Always null.
		string result = null;
		return result;
	}
	
	public virtual string GetDescription()
	{
		var result = description;
		return result;
	}
	
	public virtual string GetCurrencyName()
	{
		var result = (currency_type != CurrencyType.CT_RMB) ? string.Empty : "RMB";
		return result;
	}
	
	public virtual string GetLocalizedPriceString()
	{
		var result = BillingCarrierBase.GetInstance().GetLocalizedPriceString(this);
		return result;
	}
	
	public virtual bool RedeemCodeIdEquals(string _compare_redeem_code_id)
	{
		// An empty or null id on either side never matches; otherwise case is ignored, so "abc"
		// matches "ABC".
		var result = !string.IsNullOrEmpty(redeem_code_id) && !string.IsNullOrEmpty(_compare_redeem_code_id) && StringComparer.OrdinalIgnoreCase.Equals(redeem_code_id, _compare_redeem_code_id);
		return result;
	}

	public BillingItem()
	{
		item_type = BillingItemType.BIT_NONE;
		// A non-null package lets UpdateFromGameData assign rewards_list without a null check.
		rewards = new RewardsPackage();
		currency_type = CurrencyType.CT_NONE;
		description = string.Empty;
	}
}
