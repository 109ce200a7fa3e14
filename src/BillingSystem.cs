/*
 * Runs every purchase through one scene-persistent singleton that owns the BillingItem components
 * under its object. Items paid in game currency are bought at once. For RMB items, the item is
 * stored in s_billing_item, a dialog is shown and the carrier is asked to bill; the carrier later
 * calls OnBillingResult, which grants rewards, clears s_billing_item, calls the stored callback
 * once and hides the dialog. Activation and redeem codes follow the same pattern. A non-null
 * s_billing_item blocks new RMB and activation requests, and on_buy_finished_cb is one shared slot
 * that each request overwrites.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
using VelvoNia.Wrappers;
using VelvoNia.Helpers;
using VelvoNia.Objects;

/// 内购系统
[Serializable]
public class BillingSystem : MonoBehaviour
{
	/// 当前内购项
	[NonSerialized]
	public static BillingItem s_billing_item;
	/// 内购过程结束时的调用反馈
	[NonSerialized]
	public static Action<bool> on_buy_finished_cb;
	/// 游戏数据上传开关
	public bool UploadData;
	/// 静态唯一访问点
	[NonSerialized]
	public static BillingSystem s_instance;
	/// <summary>
	/// Filled once in Awake from every BillingItem under this object, inactive ones included;
	/// lookups return the first match.
	/// </summary>
	private BillingItem[] m_billing_items;
	
	public virtual void Awake()
	{
		if (s_instance != null)
		{
			// A second copy, such as one from reloading the scene, destroys its own object and
			// keeps the first instance.
			UnityEngine.Object.Destroy(gameObject);
		}
		else
		{
			s_instance = this;
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			m_billing_items = gameObject.GetComponentsInChildren<BillingItem>(true);
			// The carrier is initialized only once, by the instance that becomes the singleton.
			BillingCarrierBase.GetInstance().InitializeApp();
		}
	}
	
	public virtual void UpdateFromGameData()
	{
		// One try covers the whole loop. An exception on one item, such as a missing key or an
		// unknown enum name, stops updates for the items after it, while earlier items keep their
		// new values.
		try
		{
			GameDataItem item = null;
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(m_billing_items); i++)
			{
				item = GameDataWrapper.GetItem(m_billing_items[i].item_type.ToString());
				if (RuntimeServices.EqualityOperator(item, null))
				{
					VelvoNia.Helpers.Logger.LogInfo(m_billing_items[i].item_type.ToString() + " ... item is null");
				}
				else
				{
					m_billing_items[i].currency_type = LanvoraJSON.parseEnum<CurrencyType>((string)RuntimeServices.Coerce(item.Values["Currency_Type"], typeof(string)));
					m_billing_items[i].price = RuntimeServices.UnboxInt32(item.Values["Price"]);
					m_billing_items[i].description = (string)RuntimeServices.Coerce(item.Values["Description"], typeof(string));
					var list = Reward.DeserializeRewards(item.Values["Rewards"].ToString());
					m_billing_items[i].rewards.rewards_list = list.ToArray();
				}
			}
		}
		catch (Exception e)
		{
			VelvoNia.Helpers.Logger.LogException(e);
		}
	}
	
	public static void BuyItem(BillingItemType _item_type)
	{
		// Clears any callback left by an earlier request so it can't fire for this one; with no
		// instance, nothing else happens.
		on_buy_finished_cb = null;
		if (s_instance)
		{
			s_instance.BuyItemInternal(_item_type);
		}
	}
	
	public static void BuyItem(BillingItemType _item_type, Action<bool> _callback)
	{
		// Replaces whatever callback is stored, including one for an RMB purchase still pending,
		// which then reports to this callback.
		on_buy_finished_cb = _callback;
		if (s_instance)
		{
			s_instance.BuyItemInternal(_item_type);
		}
	}
	
	private void BuyItemInternal(BillingItemType _item_type)
	{
		var billing_item = GetItem(_item_type);
		if (billing_item)
		{
			if (billing_item.currency_type == CurrencyType.CT_RMB)
			{
				// While another RMB purchase is pending, the request is dropped and the callback
				// isn't called.
				if (s_billing_item == null)
				{
					s_billing_item = billing_item;
					GuiBillingDialog.ShowDialog();
					BillingCarrierBase.GetInstance().DoBilling(billing_item);
				}
			}
			else
			{
				billing_item.Buy();
				if (on_buy_finished_cb != null)
				{
					// Reports true without checking CanBuy; Buy makes that check itself and spends
					// nothing when it fails.
					on_buy_finished_cb(true);
					on_buy_finished_cb = null;
				}
			}
		}
	}
	
	public static void RestoreTransactions()
	{
		if (s_instance)
		{
			BillingCarrierBase.GetInstance().RestoreTransactions();
		}
	}
	
	public virtual void OnBillingResult(string _result)
	{
		// Called by the carrier when a purchase ends. RMB rewards and analytics are handled here,
		// while Buy handles them for game-currency items.
		var result = BillingCarrierBase.GetInstance().GetBillingResult(_result);
		if (result == BillingResultType.BRT_SUCCESS && s_billing_item != null)
		{
			s_billing_item.rewards.ClaimRewardsPackage();
			Analytics.OnBuyItem(s_billing_item.item_type.ToString(), s_billing_item.GetFirstRewardAmount(), s_billing_item.GetFirstRewardType().ToString(), s_billing_item.price, s_billing_item.currency_type.ToString());
		}
		// Cleared before the callback runs, so the callback can start a new purchase.
		s_billing_item = null;
		if (on_buy_finished_cb != null)
		{
			on_buy_finished_cb(result == BillingResultType.BRT_SUCCESS);
			// The slot is cleared after the callback returns, so a callback stored by a new
			// BuyItem from inside it is dropped.
			on_buy_finished_cb = null;
		}
		GuiBillingDialog.HideDialog();
	}
	
	public static void ActivationCodeItem(BillingItemType _item_type)
	{
		on_buy_finished_cb = null;
		if (s_instance)
		{
			s_instance.ActivationCodeItemInternal(_item_type);
		}
	}
	
	public static void ActivationCodeItem(BillingItemType _item_type, Action<bool> _callback)
	{
		on_buy_finished_cb = _callback;
		if (s_instance)
		{
			s_instance.ActivationCodeItemInternal(_item_type);
		}
	}
	
	private void ActivationCodeItemInternal(BillingItemType _item_type)
	{
		var billing_item = GetItem(_item_type);
		// Needs a found item, no pending item and a carrier with redeem codes enabled; otherwise
		// nothing happens and the callback isn't called.
		if (billing_item != null && s_billing_item == null && BillingCarrierBase.GetInstance().IsRedeemCodeEnabled())
		{
			s_billing_item = billing_item;
			GuiBillingDialog.ShowDialog();
			BillingCarrierBase.GetInstance().DoActivationCode(billing_item);
		}
	}
	
	public virtual void OnActivationCodeResult(string _result)
	{
		var result = BillingCarrierBase.GetInstance().GetActivationCodeResult(_result);
		if (result == RedeemCodeResultType.RCRT_SUCCESS && s_billing_item != null)
		{
			s_billing_item.rewards.ClaimRewardsPackage();
			Analytics.OnReward("ActivationCode_" + s_billing_item.item_type.ToString(), 20);
		}
		s_billing_item = null;
		if (on_buy_finished_cb != null)
		{
			on_buy_finished_cb(result == RedeemCodeResultType.RCRT_SUCCESS);
			on_buy_finished_cb = null;
		}
		GuiBillingDialog.HideDialog();
	}
	
	public static void RedeemCodeItem()
	{
		on_buy_finished_cb = null;
		// Unlike the other requests, this leaves s_billing_item null. OnRedeemCodeResult therefore
		// grants rewards only if an item has been stored there by the time the result arrives;
		// FindItemByRedeemCodeId maps a code id to its item.
		if (s_billing_item == null && BillingCarrierBase.GetInstance().IsRedeemCodeEnabled())
		{
			GuiBillingDialog.ShowDialog();
			BillingCarrierBase.GetInstance().DoRedeemCode();
		}
	}
	
	public virtual void OnRedeemCodeResult(string _result)
	{
		var result = BillingCarrierBase.GetInstance().GetRedeemCodeResult(_result);
		if (result == RedeemCodeResultType.RCRT_SUCCESS && s_billing_item != null)
		{
			s_billing_item.rewards.ClaimRewardsPackage();
			Analytics.OnReward("RedeemCode_" + s_billing_item.item_type.ToString(), s_billing_item.GetFirstRewardAmount());
		}
		s_billing_item = null;
		if (on_buy_finished_cb != null)
		{
			on_buy_finished_cb(result == RedeemCodeResultType.RCRT_SUCCESS);
			on_buy_finished_cb = null;
		}
		GuiBillingDialog.HideDialog();
	}
	
	/// 根据内购项目类型取得相应的内购项
	public static BillingItem GetItem(BillingItemType _item_type)
	{
		// Returns null when no singleton exists.
		var result = (!s_instance) ? null : s_instance.GetItemInternal(_item_type);
		return result;
	}
	
	private BillingItem GetItemInternal(BillingItemType _item_type)
	{
		if (m_billing_items != null)
		{
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(m_billing_items); i++)
			{
				if (m_billing_items[i].item_type == _item_type)
				{
					return m_billing_items[i];
				}
			}
		}
		return null;
	}
	
	/// 通过兑换码得到相关的内购项
	public virtual BillingItem FindItemByRedeemCodeId(string _redeem_code_id)
	{
		if (m_billing_items != null)
		{
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(m_billing_items); i++)
			{
				if (m_billing_items[i].RedeemCodeIdEquals(_redeem_code_id))
				{
					return m_billing_items[i];
				}
			}
		}
		return null;
	}
	
	/// 通过Unibill ID得到相关的内购项
	public virtual BillingItem FindItemByUnibillId(string _unibill_id)
	{
		if (m_billing_items != null)
		{
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(m_billing_items); i++)
			{
				// Exact, case-sensitive match, unlike the case-insensitive redeem code lookup.
				if (m_billing_items[i].unibill_id == _unibill_id)
				{
					return m_billing_items[i];
				}
			}
		}
		return null;
	}
	
	/// 当前内购项目中的内容（必须是一次性项目），已经全部获得
	public static bool HasAllPersistentRewards(BillingItemType _item_type)
	{
		var item = GetItem(_item_type);
		// Only one-time items qualify.
		if (item != null && item.one_time && !RuntimeServices.EqualityOperator(item.rewards, null) && !RuntimeServices.EqualityOperator(item.rewards.rewards_list, null))
		{
			var count = 0;
			for (var i = 0; i < UnityScript.Lang.Extensions.get_length(item.rewards.rewards_list); i++)
			{
				if (Reward.HasPersistentReward(item.rewards.rewards_list[i].reward_type))
				{
					count++;
				}
			}
			// Every reward must be persistent and the list must be non-empty. Three rewards with
			// two persistent give false, and an empty list also gives false.
			if (count > 0 && count == UnityScript.Lang.Extensions.get_length(item.rewards.rewards_list))
			{
				return true;
			}
		}
		return false;
	}

	public virtual void Main()
	{
	}
}
