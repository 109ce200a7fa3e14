using System;
using System.Collections.Generic;

/// <summary>
/// Survival attack groups by object name, as GameplaySurvival sorts them (this is their play
/// order).
/// </summary>
[Serializable]
public class SurvivalAttackGroupComparer : IComparer<SurvivalAttackGroup>
{
	public SurvivalAttackGroupComparer()
	{
	}

	public virtual int Invoke(SurvivalAttackGroup trA, SurvivalAttackGroup trB)
	{
		return GameplaySurvival.SurvivalAttackGroupNameComparer(trA, trB);
	}

	public virtual int Compare(SurvivalAttackGroup trA, SurvivalAttackGroup trB)
	{
		return Invoke(trA, trB);
	}
}
