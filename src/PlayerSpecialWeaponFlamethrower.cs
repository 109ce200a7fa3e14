/*
 * Drives a flame weapon made of particle emitters plus extra game objects. Activation switches the
 * emitters on and starts them emitting, shows the objects, passes super damage to the emitters
 * and, for a timed main weapon, starts ActivateWeaponTimed. That coroutine swaps the plane's main
 * weapon out, shields the player and waits the attack time. It then stops the base weapon and the
 * emission, and hides the objects only two seconds later, and only if the weapon has not been
 * turned on again meanwhile.
 */
using UnityEngine;

using UnityScript.Lang;

using System;

using System.Collections;

using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponFlamethrower:PlayerSpecialWeapon
{
    public ParticleEmitter[] flame_particle_emitters;
    public GameObject[] special_weapon_gos;

    public PlayerSpecialWeaponFlamethrower()
    {
    }
    public override  void InitWeapon()
    {
        base.InitWeapon();
        for (int i = 0; i < ((Array) flame_particle_emitters).get_length(); i++)
        {
            ((flame_particle_emitters[i])).gameObject.active = false;
            (flame_particle_emitters[i]).ClearParticles();
        }
    }
    public override  void ActivateWeapon()
    {
        // With no emitters the method returns before base.ActivateWeapon, so the weapon is not
        // activated at all.
        if (((Array) flame_particle_emitters).get_length() == 0)
        {
            return;
        }
        base.ActivateWeapon();
        for (int i = 0; i < ((Array) flame_particle_emitters).get_length(); i++)
        {
            if ((!((flame_particle_emitters[i])).gameObject.active))
            {
                ((flame_particle_emitters[i])).gameObject.active = true;
            }
            (flame_particle_emitters[i]).emit = true;
        }
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            if (special_weapon_gos[i])
            {
                (special_weapon_gos[i]).SetActive(true);
            }
        }
        // Each emitter's object receives the per-second damage scaled by super_damage_ratio, e.g.
        // 100 × 0.5 = 50; objects without a handler ignore the message.
        if (super_damage)
        {
            for (int i = 0; i < ((Array) flame_particle_emitters).get_length(); i++)
            {
                if (flame_particle_emitters[i])
                {
                    ((flame_particle_emitters[i])).gameObject.SendMessage("OnSetSuperDamagePerSecond", DamageManager.s_super_weapon_damage_per_second * super_damage_ratio, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
        // A zero attack time or a side weapon leaves the flames on until DeactivateWeapon is
        // called.
        if (m_attack_time != 0)
        {
            if (!side_weapon)
            {
                StartCoroutine(ActivateWeaponTimed());
            }
        }
    }
    public override  IEnumerator ActivateWeaponTimed()
    {
        if ((!cannons_enabled))
        {
            player_controller.GetPlayer(transform).GetActivePlaneModel().DeactivateMainWeapon();
            player_controller.GetPlayer(transform).GetActivePlaneModel().ActivateSideWeapon2(true);
        }
        if (m_player_invulnerable)
        {
            if (!PlayerSpecialWeapon.s_main_menu_preview)
            {
                // The shield lasts one second longer than the attack.
                player_controller.GetPlayer(transform).ActivateTemporalShield((m_attack_time + 1.0f), 1.0f);
            }
        }
        yield return  new WaitForSeconds(m_attack_time);
        base.DeactivateWeapon();
        DeactivateWeaponParticles();
        if ((!cannons_enabled))
        {
            player_controller.GetPlayer(transform).GetActivePlaneModel().ActivateMainWeapon();
        }
        player_controller.s_instance.UpdateSpecialWeaponTextures();
        // Objects stay active for two seconds after emission stops, and the check keeps them if
        // ActivateWeapon ran again during the wait.
        yield return  new WaitForSeconds(2.0F);
        if ((!IsWeaponActive()))
        {
            DeactivateWeaponGameObjects();
        }
    }
    public override  void DeactivateWeaponParticles()
    {
        for (int i = 0; i < ((Array) flame_particle_emitters).get_length(); i++)
        {
            (flame_particle_emitters[i]).emit = false;
        }
    }
    public override  void DeactivateWeaponGameObjects()
    {
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            if (special_weapon_gos[i])
            {
                (special_weapon_gos[i]).SetActive(false);
            }
        }
    }
    /// <summary>
    /// Unlike the timed path, this turns off emission and objects at once.
    /// </summary>
    public override  void DeactivateWeapon()
    {
        base.DeactivateWeapon();
        DeactivateWeaponParticles();
        DeactivateWeaponGameObjects();
    }
}
