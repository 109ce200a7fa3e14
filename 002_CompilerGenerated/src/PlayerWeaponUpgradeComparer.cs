using System;
using System.Collections.Generic;

/// <summary>
/// Upgrade infos by object name, as PlayerSpecialWeaponGeneric sorts them (the index is the upgrade
/// level).
/// </summary>
[Serializable]
public class PlayerWeaponUpgradeComparer : IComparer<PlayerWeaponUpgradeInfo>
{
	public PlayerWeaponUpgradeComparer()
	{
	}

	public virtual int Invoke(PlayerWeaponUpgradeInfo trA, PlayerWeaponUpgradeInfo trB)
	{
		return PlayerSpecialWeaponGeneric.PlayerWeaponNameComparer(trA, trB);
	}

	public virtual int Compare(PlayerWeaponUpgradeInfo trA, PlayerWeaponUpgradeInfo trB)
	{
		return Invoke(trA, trB);
	}
}
