using System;

/// <summary>
/// Stored as the int globals.s_difficulty and as one digit of MissionPart's encoded id.
/// ObjectActivationFilter reads 0, 1 and 2 as easy, medium and hard.
/// </summary>
[Serializable]
public enum eDifficulty
{
	EASY,
	MEDIUM,
	HARD
}
