using System;

/// <summary>
/// Flags of the main menu that outlive it: set when the menu first comes up and read by the
/// levels, which behave differently when started without the menu.
/// </summary>
public static class gui_main_menu
{
	/// <summary>
	/// True once the main menu has been up in this session (GuiMainMenu.Awake); stays true.
	/// </summary>
	[NonSerialized]
	public static bool s_initialized = false;
	/// <summary>
	/// The menu is being returned to after the game was played to its end.
	/// </summary>
	[NonSerialized]
	public static bool s_game_over = false;

	/// <summary>
	/// Index of the last unlocked campaign part in unlock order, -1 when none.
	/// </summary>
	public static int s_mission_unlocked_ix
	{
		get { return Missions.GetUnlockedMissionPartIx(); }
	}
}
