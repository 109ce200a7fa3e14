using System;

/// <summary>
/// A game function's index into InputMy's pad tables (s_gamepad_keycode_*, 14 entries, and
/// s_special_weapon_input_name, 4 entries). It names the same indices as GamePadKeyType, which
/// names them by button: TailGunner, swReserved, Bomb and SuperWeapon are the first four input
/// names, and the d-pad starts at GKT_DPAD_X, read with the three entries after it.
/// </summary>
[Serializable]
public enum eGamePadKeyType
{
	GKT_TAIL_GUNNER = (int)GamePadKeyType.Y_TRIANGLE,
	GKT_SW_RESERVED = (int)GamePadKeyType.X_SQUARE,
	GKT_BOMB = (int)GamePadKeyType.A_CROSS,
	GKT_SUPER_WEAPON = (int)GamePadKeyType.B_CIRCLE,
	GKT_DPAD_X = (int)GamePadKeyType.DPAD_LEFT
}
