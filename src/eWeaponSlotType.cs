using System;

/// <summary>
/// The weapon slots of a plane, in the order PlayerPlaneModel lists them. Saved keys use the names.
/// </summary>
[Serializable]
public enum eWeaponSlotType
{
	WST_MAIN,
	WST_ACTIVE,
	WST_PASIVE,
	WST_SIDE_PLANES,
	WST_OTHER
}
