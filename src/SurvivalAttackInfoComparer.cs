using System;

/// <summary>
/// Survival attacks by the name of their object (the attack template's, else the trigger's),
/// ordinal and case-insensitive, like the groups.
/// </summary>
[Serializable]
public class SurvivalAttackInfoComparer
{
	public virtual int Invoke(SurvivalAttackInfo trA, SurvivalAttackInfo trB)
	{
		return string.Compare(trA.GetGameObjectName(), trB.GetGameObjectName(), StringComparison.OrdinalIgnoreCase);
	}
}
