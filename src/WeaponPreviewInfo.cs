/*
 * Serializable weapon slot type, WST_ACTIVE by default, plus a weapon index.
 */
using System;

[Serializable]
public class WeaponPreviewInfo
{
	public eWeaponSlotType slot_type;

	public int weapon_ix;

	public WeaponPreviewInfo()
	{
		slot_type = eWeaponSlotType.WST_ACTIVE;
	}
}
