using System;

/// <summary>
/// Where a weapon aims. CANNON follows the cannon transform; WEAPON_DEFINED lets the weapon choose
/// between the player and the camera.
/// </summary>
[Serializable]
public enum ShootDirectionType
{
	CANNON,
	SHOOT_TO_PLAYER,
	SHOOT_TO_CAMERA,
	WEAPON_DEFINED
}
