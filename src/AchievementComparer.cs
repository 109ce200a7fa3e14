using System;
using System.Collections.Generic;

/// <summary>
/// Achievements by object name, ordinal and case-insensitive, the order in which the game sorts its
/// other child components (missions, upgrades, survival groups). Events are named after their id.
/// </summary>
[Serializable]
public class AchievementComparer : IComparer<Achievement>
{
	public AchievementComparer()
	{
	}

	public virtual int Invoke(Achievement trA, Achievement trB)
	{
		return string.Compare(trA.gameObject.name, trB.gameObject.name, StringComparison.OrdinalIgnoreCase);
	}

	public virtual int Compare(Achievement trA, Achievement trB)
	{
		return Invoke(trA, trB);
	}
}
