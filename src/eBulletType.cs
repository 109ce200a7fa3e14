using System;

/// <summary>
/// Indexes BulletSet's two arrays of 27 slots, so every value is 0 to 26. The 27 names that
/// BulletSet fills (managers, then particle emitters) take one slot each. BULLET_NONE shares slot 0
/// with BULLET_PLAYER_BULLET: both slots stay empty in both arrays, so a weapon of either type gets
/// no bullet from the set.
/// </summary>
[Serializable]
public enum eBulletType
{
	BULLET_PLAYER_BULLET = 0,
	BULLET_NONE = BULLET_PLAYER_BULLET,
	BULLET_ROCKET = 1,
	BULLET_ROCKET_FOLLOW,
	BULLET_ROCKET_FOLLOW_DELAY,
	BULLET_ROCKET_2,
	BULLET_ROCKET_2_FOLLOW,
	BULLET_ROCKET_2_FOLLOW_DELAY,
	BULLET_ROCKET_3,
	BULLET_ROCKET_3_FOLLOW,
	BULLET_ROCKET_3_FOLLOW_DELAY,
	BULLET_ROCKET_3_EXPLOSIVE,
	BULLET_ROCKET_BALLISTIC,
	BULLET_FOLLOW,
	BULLET_FLAK,
	BULLET_TANK,
	// Particle bullets.
	BULLET_9MM,
	BULLET_18MM,
	BULLET_RED,
	BULLET_BLUE,
	BULLET_YELLOW_2_SMALL,
	BULLET_YELLOW_2_BIG,
	BULLET_RED_2_SMALL,
	BULLET_RED_2_BIG,
	BULLET_BLUE_2_SMALL,
	BULLET_BLUE_2_BIG,
	BULLET_GREEN_2_SMALL,
	// 26, the last slot.
	BULLET_GREEN_2_BIG
}
