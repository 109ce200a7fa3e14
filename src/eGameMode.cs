using System;

/// <summary>
/// Stored as the int globals.s_game_mode. GuiMainMenu sets 0 for arcade and 1 for the survival
/// mission, and gui_pause_menu shows mode 0 as "Arcade" and any other as "Survival".
/// </summary>
[Serializable]
public enum eGameMode
{
	GM_ARCADE,
	GM_SURVIVE,
	GM_CAMPAIGN
}
