using System;

/// <summary>
/// Mission parts by object name, as Missions sorts them (this sets the unlock order).
/// </summary>
[Serializable]
public class MissionPartDataComparer
{
	public virtual int Invoke(MissionPartData trA, MissionPartData trB)
	{
		return Missions.MissionsOrderComparer(trA, trB);
	}
}
