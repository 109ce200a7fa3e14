using System;

/// <summary>
/// Stored as the int globals.s_gameplay_type. The code sets 0 for flying and 1 for the tail gunner,
/// and reads 1 as the tail gunner. The other values follow.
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
