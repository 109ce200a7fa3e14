/*
 * Fires one rocket volley per activation. ActivateWeapon spends a level, sets this weapon's flag
 * bit and shows the rockets object. FireAndDeactivate then waits for SpreadCannonFire to finish
 * before hiding the object, clearing the bit and refreshing the textures.
 */
using UnityEngine;

using UnityScript.Lang;

using System;

using System.Collections;



[Serializable]
public class PlayerSpecialWeaponRockets:PlayerSpecialWeapon
{
    public weapons special_weapon_rockets;

    public PlayerSpecialWeaponRockets()
    {
    }
    public override  void ActivateWeapon()
    {
        // Without a rockets component nothing happens and no level is spent.
        if ((!special_weapon_rockets))
        {
            return;
        }
        PlatformUtils.LockFingerId();
        PlatformUtils.ClearDoubleTapTimer();
        // Each launch spends one upgrade level, never going below zero.
        upgrade = Mathf.Max(0, upgrade - 1);
        PlayerSpecialWeapon.s_special_weapons_flags |= m_weapon_flag;
        special_weapon_rockets.gameObject.active = true;
        StartCoroutine(FireAndDeactivate());
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }

    private IEnumerator FireAndDeactivate()
    {
        // Yielding the started coroutine waits until the whole volley has fired.
        yield return StartCoroutine(special_weapon_rockets.SpreadCannonFire());
        special_weapon_rockets.gameObject.active = false;
        PlayerSpecialWeapon.s_special_weapons_flags &= ~m_weapon_flag;
        player_controller.s_instance.UpdateSpecialWeaponTextures();
    }
}
