using System;
using System.Collections.Generic;

/// <summary>
/// Mission parts by object name, as Missions sorts them (this sets the unlock order).
/// </summary>
[Serializable]
public class MissionPartDataComparer : IComparer<MissionPartData>
{
	public MissionPartDataComparer()
	{
	}

	public virtual int Invoke(MissionPartData trA, MissionPartData trB)
	{
		return Missions.MissionsOrderComparer(trA, trB);
	}

	public virtual int Compare(MissionPartData trA, MissionPartData trB)
	{
		return Invoke(trA, trB);
	}
}
