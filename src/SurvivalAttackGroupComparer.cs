using System;

/// <summary>
/// Survival attack groups by object name, as GameplaySurvival sorts them (this is their play
/// order).
/// </summary>
[Serializable]
public class SurvivalAttackGroupComparer
{
	public virtual int Invoke(SurvivalAttackGroup trA, SurvivalAttackGroup trB)
	{
		return GameplaySurvival.SurvivalAttackGroupNameComparer(trA, trB);
	}
}
