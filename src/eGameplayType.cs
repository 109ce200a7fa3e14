using System;

/// <summary>
/// Stored as the int globals.s_gameplay_type: 0 while flying, 1 in the tail gunner's seat (the
/// values the game's code always used for them). The other values follow.
/// </summary>
[Serializable]
public enum eGameplayType
{
	FLIGHT,
	TAIL_GUNNER,
	LAND,
	BONUS_STAGE,
	TUTORIAL
}
