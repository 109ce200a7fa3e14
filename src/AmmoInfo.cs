using System;
using UnityEngine;
using VelvoNia.Wrappers;

/// <summary>
/// Ammo of one ammo-using weapon, listed in PlayerInventory.ammo_info_list. The count is saved in
/// the cloud prefs beside the weapon's upgrade, under the weapon's name.
/// </summary>
[Serializable]
public class AmmoInfo
{
	public eSpecialWeaponType weapon_type = eSpecialWeaponType.SW_NONE;
	public int ammo;
	public int max_ammo;

	private string GetSaveKey()
	{
		// e.g. "plane_v10_SW_TAIL_GUNNER_ammo"
		return PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_ammo";
	}

	public virtual void SaveState()
	{
		if (weapon_type != eSpecialWeaponType.SW_NONE)
			CloudPrefsWrapper.SetInt(GetSaveKey(), ammo);
	}

	/// <summary>
	/// Without a saved count the current one stays. A saved count is kept within 0..max_ammo.
	/// </summary>
	public virtual void LoadState()
	{
		if (weapon_type != eSpecialWeaponType.SW_NONE)
			ammo = Mathf.Clamp(CloudPrefsWrapper.GetInt(GetSaveKey(), ammo), 0, max_ammo);
	}

	public virtual void ClearSavedState()
	{
		if (weapon_type != eSpecialWeaponType.SW_NONE)
			CloudPrefsWrapper.DeleteKey(GetSaveKey());
	}
}
