/*
 * Replaces activation and the death downgrade with empty bodies, so neither base behaviour runs;
 * only initialization is inherited.
 */
using UnityEngine;

using UnityScript.Lang;

using Boo.Lang;

using System;



[Serializable]
public class PlayerSpecialWeaponLife:PlayerSpecialWeapon
{
    public PlayerSpecialWeaponLife()
    {
    }
    public override  void InitWeapon()
    {
        base.InitWeapon();
    }
    public override  void ActivateWeapon()
    {
    }
    public override  void DowngradeWeaponOnDeath()
    {
    }
}
