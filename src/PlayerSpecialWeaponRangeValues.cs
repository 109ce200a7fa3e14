/*
 * Turns a weapon level into a continuous value for the shared health value or magnet radius, and
 * prices upgrades in coins between price_min and price_max. Both use linear interpolation over
 * upgrade / max_upgrade, and deactivation resets the shared value to value_min. GetUpgradeInfo
 * also records an event state through SetUpgradeEventHack: -2 normally, and -1 when the running
 * event has the no-health or no-magnet flag for this weapon type, in which case the common entry
 * is sold at price_min.
 */
using UnityEngine;

using UnityScript.Lang;

using Boo.Lang;

using System;



[Serializable]
public class PlayerSpecialWeaponRangeValues:PlayerSpecialWeapon
{
    public float value_min = 1.0F;
    public float value_max = 2.0F;
    public PlayerWeaponUpgradeInfo next_upgrade_info;

    public static  int PlayerWeaponNameComparer(PlayerWeaponUpgradeInfo trA, PlayerWeaponUpgradeInfo trB)
    {
        return System.String.Compare(trA.gameObject.name, trB.gameObject.name, System.StringComparison.OrdinalIgnoreCase);
    }
    public override  void ActivateWeapon()
    {
        if ((GetUpgradeEventHack() < 0))
        {
            DeactivateWeapon();
            return;
        }
        base.ActivateWeapon();
        UpdateWeaponByUpgrade();
    }
    public override  void DeactivateWeapon()
    {
        base.DeactivateWeapon();
        if (weapon_type == eSpecialWeaponType.SW_HEALTH)
        {
            PlayerSpecialWeapon.s_health_value = value_min;
        }
        else if (weapon_type == eSpecialWeaponType.SW_MAGNET)
        {
            // The magnet value is stored squared, e.g. 1.5 gives 2.25.
            PlayerSpecialWeapon.s_bonus_magnet_radius_sq = Mathf.Pow(value_min, 2.0f);
        }
    }
    public override  PlayerWeaponUpgradeInfo GetUpgradeInfo()
    {
        SetUpgradeEventHack(-2);
        if (Achievements.s_event_playing && ((weapon_type == eSpecialWeaponType.SW_HEALTH && Achievements.s_event_playing.HasEventFlag(EventFlag.EF_NO_HEALTH)) || (weapon_type == eSpecialWeaponType.SW_MAGNET && Achievements.s_event_playing.HasEventFlag(EventFlag.EF_NO_MAGNET))))
        {
            SetUpgradeEventHack(-1);    // coins
            if (m_common_upgrade_info)
            {
                m_common_upgrade_info.SetPrice(price_min);
                m_common_upgrade_info.currency_type = CurrencyType.CT_COINS;
                return m_common_upgrade_info;
            }
            return null;
        }
        // Requires max_upgrade > 0, so the division below never divides by zero.
        if (m_common_upgrade_info && upgrade >= 0 && upgrade <= max_upgrade && max_upgrade > 0)
        {
            // calcular precio intermedio
            var price = (int)Mathf.Lerp(price_min, price_max, 1f * upgrade / max_upgrade);
            // Rounds down to a multiple of 100: price_min 1000, price_max 5000 and upgrade 1 of 3
            // give 2333, then 2300.
            price = (price / 100) * 100;
            m_common_upgrade_info.SetPrice(price);
            m_common_upgrade_info.currency_type = CurrencyType.CT_COINS;
            return m_common_upgrade_info;
        }
        return null;
    }
    public override  PlayerWeaponUpgradeInfo GetNextUpgradeInfo()
    {
        if (next_upgrade_info && upgrade + 1 >= 0 && upgrade + 1 <= max_upgrade && max_upgrade > 0)
        {
            // calcular precio intermedio
            var price = (int)Mathf.Lerp(price_min, price_max, 1f * (upgrade + 1) / max_upgrade);
            price = (price / 100) * 100;
            next_upgrade_info.SetPrice(price);
            next_upgrade_info.currency_type = CurrencyType.CT_COINS;
            return next_upgrade_info;
        }
        // Outside the range, or without next_upgrade_info, this falls back to the current level's
        // entry.
        return GetUpgradeInfo();
    }
    public override  void UpdateWeaponByUpgrade()
    {
        var value_cur = value_min;
        // The 1f factor forces float division, e.g. value_min 1, value_max 2 and upgrade 1 of 3
        // give 1.333; outside the range value_min is used.
        if (upgrade >= 0 && upgrade <= max_upgrade && max_upgrade > 0)
        {
            // calcular valor intermedio
            value_cur = Mathf.Lerp(value_min, value_max, (1f * upgrade) / max_upgrade);
        }
        if (weapon_type == eSpecialWeaponType.SW_HEALTH)
        {
            PlayerSpecialWeapon.s_health_value = value_cur;
        }
        else if (weapon_type == eSpecialWeaponType.SW_MAGNET)
        {
            PlayerSpecialWeapon.s_bonus_magnet_radius_sq = Mathf.Pow(value_cur, 2.0f);
        }
    }
    public override  bool IsLockedByEvent()
    {
        // True when an event is running and m_event_upgrade is anything but -2.
        return (Achievements.s_event_playing && (m_event_upgrade != -2));
    }
}
