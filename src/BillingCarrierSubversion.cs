/*
 * Selects a billing carrier variant; BCS_NONE is value 0 and so is the default.
 */
using System;

[Serializable]
public enum BillingCarrierSubversion
{
    BCS_NONE,
    BCS_CHINA_MOBILE_G_PLUS_B,
    BCS_CHINA_MOBILE_MM_BAIDU,
    BCS_3_NET_SOCO_B
}
