/*
 * Shows or hides every object in special_weapon_gos in step with the weapon's life cycle. They are
 * hidden on init, on deactivation and when the side planes are destroyed, and shown on activation
 * and when the side planes are activated. Init and the activate/deactivate calls run the base
 * class first, while the side-plane handlers touch only the objects, so they show them even when
 * the weapon is not active.
 */
using UnityEngine;

using UnityScript.Lang;

using System;

[Serializable]
public class PlayerSpecialWeaponChain:PlayerSpecialWeapon
{
    public GameObject[] special_weapon_gos;

    public PlayerSpecialWeaponChain()
    {
    }
    public override  void InitWeapon()
    {
        base.InitWeapon();
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(false);
        }
    }
    public override  void SidePlanesDestroyed()
    {
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(false);
        }
    }
    public override  void SidePlanesActivated()
    {
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(true);
        }
    }
    public override  void ActivateWeapon()
    {
        base.ActivateWeapon();
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(true);
        }
    }
    public override  void DeactivateWeapon()
    {
        base.DeactivateWeapon();
        for (int i = 0; i < ((Array) special_weapon_gos).get_length(); i++)
        {
            (special_weapon_gos[i]).SetActive(false);
        }
    }
}
