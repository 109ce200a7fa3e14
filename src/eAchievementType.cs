using System;

/// <summary>
/// Where an achievement comes from: a mission, the global list, an event record or a score goal.
/// </summary>
[Serializable]
public enum eAchievementType
{
	AT_MISSION,
	AT_GLOBAL,
	AT_EVENT,
	AT_SCORE_MP_GOAL
}
