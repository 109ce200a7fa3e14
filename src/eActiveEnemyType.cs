using System;

/// <summary>
/// Which side and kind of unit a turret or a homing weapon looks for.
/// </summary>
[Serializable]
public enum eActiveEnemyType
{
	AET_ENEMY_AIR,
	AET_ENEMY_ALL,
	AET_PLAYER,
	AET_PLAYER_AIR,
	AET_PLAYER_GROUND
}
