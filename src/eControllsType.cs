using System;

/// <summary>
/// Stored as the int player_controller.s_controlls_type. 0 is the default of that int and
/// CTRL_TOUCH the default of the type in use, so touch is 0. gui_victory_level polls iCade for 3,
/// and standalone builds force 4, the keyboard/joystick steering. The others follow by sense.
/// CTRL_ICADE is the value gui_pause_menu used to call ControlType.ControlType_ICADE.
/// </summary>
[Serializable]
public enum eControllsType
{
	CTRL_TOUCH,
	CTRL_TILT,
	CTRL_RELATIVE,
	CTRL_ICADE,
	CTRL_KEYBOARD_OR_JOYSTICK,
	CTRL_MOUSE,
	CTRL_JOYPAD
}
