/*
 * Lists billing carrier backends, with BCT_NONE at 0, so an unset value equals BCT_NONE.
 */
using System;

[Serializable]
public enum BillingCarrierType
{
    BCT_NONE,
    BCT_UNIBILL,
    BCT_CHINA_MOBILE_G_PLUS,
    BCT_CHINA_MOBILE_MM,
    BCT_CHINA_UNICOM,
    BCT_CHINA_TELECOM,
    BCT_CHINA_CT189,
    BCT_CHINA_3_NET
}
