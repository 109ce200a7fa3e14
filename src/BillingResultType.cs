/*
 * Reports a billing outcome, with BRT_NONE at 0 as the unset value.
 */
using System;

[Serializable]
public enum BillingResultType
{
    BRT_NONE,
    BRT_SUCCESS,
    BRT_FAILED,
    BRT_CANCELLED,
    BRT_WAIT
}
