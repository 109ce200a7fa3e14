/*
 * Cannon weapon whose tiers are its child objects. After the base Awake, Awake rebuilds
 * weapons_list and upgrade_info from the children in transform order and sets max_upgrade to the
 * last child index. Only the tier at upgrade shoots, and only while the weapon's bit is active.
 */
using UnityEngine;
using System;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerSpecialWeaponCannon : PlayerSpecialWeapon
{

	public weapons[] weapons_list;

	public override  void Awake()
	{
		base.Awake();
		weapons_list = new weapons[transform.childCount];
        upgrade_info = new PlayerWeaponUpgradeInfo[transform.childCount];
		int _i = 0;
		foreach (Transform _child in transform)
		{
			weapons_list[_i] = _child.gameObject.GetComponent(typeof(weapons)) as weapons;	
            upgrade_info[_i] = _child.gameObject.GetComponent(typeof(PlayerWeaponUpgradeInfo)) as PlayerWeaponUpgradeInfo;
			_i++;
		}
		max_upgrade = weapons_list.Length - 1;
	}

	
	public override  void InitWeapon()  { base.InitWeapon(); }

	public override  void SidePlanesDestroyed()
	{
		// Losing side planes only toggles shooting on tier 0.
		if (weapons_list.Length > 0) weapons_list[0].EnableShooting(false);	
	}
	
	public override  void  SidePlanesActivated()
    {
		if (weapons_list.Length > 0) weapons_list[0].EnableShooting(true);
	}
	
	public override  void  ActivateWeapon()
    {
		base.ActivateWeapon();
		// Requires 0 <= upgrade <= max_upgrade to index weapons_list.
		weapons_list[upgrade].EnableShooting(true);
	}
	
	public override  void  DeactivateWeapon()
	{
		base.DeactivateWeapon();
		weapons_list[upgrade].EnableShooting(false);
	}
	
	public override  void UpgradeWeapon(eBonusType _bonus_type)
	{
		if ((_bonus_type == eBonusType.BONUS_WEAPON) && (upgrade < max_upgrade))
		{
			++upgrade;
			UpdateWeaponByUpgrade();
		}
	}
	
	public override  void DowngradeWeaponOnDeath() { upgrade = Mathf.Max(0, upgrade - 1); }
	

	
	public override  void UpdateWeaponByUpgrade()
	{
		// Turns every tier off, then turns the current one back on only if the weapon is active,
		// e.g. upgrade 2 with four children enables child 2 alone.
		for (int i = 0; i < weapons_list.Length; i++) weapons_list[i].EnableShooting(false);
		if ((upgrade != -1) && (upgrade <= max_upgrade) && ((s_special_weapons_flags & m_weapon_flag) != 0))
		weapons_list[upgrade].EnableShooting(true);
	}
}
