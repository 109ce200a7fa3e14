/*
 * Implements a configurable special weapon with levelled upgrades and an optional second attack.
 * Awake gathers PlayerWeaponUpgradeInfo components, sorts them by object name and derives
 * max_upgrade. Activation then shows only the upgrade entry returned by GetUpgradeInfo plus the
 * weapon objects, and forwards attack time, super damage and bullet ratios to them by message. A
 * timed main weapon turns itself off through ActivateWeaponTimed. Attack2 temporarily swaps
 * special_weapon_gos for attack_2_weapon_gos, costing a level unless the weapon is a side weapon,
 * and DeactivateWeapon cancels it by name.
 */
using UnityEngine;

using UnityScript.Lang;

using System;

using System.Collections;

using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponGeneric:PlayerSpecialWeapon
{
    /// <summary>
    /// Only bonuses of this type raise the level in UpgradeWeapon.
    /// </summary>
    public eBonusType bonus_type = eBonusType.BONUS_NONE;
    public GameObject[] special_weapon_gos;
    public GameObject[] attack_2_weapon_gos;
    public bool attack_2_enabled;
    public float attack_2_time = 7;
    public bool collect_upgrades = true;
    /// <summary>
    /// True while the Attack2 coroutine is running, which blocks a second start.
    /// </summary>
    bool m_attack_2_active;

    /// <summary>
    /// Uses a case-insensitive ordinal comparison of the owning object names, so the index in
    /// upgrade_info follows the child names rather than the hierarchy order.
    /// </summary>
    public static  int PlayerWeaponNameComparer(PlayerWeaponUpgradeInfo trA, PlayerWeaponUpgradeInfo trB)
    {
        return System.String.Compare(trA.gameObject.name, trB.gameObject.name, System.StringComparison.OrdinalIgnoreCase);
    }
    public override  void Awake()
    {
        if (collect_upgrades)
        {
            // GetComponentsInChildren also returns a component on this object itself and, by
            // default, skips inactive children.
            var upgrade_infoTyped = GetComponentsInChildren<PlayerWeaponUpgradeInfo>();

            var m_upgrade_info_list = new List<PlayerWeaponUpgradeInfo>(upgrade_infoTyped);
            m_upgrade_info_list.Sort(PlayerWeaponNameComparer);    // sort
            upgrade_info = m_upgrade_info_list.ToArray();
            m_common_upgrade_info = (PlayerWeaponUpgradeInfo)gameObject.GetComponent(typeof(PlayerWeaponUpgradeInfo));
            if (upgrade_info != null && ((Array) upgrade_info).get_length() != 0)
            {
                // Example: four entries give max_upgrade 3; when this object has its own
                // PlayerWeaponUpgradeInfo, a larger configured max_upgrade is kept instead.
                max_upgrade = (!m_common_upgrade_info) ? ((Array) upgrade_info).get_length() - 1 : Mathf.Max(max_upgrade, ((Array) upgrade_info).get_length() - 1);
            }
        }
        base.Awake();
    }
    public override  void InitWeapon()
    {
        base.InitWeapon();
        for (int i = 0; i < ((Array) upgrade_info).get_length(); i++)
        {
            ((PlayerWeaponUpgradeInfo)upgrade_info[i]).InitUpgrade();
        }
        m_attack_2_active = false;
    }
    public override  bool HasAttack2()
    {
        return attack_2_enabled;
    }
    public override  void ActivateWeapon()
    {
        // A negative value from GetUpgradeEventHack makes activation turn the weapon off instead.
        if ((GetUpgradeEventHack() < 0))
        {
            DeactivateWeapon();
            return;
        }
        base.ActivateWeapon();
        // Every upgrade entry is hidden before the current one is shown, so only one level is
        // visible at a time.
        for (int i = 0; i < ((Array) upgrade_info).get_length(); i++)
        {
            ((PlayerWeaponUpgradeInfo)upgrade_info[i]).DeactivateUpgrade();
        }
        PlayerWeaponUpgradeInfo current_upgrade_info = GetUpgradeInfo();
        if (current_upgrade_info)
        {
            current_upgrade_info.ActivateUpgrade();
        }
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            // Each object also receives the attack time; null entries are skipped.
            if (special_weapon_gos[i])
            {
                (special_weapon_gos[i]).SetActive(true);
                (special_weapon_gos[i]).SendMessage("OnSetAttackTime", m_attack_time, SendMessageOptions.DontRequireReceiver);
            }
        }
        if (super_damage)
        {
            for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
            {
                if (special_weapon_gos[i])
                {
                    (special_weapon_gos[i]).SendMessage("OnSetSuperDamagePerSecond", DamageManager.s_super_weapon_damage_per_second * super_damage_ratio, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        if (m_attack_time != 0)
        {
            if (!side_weapon)
            {
                // Only a main weapon with a nonzero attack time ends itself; otherwise it stays on
                // until it is deactivated.
                StartCoroutine(ActivateWeaponTimed());
            }
        }
    }
    public override  IEnumerator ActivateWeaponTimed()
    {
        if (!cannons_enabled)
        {
            player_controller.GetPlayer(transform).GetActivePlaneModel().DeactivateMainWeapon();
            player_controller.GetPlayer(transform).GetActivePlaneModel().ActivateSideWeapon2(true);
        }
        if (m_player_invulnerable)
        {
            if (!PlayerSpecialWeapon.s_main_menu_preview)
            {
                player_controller.GetPlayer(transform).ActivateTemporalShield((m_attack_time + 1.0f), 1.0f);
            }
        }
        yield return  new WaitForSeconds(m_attack_time);
        // Uses the full DeactivateWeapon, so the upgrades, both object sets and a running Attack2
        // are cleared together.
        DeactivateWeapon();
        if (!cannons_enabled)
        {
            player_controller.GetPlayer(transform).GetActivePlaneModel().ActivateMainWeapon();
        }
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
    public override  void DeactivateWeapon()
    {
        base.DeactivateWeapon();
        for (int i = 0; i < ((Array) upgrade_info).get_length(); i++)
        {
            if (upgrade_info[i])
            {
                ((PlayerWeaponUpgradeInfo)upgrade_info[i]).DeactivateUpgrade();
            }
        }
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            if (special_weapon_gos[i])
            {
                (special_weapon_gos[i]).SetActive(false);
            }
        }
        for (int i = 0; i < ((Array) attack_2_weapon_gos).get_length(); i++)
        {
            if (attack_2_weapon_gos[i])
            {
                (attack_2_weapon_gos[i]).SetActive(false);
            }
        }
        // StopCoroutine by name only stops a coroutine started by name, which is why
        // ActivateAttack2 starts Attack2 with a string.
        StopCoroutine("Attack2");
        m_attack_2_active = false;
    }
    public override  void ActivateAttack2()
    {
        if (!attack_2_enabled)
        {
            return;
        }
        if (m_attack_2_active)
        {
            return;
        }
        // A main weapon pays one level per second attack, e.g. upgrade 2 becomes 1, and at level 0
        // nothing happens; side weapons attack for free.
        if (!side_weapon)
        {
            if ((upgrade < 1))
            {
                return;
            }
            upgrade--;
        }
        StartCoroutine("Attack2");
    }
    public override  IEnumerator Attack2()
    {
        int i;
        // Set before the swap so that IsAttack2Active and ActivateAttack2 see the attack as
        // running for the whole wait.
        m_attack_2_active = true;
        for (i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(false);
        }
        for (i = 0; i < ((Array) attack_2_weapon_gos).get_length(); i++)
        {
            (attack_2_weapon_gos[i]).SetActive(true);
        }
        yield return  new WaitForSeconds(attack_2_time);
        // Objects are restored only if the weapon is still active; otherwise both sets stay
        // hidden.
        if (IsWeaponActive())
        {
            for (i = 0; i < ((Array) attack_2_weapon_gos).get_length(); i++)
            {
                (attack_2_weapon_gos[i]).SetActive(false);
            }
            for (i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
            {
                (special_weapon_gos[i]).SetActive(true);
            }
        }
        m_attack_2_active = false;
    }
    public override  float GetAttack2Time()
    {
        return attack_2_time;
    }
    public override  bool IsAttack2Activable()
    {
        // Activable means at least one level to spend and no second attack in progress.
        return (upgrade > 0 && (! m_attack_2_active));
    }
    public override  bool IsAttack2Active()
    {
        return m_attack_2_active;
    }
    public override  void UpgradeWeapon(eBonusType _bonus_type)
    {
        if (_bonus_type == bonus_type && upgrade < max_upgrade)
        {
            upgrade++;
            // While the tail-gunner bit is set in the shared flags, the level still rises but the
            // shown upgrade entry is not refreshed here.
            if (((PlayerSpecialWeapon.s_special_weapons_flags & PlayerSpecialWeapon.SW_FLAG_TAIL_GUNNER) == (int)0))
            {
                UpdateWeaponByUpgrade();
            }
        }
    }
    public override  void UpdateWeaponByUpgrade()
    {
        for (int i = 0; i < ((Array) upgrade_info).get_length(); i++)
        {
            ((PlayerWeaponUpgradeInfo)upgrade_info[i]).DeactivateUpgrade();
        }
        PlayerWeaponUpgradeInfo current_upgrade_info = GetUpgradeInfo();
        if (current_upgrade_info)
        {
            current_upgrade_info.ActivateUpgrade();
        }
    }
    public override  void SetBulletsSpeedRatio(float _bullets_speed_ratio)
    {
        base.SetBulletsSpeedRatio(_bullets_speed_ratio);
        // BroadcastMessage reaches each object and all its descendants, and receivers are
        // optional.
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).BroadcastMessage("OnSetBulletsSpeedRatio", _bullets_speed_ratio, SendMessageOptions.DontRequireReceiver);
        }
    }
    public override  void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
    {
        base.SetBulletsFirerateRatio(_bullets_firerate_ratio);
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).BroadcastMessage("OnSetBulletsFirerateRatio", _bullets_firerate_ratio, SendMessageOptions.DontRequireReceiver);
        }
    }
}
