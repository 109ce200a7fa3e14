using System;

/// <summary>
/// Mission items in mission part order, as GuiMainMenu sorts them.
/// </summary>
[Serializable]
public class GuiMissionItemComparer
{
	public virtual int Invoke(GuiMissionItem trA, GuiMissionItem trB)
	{
		return GuiMainMenu.GuiMissionsOrderComparer(trA, trB);
	}
}
