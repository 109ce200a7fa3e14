using System;

/// <summary>
/// The screens of gui_pause_menu, in the order its switch lists them.
/// </summary>
[Serializable]
public enum ePauseMenuType
{
	PAUSE_MENU_MAIN,
	PAUSE_MENU_CONFIRM_EXIT,
	PAUSE_MENU_SETTINGS,
	PAUSE_MENU_DEBUG_QUALITY
}
