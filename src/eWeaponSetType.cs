using System;

/// <summary>
/// Indexes WeaponSetList's three slots, named after the fields that fill them.
/// </summary>
[Serializable]
public enum eWeaponSetType
{
	WST_DEFAULT,
	WST_BIG_PLANE,
	WST_TANK
}
