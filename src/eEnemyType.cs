using System;

/// <summary>
/// What a kill or a stat counts: enemies and buildings, and the player's own stats (hits, coins,
/// score, distance...). Event records name it (Enum.Parse), so names matter. NONE (0) is the
/// default of an enemy field.
/// </summary>
[Serializable]
public enum eEnemyType
{
	NONE,
	ENEMY,
	GROUND_ENEMY,
	TURRET,
	BUILDING,
	PLAYER_HIT,
	HEALTH,
	STARS,
	COINS,
	SCORE,
	DISTANCE,
	MISSION_GOAL,
	CHALLENGE_PLAYED,
	CHALLENGE_SEND,
	FACEBOOK_FRIEND_INVITED
}
