using System;

/// <summary>
/// Physics layers that DecalSet.GetDecalInfo takes as an int. Trees are on layer 17, the only layer
/// that the wind zones touch (z_wind_zones).
/// </summary>
[Serializable]
public enum eDecalIx
{
	Tree1 = 17
}
