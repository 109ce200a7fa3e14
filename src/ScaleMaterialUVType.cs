using System;

/// <summary>
/// Which texture coordinate a laser stretches with its length. WeaponLaser scales U for SM_U and V
/// for any other value but SM_None.
/// </summary>
[Serializable]
public enum ScaleMaterialUVType
{
	SM_None,
	SM_U,
	SM_V
}
