/*
 * Defines the billing carrier interface with its default behaviour, plus one lazily created
 * carrier instance. GetInstance checks the application's package name, requests quit on a
 * mismatch, and builds a BillingCarrierUnibill that all later calls share. The default DoBilling
 * stores the item in BillingSystem and shows test buttons instead of charging, and
 * GetBillingResult accepts only the string "6378". Redeem and activation code calls are forwarded
 * to m_redeem_code and report failure while it is null.
 */
using System;
using UnityEngine;
using Unibill;
using UnityScript.Lang;
using Boo.Lang;
using Boo.Lang.Runtime;

/// <summary>
/// One entry per distribution channel, pairing a package suffix, a redeem id string and a flag.
/// </summary>
[Serializable]
public class BillingCarrierChannelInfo
{
	public string package_suffix;
	public string redeem_id;
	public bool is_3_net;
	
	public BillingCarrierChannelInfo(string _package_suffix, string _redeem_id, bool _is_3_net)
	{
		package_suffix = _package_suffix;
		redeem_id = _redeem_id;
		is_3_net = _is_3_net;
	}
}

[Serializable]
public class BillingCarrierBase
{
	[NonSerialized]
	public static BillingCarrierType s_billing_carrier_type = BillingCarrierType.BCT_UNIBILL;
	[NonSerialized]
	public static BillingCarrierSubversion s_subversion = BillingCarrierSubversion.BCS_NONE;
	/// <summary>
	/// Several suffixes share the same redeem id, so the id alone doesn't identify a channel.
	/// </summary>
	[NonSerialized]
	public static BillingCarrierChannelInfo[] s_channels_info = new BillingCarrierChannelInfo[]{new BillingCarrierChannelInfo("_oppo", "9", true), new BillingCarrierChannelInfo("_coolpad", "10", true), new BillingCarrierChannelInfo("_gionee", "29", false), new BillingCarrierChannelInfo("_HUAWEI", "15", true), new BillingCarrierChannelInfo("_vivo", "30", false), new BillingCarrierChannelInfo("_mi", "8", true), new BillingCarrierChannelInfo("_lenovo", "18", true), new BillingCarrierChannelInfo("_tencent", "31", true), new BillingCarrierChannelInfo("_aiqiyi", "32", true), new BillingCarrierChannelInfo("_tianyida", "33", false), new BillingCarrierChannelInfo("_tianyida1", "33", false), new BillingCarrierChannelInfo("_360", "1", true), new BillingCarrierChannelInfo("_baidu", "7", true), new BillingCarrierChannelInfo("_baidu2", "7", true), new BillingCarrierChannelInfo("_baidumm", "7", true), new BillingCarrierChannelInfo("_uc", "6", true), new BillingCarrierChannelInfo("_wdj", "11", true), new BillingCarrierChannelInfo("_gomarket", "3", true), new BillingCarrierChannelInfo("_qianchi", "16", true), new BillingCarrierChannelInfo("_jinshan", "22", true), new BillingCarrierChannelInfo("_4399", "34", true), new BillingCarrierChannelInfo("_sgliulanqi", "35", true), new BillingCarrierChannelInfo("_sougou", "36", true), new BillingCarrierChannelInfo("_sgsrf", "37", true), new BillingCarrierChannelInfo("_sgss", "38", true), new BillingCarrierChannelInfo("_sougousc", "39", true), new BillingCarrierChannelInfo("_sgyxdt", "40", true), new BillingCarrierChannelInfo("_kugou", "41", true), new BillingCarrierChannelInfo("_dangle", "-1", true), new BillingCarrierChannelInfo("_soco", "13", true), new BillingCarrierChannelInfo("_socoB", "13", true), new BillingCarrierChannelInfo("_91", "2", true)};
	[NonSerialized]
	private static BillingCarrierBase s_instance;
	protected RedeemCodeBase m_redeem_code;
	
	public static BillingCarrierBase GetInstance()
	{
		if (RuntimeServices.EqualityOperator(s_instance, null))
		{
			var packageName = PlatformUtils.GetPackageName().ToLower();
			// The name is lowered and then compared ignoring case. Application.Quit only requests
			// exit, and the method still creates and returns the instance below.
			if (!StringComparer.OrdinalIgnoreCase.Equals(packageName, "com.TalroRen.AirAttack2f"))
			{
				Debug.Log("Error #159");
				Application.Quit();
			}
			s_billing_carrier_type = BillingCarrierType.BCT_UNIBILL;
			// Always the Unibill carrier, whatever the channel; the type field is set to match.
			s_instance = new BillingCarrierUnibill();
		}
		return s_instance;
	}
	
	public virtual void InitializeApp()
	{
	}
	
	public virtual void DoBilling(BillingItem _billing_item)
	{
		BillingSystem.s_billing_item = _billing_item;
		GuiBillingDialog.ShowTestButtons();
	}
	
	public virtual void ShowMoreGames()
	{
	}
	
	public virtual bool IsMusicEnabled()
	{
		return true;
	}
	
	public virtual bool IsMusicVolumeControlledByCarrier()
	{
		return false;
	}
	
	public virtual void ExitApp()
	{
		GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_EXIT_GAME);
	}
	
	public virtual BillingResultType GetBillingResult(string _result)
	{
		// Only this exact string counts as success; null, empty or any other value is a failure.
		return (_result != "6378") ? BillingResultType.BRT_FAILED : BillingResultType.BRT_SUCCESS;
	}
	
	public virtual void DoRedeemCode()
	{
		if (m_redeem_code != null)
		{
			m_redeem_code.DoRedeemCode();
		}
	}
	
	public virtual RedeemCodeResultType GetRedeemCodeResult(string _result)
	{
		return (m_redeem_code != null) ? m_redeem_code.GetRedeemCodeResult(_result) : RedeemCodeResultType.RCRT_FAILED;
	}
	
	public virtual void DoActivationCode(BillingItem _billing_item)
	{
		if (m_redeem_code != null)
		{
			m_redeem_code.DoActivationCode(_billing_item);
		}
	}
	
	public virtual RedeemCodeResultType GetActivationCodeResult(string _result)
	{
		return (m_redeem_code != null) ? m_redeem_code.GetActivationCodeResult(_result) : RedeemCodeResultType.RCRT_FAILED;
	}
	
	public virtual bool IsRedeemCodeEnabled()
	{
		// Redeem features are on exactly when a redeem code handler is set.
		return !RuntimeServices.EqualityOperator(m_redeem_code, null);
	}
	
	public virtual string GetLocalizedPriceString(BillingItem _billing_item)
	{
		// A single space, not an empty string, is the placeholder when no price is known.
		return " ";
	}
	
	public virtual void RestoreTransactions()
	{
	}
	
	public virtual void Main()
	{
	}
}
