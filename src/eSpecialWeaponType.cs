using System;

/// <summary>
/// PlayerSpecialWeapon gives type n the flag bit n of a long, so every value stays below 64, and
/// its fixed flags decide three numbers: SW_FLAG_TIMEWARP is bit 0 (TIMEWARP 0), SW_FLAG_SHIELD bit
/// 3 (SHIELD 3) and SW_FLAG_TAIL_GUNNER bit 24 (TAIL_GUNNER 24). Saved keys use the names.
/// </summary>
[Serializable]
public enum eSpecialWeaponType
{
	SW_TIMEWARP = 0,
	SW_HEALTH = 1,
	SW_MAGNET = 2,
	SW_SHIELD = 3,
	SW_BOMB,
	SW_MAIN_CANNON,
	SW_SUPER_CANNON,
	SW_CANNON_CORSAIR,
	SW_ROCKETS_CORSAIR,
	SW_FLAMETHROWER,
	SW_LASER,
	SW_LASER_ARC,
	SW_RTYPE,
	SW_DISCHARGE,
	SW_SPHERE,
	SW_ALT_CORSAIR,
	SW_ALT_P38,
	SW_ALT_P40,
	SW_ALT_RTYPE,
	SW_ALT_YAK,
	// 20 to 23 have no name.
	SW_TAIL_GUNNER = 24,
	// No weapon; it never gets a flag.
	SW_NONE
}
