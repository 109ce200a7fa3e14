using System;

/// <summary>
/// The answer to a redeem or activation code. RCRT_FAILED is 0, so an unset result is never a
/// success.
/// </summary>
[Serializable]
public enum RedeemCodeResultType
{
	RCRT_FAILED,
	RCRT_SUCCESS
}
