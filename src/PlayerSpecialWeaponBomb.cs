/*
 * Bomb weapon that fires through the weapons component on its current tier's upgrade_info object.
 * ActivateWeapon starts the bomb coroutine without calling the base, so it spends no ammo and sets
 * no shared flag. IsActivable only checks ownership, and as a side weapon it also drops bombs on
 * secondary fire.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerSpecialWeaponBomb : PlayerSpecialWeapon
{
	
	public weapons bomb_weapons;
	
	public GameObject[] special_weapon_gos;
	
	private weapons m_active_weapon;
	public override  void InitWeapon()
	{
		base.InitWeapon();
		for (int i = 0; i < special_weapon_gos.Length; i++)
		{
			special_weapon_gos[i].SetActiveRecursively(false);
		}
	}
	
	public override  void SidePlanesDestroyed()
	{
		this.gameObject.SetActive(false);
	}
	
	public override  void  SidePlanesActivated()
    {
		this.gameObject.SetActive(true);
	}
	
	public override IEnumerator OnSecondaryFire()
	{
		if (!bomb_weapons) yield break;
		if (!side_weapon) yield break;
		// Needs bomb weapons, side-weapon mode and owned side planes; it then fires twice, 0.2 s
		// apart.
		if (player_controller.s_instance.weapon_upgrade_side_planes == -1) yield break;
	
		yield return new WaitForSeconds(0.2f);
		bomb_weapons.OnCannonFire();
		yield return new WaitForSeconds(0.2f);
		bomb_weapons.OnCannonFire();		
	}

	public override  void  ActivateWeapon()
    {
		if ((upgrade >= 0) && (upgrade < upgrade_info.Length))
		{
			m_active_weapon = upgrade_info[upgrade].GetComponent(typeof(weapons)) as weapons;
			if (m_active_weapon) StartCoroutine(m_active_weapon.OnBombFire(Quaternion.identity));
		}
	}
	public override  bool  IsWeaponReloading()
	{
		return (m_active_weapon && m_active_weapon.IsBombReloading());	
	}

	
	public override  void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
	{
		if ((upgrade >= 0) && (upgrade < upgrade_info.Length)) m_active_weapon = upgrade_info[upgrade].GetComponent(typeof(weapons)) as weapons;
		// Ratios within 0.01 of 1 become exactly 1; others are multiplied by 10, e.g. 0.5 becomes
		// 5.
		if (m_active_weapon) m_active_weapon.OnSetBulletsFirerateRatio((Mathf.Abs(_bullets_firerate_ratio - 1.0f) >= 0.01f) ? _bullets_firerate_ratio * 10 : 1.0f);
	}

	public override  bool  IsActivable()
    {
		return (upgrade >= 0);
    }

    public override  bool  IsLockedByEvent()
    {
		return false;
    }
}
