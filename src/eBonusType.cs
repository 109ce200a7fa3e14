using System;

/// <summary>
/// BonusData keeps the type as an int that indexes BonusParticler's tables (27 texture offsets, the
/// particle colours and the pick-up effects). With half coins, types 7 to 10 use the effect slots
/// 23 to 26, so BONUS_COIN_10..200 are 7..10. Every type that BonusManager emits (coins, health,
/// weapon, life, points, star, gem) has a texture offset: 0 to 15 and 22. BONUS_COIN (4) shares the
/// coin sprite with 7..10. The rest keep an order by sense.
/// </summary>
[Serializable]
public enum eBonusType
{
	BONUS_NONE,
	BONUS_HEALTH,
	BONUS_POINTS,
	BONUS_LIFE,
	BONUS_COIN,
	BONUS_WEAPON,
	BONUS_BOMB,
	BONUS_COIN_10,
	BONUS_COIN_50,
	BONUS_COIN_100,
	BONUS_COIN_200,
	BONUS_STAR,
	BONUS_SW_ROCKETS,
	BONUS_SW_TIMEWARP,
	BONUS_SW_SHIELD,
	BONUS_SW_LIGHTING,
	// Boss and ground types are turned into other types before a pickup is emitted.
	BONUS_BOSS_5,
	BONUS_BOSS_10,
	BONUS_GROUND_COIN_10,
	BONUS_GROUND_COIN_50,
	BONUS_GROUND_COIN_100,
	BONUS_GROUND_COIN_200,
	// 22 has its own texture offset in BonusParticler.
	BONUS_GEM,
	// Resolved by BonusManager into a concrete type, never emitted.
	BONUS_RANDOM
}
