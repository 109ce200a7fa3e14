/*
 * Fires a lightning beam from the player for up to seven seconds and spends one upgrade level. The
 * coroutine sets the weapon's bit in the shared special-weapon flags, plays the sound and emits a
 * single particle. Each frame it then casts a horizontal ray from the player, damages every
 * collider the ray crosses and turns the beam to match. Clearing the bit elsewhere ends the loop
 * early, and cleanup stops the sound and particles and clears the bit.
 */
using UnityEngine;

using UnityScript.Lang;

using Boo.Lang;

using System;

using System.Collections;

using System.Collections.Generic;

[Serializable]
public class PlayerSpecialWeaponLightning:PlayerSpecialWeapon
{
    public ParticleEmitter special_weapon_lighting;
    public AudioSource lighting_sound;
    [NonSerialized]
    public static int s_lighting_layer_mask = (int)(512 + 4096);

    public PlayerSpecialWeaponLightning()
    {
    }
    public override  void InitWeapon()
    {
        base.InitWeapon();
        if (special_weapon_lighting)
        {
            special_weapon_lighting.gameObject.active = false;
        }
    }
    public override  void ActivateWeapon()
    {
        // The base activation is not called; all the work happens in the coroutine.
        StartCoroutine(ActivateLightning());
    }
    public override  IEnumerator ActivateLightning()
    {
        // Without an emitter the coroutine does nothing, so no level is spent.
        if (special_weapon_lighting)
        {
            PlatformUtils.LockFingerId();
            PlatformUtils.ClearDoubleTapTimer();
            // The level drops by one but never below zero, e.g. 0 stays 0.
            upgrade = Mathf.Max(0, upgrade - 1);
            PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
            player_controller.s_instance.UpdateSpecialWeaponTextures();
            if (AudioListener.volume != 0)
            {
                lighting_sound.Play();
            }
            var ray = new RaycastHit();
            var fwd_ray = new Vector3();
            var lifetime = 7.0f;
            var lifetime_left = lifetime;
            Transform origin_transform = null;
            special_weapon_lighting.gameObject.active = true;
            special_weapon_lighting.Emit(1);
            var pe_transform = (special_weapon_lighting).transform;
            var pe_particle_renderer = (ParticleRenderer)(special_weapon_lighting).GetComponent(typeof(ParticleRenderer));
            RaycastHit[] cast_result = null;
            var it_i = 0;
            while (((lifetime_left > 0f) && ((PlayerSpecialWeapon.s_special_weapons_flags & m_weapon_flag) != 0)))
            {
                lifetime_left -= 1 * Time.deltaTime;
                fwd_ray = player_controller.s_player_transform.forward;
                // Zeroing y makes the ray horizontal before it is normalized.
                fwd_ray.y = 0;
                cast_result = Physics.RaycastAll(player_controller.s_player_transform.position, fwd_ray.normalized, 200f, s_lighting_layer_mask);
                // Damage per frame is deltaTime × 5, i.e. about 5 per second for each collider
                // hit.
                if (((Array) cast_result).get_length() != 0)
                {
                    for (it_i = 0; it_i < ((Array) cast_result).get_length(); it_i++)
                    {
                        ((cast_result[it_i].collider)).gameObject.SendMessage("OnDamage", Time.deltaTime * 5f, SendMessageOptions.DontRequireReceiver);
                    }
                }
                pe_transform.forward = fwd_ray;
                yield return null;
            }
            lighting_sound.Stop();
            special_weapon_lighting.ClearParticles();
            special_weapon_lighting.gameObject.active = false;
            PlayerSpecialWeapon.s_special_weapons_flags &= ~m_weapon_flag;
            player_controller.s_instance.UpdateSpecialWeaponTextures();
        }
    }
}
