using System;
using System.Collections.Generic;

/// <summary>
/// Mission items in mission part order, as GuiMainMenu sorts them.
/// </summary>
[Serializable]
public class GuiMissionItemComparer : IComparer<GuiMissionItem>
{
	public GuiMissionItemComparer()
	{
	}

	public virtual int Invoke(GuiMissionItem trA, GuiMissionItem trB)
	{
		return GuiMainMenu.GuiMissionsOrderComparer(trA, trB);
	}

	public virtual int Compare(GuiMissionItem trA, GuiMissionItem trB)
	{
		return Invoke(trA, trB);
	}
}
