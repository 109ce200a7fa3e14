using System;

/// <summary>
/// Upgrade infos by object name, as PlayerSpecialWeaponGeneric sorts them (the index is the upgrade
/// level).
/// </summary>
[Serializable]
public class PlayerWeaponUpgradeComparer
{
	public virtual int Invoke(PlayerWeaponUpgradeInfo trA, PlayerWeaponUpgradeInfo trB)
	{
		return PlayerSpecialWeaponGeneric.PlayerWeaponNameComparer(trA, trB);
	}
}
