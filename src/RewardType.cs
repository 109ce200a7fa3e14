using System;

/// <summary>
/// Indexes Reward.s_persistent_rewards (25 entries), so every value is below 25. Reward records and
/// saved keys use the names. The order is the one of Reward's own checks; RT_NONE (0) grants
/// nothing.
/// </summary>
[Serializable]
public enum RewardType
{
	RT_NONE,
	RT_COINS,
	RT_GEMS,
	RT_XP,
	RT_ENERGY,
	RT_ENERGY_MAX,
	RT_PLANE_REAL_MODEL_1,
	RT_PLANE_REAL_MODEL_2,
	RT_PLANE_REAL_MODEL_3,
	RT_FULL_GAME,
	RT_AMMO_SUPER_CANNON,
	RT_AMMO_TAIL_GUNNER,
	RT_AMMO_SHIELD,
	RT_AMMO_TIMEWARP,
	RT_PLANE_CORSAIR,
	RT_PLANE_MUSTANG,
	RT_PLANE_P38,
	RT_PLANE_P40_TIGER_SHARK,
	RT_PLANE_SPITFIRE,
	RT_PLANE_YAK,
	RT_PLANE_B17,
	RT_DOUBLE_COINS,
	RT_NO_ADS
}
