/*
 * Billing carrier that forwards purchases and result parsing to a wrapped carrier held in
 * m_real_carrier. While that field is null, DoBilling does nothing and every result counts as
 * failed. Exiting opens the game's exit menu page.
 */
using System;
using UnityEngine;

/// 下面是为3.net提供的计费接口
[Serializable]
public class BillingCarrier3Net : BillingCarrierBase
{
	[NonSerialized]
	public static bool s_is_3_net = true;
	private BillingCarrierBase m_real_carrier;
	
	public override void InitializeApp()
	{
	}
	
	public override void DoBilling(BillingItem _billing_item)
	{
		if (m_real_carrier != null)
		{
			m_real_carrier.DoBilling(_billing_item);
		}
	}
	
	public override void ExitApp()
	{
		GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_EXIT_GAME);
	}
	
	public override BillingResultType GetBillingResult(string _result)
	{
		return (m_real_carrier != null) ? m_real_carrier.GetBillingResult(_result) : BillingResultType.BRT_FAILED;
	}
}
