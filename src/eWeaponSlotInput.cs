using System;

/// <summary>
/// The input of an active weapon slot. PlayerPlaneModel.HandleInput passes (eWeaponSlotInput)(ai -
/// 1) for active slot ai, and slot 1 is the super cannon, so WSI_TIMEWARP (the super weapon button)
/// is 0 and WSI_ROCKET (the bomb button) 1. InputMy.GetSpecialWeaponKey maps only these two.
/// </summary>
[Serializable]
public enum eWeaponSlotInput
{
	WSI_TIMEWARP,
	WSI_ROCKET,
	WSI_WEAPON_1_2,
	WSI_NONE
}
