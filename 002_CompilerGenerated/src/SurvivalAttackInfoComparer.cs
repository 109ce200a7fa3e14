using System;
using System.Collections.Generic;

/// <summary>
/// Survival attacks by the name of their object (the attack template's, else the trigger's),
/// ordinal and case-insensitive, like the groups.
/// </summary>
[Serializable]
public class SurvivalAttackInfoComparer : IComparer<SurvivalAttackInfo>
{
	public SurvivalAttackInfoComparer()
	{
	}

	public virtual int Invoke(SurvivalAttackInfo trA, SurvivalAttackInfo trB)
	{
		return string.Compare(trA.GetGameObjectName(), trB.GetGameObjectName(), StringComparison.OrdinalIgnoreCase);
	}

	public virtual int Compare(SurvivalAttackInfo trA, SurvivalAttackInfo trB)
	{
		return Invoke(trA, trB);
	}
}
