using System;

/// <summary>
/// Where a hit decal sits. DECAL_NORMAL (0) is the default of DecalInfo.decal_type.
/// </summary>
[Serializable]
public enum eDecalType
{
	DECAL_NORMAL,
	DECAL_CORNER,
	DECAL_ROOF
}
