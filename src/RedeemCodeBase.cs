using System;
using UnityEngine;

/// <summary>
/// Base of a billing carrier's redeem and activation code service. Without a service behind it no
/// code can be checked: every request is answered at once as failed, so the billing dialog closes
/// and nothing is granted. A carrier with a service overrides these.
/// </summary>
[Serializable]
public class RedeemCodeBase
{
	public virtual void DoRedeemCode()
	{
		if (BillingSystem.s_instance)
			BillingSystem.s_instance.OnRedeemCodeResult(string.Empty);
	}

	public virtual void DoActivationCode(BillingItem _billing_item)
	{
		if (BillingSystem.s_instance)
			BillingSystem.s_instance.OnActivationCodeResult(string.Empty);
	}

	public virtual RedeemCodeResultType GetRedeemCodeResult(string _result)
	{
		return RedeemCodeResultType.RCRT_FAILED;
	}

	public virtual RedeemCodeResultType GetActivationCodeResult(string _result)
	{
		return RedeemCodeResultType.RCRT_FAILED;
	}
}
