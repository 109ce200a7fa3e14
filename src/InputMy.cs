/*
 * Gathers keyboard, mouse, gamepad and Android TV input into static state that game and menu code
 * poll each frame. UpdateState must run once per frame before the direction and menu queries. It
 * saves the previous digital axis states, turns each raw axis into -1, 0 or 1, and clears the
 * per-frame lock, so edge queries such as GetUpKey see only fresh transitions. Gamepad buttons are
 * looked up by eGamePadKeyType index in the active s_gamepad_keycode table. DetectJoysticks sets
 * s_controller_type from joystick names, and ClearState resets all shared state at once.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class InputMy : MonoBehaviour {
	/// <summary>
	/// Digital state of each axis this frame (-1, 0 or 1), written by UpdateState; indices 0 and 1
	/// read named Unity axes and index 2 is the d-pad built in GetAxisRaw.
	/// </summary>
	public static int[] s_axis_button_h = new int[4];
	public static int[] s_axis_button_v = new int[4];
	public static string[] s_axis_name_h = new string[4] { "Horizontal", "HorizontalJoystick", "HorizontalDPad", "HorizontalJoystick2" };
	public static string[] s_axis_name_v = new string[4] { "Vertical", "VerticalJoystick", "VerticalDPad", "VerticalJoystick2" };

	/// <summary>
	/// The previous frame's digital states, so GetAnyHorizontalAxisButton and
	/// GetAnyVerticalAxisButton report only a change into a direction.
	/// </summary>
	public static int[] s_axis_button_h_prev_state = new int[4];
	public static int[] s_axis_button_v_prev_state = new int[4];
	public static int s_trigger_left;
	public static int s_trigger_left_prev_state;
	public static int s_trigger_right;
	public static int s_trigger_right_prev_state;

	/// <summary>
	/// Named input buttons tried first by GetGamePadKey and GetGamePadKeyDown, only for
	/// eGamePadKeyType values below this array's length.
	/// </summary>
	public static string[] s_special_weapon_input_name = new string[] {
		"TailGunner",
		"swReserved",
		"Bomb",
		"SuperWeapon"
	};

	public static string[] s_gamepad_input_name = new string[] {
		"TailGunnerGamepad",
		"swReservedGamepad",
		"BombGamepad",
		"SuperWeaponGamepad",
		"swReservedGamepad",
		"swReservedGamepad",
		"swReservedGamepad",
		"swReservedGamepad",
		"BombGamepad1",
		"BombGamepad1",
		"BombGamepad2",
		"BombGamepad2",
		"GamePadPause",
		"GamePadPause"
	};

	/// <summary>
	/// Each table maps eGamePadKeyType, cast to int, to a KeyCode and keeps the same 14-entry
	/// layout. KeyCode.None marks a slot with no button, which the key queries skip; GetAxisRaw
	/// reads a Joystick4ButtonN entry in the d-pad slots as analog axis N+1 rather than as a
	/// button.
	/// </summary>
	public static KeyCode[] s_gamepad_keycode_mac_xbox360 = new KeyCode[] {
		KeyCode.JoystickButton19,
		KeyCode.JoystickButton18,
		KeyCode.JoystickButton16,
		KeyCode.JoystickButton17,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton8,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton13,
		KeyCode.JoystickButton14,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton10
	};

	public static KeyCode[] s_gamepad_keycode_mac_ps3 = new KeyCode[] {
		KeyCode.JoystickButton12,
		KeyCode.JoystickButton15,
		KeyCode.JoystickButton14,
		KeyCode.JoystickButton13,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton8,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton10,
		KeyCode.JoystickButton11,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton3
	};

	public static KeyCode[] s_gamepad_keycode_mac_ps4 = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.JoystickButton2,
		KeyCode.Joystick4Button6,
		KeyCode.Joystick4Button6,
		KeyCode.Joystick4Button7,
		KeyCode.Joystick4Button7,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton12
	};

	public static KeyCode[] s_gamepad_keycode_mac_SpeedlinkStrike = new KeyCode[] {
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton2,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button6,
		KeyCode.Joystick4Button6,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton8
	};

	public static KeyCode[] s_gamepad_keycode_mac_LogitechF310ModeD = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.JoystickButton2,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton8
	};

	public static KeyCode[] s_gamepad_keycode_mac_LogitechRumblePad2 = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.JoystickButton2,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton10,
		KeyCode.None
	};

	public static KeyCode[] s_gamepad_keycode_mac_MogaPro = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton2,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7
	};

	public static KeyCode[] s_gamepad_keycode_mac_SteelSeriesFree = new KeyCode[] {
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton11,
		KeyCode.JoystickButton12
	};

	public static KeyCode[] s_gamepad_keycode_mac_Generic = new KeyCode[] {
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton2,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button6,
		KeyCode.Joystick4Button6,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton8
	};

	public static KeyCode[] s_gamepad_keycode_win_xbox360 = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton2,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button6,
		KeyCode.Joystick4Button6,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton7
	};

	public static KeyCode[] s_gamepad_keycode_android = new KeyCode[] {
		KeyCode.JoystickButton3,
		KeyCode.JoystickButton2,
		KeyCode.JoystickButton0,
		KeyCode.JoystickButton1,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button4,
		KeyCode.Joystick4Button5,
		KeyCode.Joystick4Button5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton5,
		KeyCode.None,
		KeyCode.None,
		KeyCode.JoystickButton10,
		KeyCode.None
	};

	public static KeyCode[] s_gamepad_keycode_ios_mfi = new KeyCode[] {
		KeyCode.JoystickButton12,
		KeyCode.JoystickButton15,
		KeyCode.JoystickButton14,
		KeyCode.JoystickButton13,
		KeyCode.JoystickButton7,
		KeyCode.JoystickButton5,
		KeyCode.JoystickButton4,
		KeyCode.JoystickButton6,
		KeyCode.JoystickButton8,
		KeyCode.JoystickButton9,
		KeyCode.JoystickButton10,
		KeyCode.JoystickButton11,
		KeyCode.JoystickButton0,
		KeyCode.None
	};

	/// <summary>
	/// Active table for every key query; it starts as the same array object as the Android table,
	/// and DetectJoysticks does not change it.
	/// </summary>
	public static KeyCode[] s_gamepad_keycode = s_gamepad_keycode_android;
	/// <summary>
	/// Axis loops cover indices 0 to 2, and index 2 takes the d-pad path in GetAxisRaw.
	/// </summary>
	private static int s_axis_cnt = 3;

	/// <summary>
	/// Set by the first direction query that fires, so at most one of GetUpKey, GetDownKey,
	/// GetLeftKey and GetRightKey returns true between UpdateState or ClearState calls.
	/// </summary>
	private static bool s_locked = false;
	private static float s_last_mac_controller_check_time;

	/// <summary>
	/// Becomes true once an axis moves or a joystick is first detected.
	/// </summary>
	public static bool s_keys_or_gamepad;
	/// <summary>
	/// Start times of a held left mouse button and of a held bomb key, for the 0.5 second long
	/// press; 0 means no press is being timed.
	/// </summary>
	public static float s_left_mouse_down_time;
	public static float s_bomb_key_down_time;

	public static ControllerType s_controller_type = ControllerType.CT_NONE;
	public static bool s_controller_confirmed;
	private static ControllerType s_prev_controller_type = ControllerType.CT_NONE;

	public static bool s_forced_game_pause;

	public static string s_joystick_name;

	public virtual void Awake() {
		Object.DontDestroyOnLoad(gameObject);
	}

	// Android TV simulation
	public static bool s_android_mouse_right_down;
	public static bool s_android_mouse_right;
	public static bool s_android_key_enter_down;

	// called from sendMessage
	public virtual System.Collections.IEnumerator OnAndroidMouseRightDown(string _result) {
		// The down flag lasts one frame: the coroutine clears it when it resumes after yield
		// return null, while s_android_mouse_right stays true until OnAndroidMouseRightUp.
		s_android_mouse_right_down = true;
		s_android_mouse_right = true;
		yield return null;
		s_android_mouse_right_down = false;
	}

	// called from sendMessage
	public virtual void OnAndroidMouseRightUp(string _result) {
		// Clears the down flag as well, so a release that arrives before the down coroutine
		// resumes still ends the press.
		s_android_mouse_right = false;
		s_android_mouse_right_down = false;
	}

	// called from sendMessage
	public virtual System.Collections.IEnumerator OnAndroidKeyEnterDown(string _result) {
		s_android_key_enter_down = true;
		yield return null;
		s_android_key_enter_down = false;
	}

	/// <summary>
	/// Uses the same keys as GetBombKeyDown plus keypad Enter, but without the direct
	/// JoystickButton4 and JoystickButton5 checks.
	/// </summary>
	public static bool GetAcceptKey() {
		return
			Input.GetKeyDown(KeyCode.LeftAlt) ||
			Input.GetKeyDown(KeyCode.RightAlt) ||
			Input.GetKeyDown(KeyCode.LeftControl) ||
			Input.GetKeyDown(KeyCode.RightControl) ||
			Input.GetKeyDown(KeyCode.Space) ||
			Input.GetKeyDown(KeyCode.Return) ||
			Input.GetKeyDown(KeyCode.KeypadEnter) ||
			GetGamePadKeyDown((int)eGamePadKeyType.GKT_BOMB);
	}

	public static bool GetCancelKey() {
		return
			Input.GetKeyDown(KeyCode.Escape) ||
			GetGamePadKeyDown((int)eGamePadKeyType.GKT_SUPER_WEAPON);
	}

	/// <summary>
	/// Operators group as (named button pressed) || (mapped key not None and pressed). Indices of 4
	/// and above skip the named-button test. The index must lie within the 14-entry
	/// s_gamepad_keycode table or the lookup throws.
	/// </summary>
	public static bool GetGamePadKeyDown(int _game_pad_key_type) {
		return
			(_game_pad_key_type < s_special_weapon_input_name.Length) && Input.GetButtonDown(InputMy.s_special_weapon_input_name[_game_pad_key_type]) ||
			s_gamepad_keycode[_game_pad_key_type] != KeyCode.None && Input.GetKeyDown(s_gamepad_keycode[_game_pad_key_type]);
	}

	public static bool GetGamePadKey(int _game_pad_key_type) {
		return
			(_game_pad_key_type < s_special_weapon_input_name.Length) && Input.GetButton(InputMy.s_special_weapon_input_name[_game_pad_key_type]) ||
			s_gamepad_keycode[_game_pad_key_type] != KeyCode.None && Input.GetKey(s_gamepad_keycode[_game_pad_key_type]);
	}

	public static bool GetPauseControllerButton() {
		// Reads JoystickButton10 directly, whatever the active mapping table holds.
		return Input.GetKeyDown(KeyCode.JoystickButton10);
	}

	/// <summary>
	/// Besides the mapped bomb button, JoystickButton4 and JoystickButton5 count directly on any
	/// controller.
	/// </summary>
	public static bool GetBombKeyDown() {
		return
			Input.GetKeyDown(KeyCode.LeftAlt) ||
			Input.GetKeyDown(KeyCode.RightAlt) ||
			Input.GetKeyDown(KeyCode.LeftControl) ||
			Input.GetKeyDown(KeyCode.RightControl) ||
			Input.GetKeyDown(KeyCode.Space) ||
			Input.GetKeyDown(KeyCode.Return) ||
			GetGamePadKeyDown((int)eGamePadKeyType.GKT_BOMB) ||
			Input.GetKeyDown(KeyCode.JoystickButton4) || Input.GetKeyDown(KeyCode.JoystickButton5);
	}

	public static bool GetBombKey() {
		return
			Input.GetKey(KeyCode.LeftAlt) ||
			Input.GetKey(KeyCode.RightAlt) ||
			Input.GetKey(KeyCode.LeftControl) ||
			Input.GetKey(KeyCode.RightControl) ||
			Input.GetKey(KeyCode.Space) ||
			Input.GetKey(KeyCode.Return) ||
			GetGamePadKey((int)eGamePadKeyType.GKT_BOMB) ||
			Input.GetKey(KeyCode.JoystickButton4) || Input.GetKey(KeyCode.JoystickButton5);
	}

	/// <summary>
	/// Values at or above the named-input count return false before the switch. Only two slots
	/// respond, both as presses this frame: WSI_TIMEWARP uses the super weapon button and
	/// WSI_ROCKET uses the bomb button.
	/// </summary>
	public static bool GetSpecialWeaponKey(eWeaponSlotInput _weapon_slot_input) {
		if (((int)_weapon_slot_input) >= InputMy.s_special_weapon_input_name.Length)
			return false;

		switch (_weapon_slot_input) {
		case eWeaponSlotInput.WSI_TIMEWARP:
		case eWeaponSlotInput.WSI_ROCKET:
			return (_weapon_slot_input == eWeaponSlotInput.WSI_TIMEWARP && GetGamePadKeyDown((int)eGamePadKeyType.GKT_SUPER_WEAPON)) ||
				(_weapon_slot_input == eWeaponSlotInput.WSI_ROCKET && GetGamePadKeyDown((int)eGamePadKeyType.GKT_BOMB));
		default:
			return false;
		}
	}

	/// <summary>
	/// True while the bomb key is held and no long press is being timed, which includes the frames
	/// after GetSelectWeaponKeyDown has fired and reset the timer.
	/// </summary>
	public static bool GetSelectWeaponKey() {
		return s_bomb_key_down_time == 0 && GetBombKey();
	}

	/// <summary>
	/// Long-press detector that must be polled every frame to advance. A new press stores the time.
	/// If the key is still held more than 0.5 s later, it returns true once and resets to 0, and a
	/// release also resets. Example: a press at 10.0 is still held at 10.6, so 10.5 &lt; 10.6
	/// fires.
	/// </summary>
	public static bool GetSelectWeaponKeyDown() {
		if (GetBombKeyDown()) {
			s_bomb_key_down_time = Time.realtimeSinceStartup;
		} else if (s_bomb_key_down_time != 0 && GetBombKey()) {
			if (s_bomb_key_down_time + 0.5f < Time.realtimeSinceStartup) {
				s_bomb_key_down_time = 0;
				return true;
			}
		} else if (!GetBombKey()) {
			s_bomb_key_down_time = 0;
		}

		return false;
	}

	/// <summary>
	/// Applies the same 0.5 s long press to the left mouse button, counted only when
	/// PlatformUtils.GetTouchFingerId returns -1 and skipped entirely while
	/// PlatformUtils.s_has_spen is set.
	/// </summary>
	public static bool GetSelectWeaponMouseDown() {
		if (!PlatformUtils.s_has_spen) {
			if (Input.GetMouseButtonDown(0) && PlatformUtils.GetTouchFingerId() == -1) {
				s_left_mouse_down_time = Time.realtimeSinceStartup;
			} else if (s_left_mouse_down_time != 0 && Input.GetMouseButton(0) && PlatformUtils.GetTouchFingerId() == -1) {
				if (s_left_mouse_down_time + 0.5f < Time.realtimeSinceStartup) {
					s_left_mouse_down_time = 0;
					return true;
				}
			} else if (Input.GetMouseButtonUp(0)) {
				s_left_mouse_down_time = 0;
			}
		}

		return false;
	}

	public static bool GetSelectWeaponMouse() {
		// Held left button with no long press being timed, under the same s_has_spen and touch id
		// conditions.
		return (!PlatformUtils.s_has_spen) && s_left_mouse_down_time == 0 && Input.GetMouseButton(0) && PlatformUtils.GetTouchFingerId() == -1;
	}

	/// <summary>
	/// GetAnyVerticalAxisButton reports 1 only on the frame an axis first moves up, so holding the
	/// stick does not repeat.
	/// </summary>
	public static bool GetUpKey() {
		if (!s_locked && GetAnyVerticalAxisButton() == 1) {
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetDownKey() {
		if (!s_locked && GetAnyVerticalAxisButton() == -1) {
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetLeftKey() {
		if (!s_locked && GetAnyHorizontalAxisButton() == -1) {
			s_locked = true;
			return true;
		}
		return false;
	}

	public static bool GetRightKey() {
		if (!s_locked && GetAnyHorizontalAxisButton() == 1) {
			s_locked = true;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Resets every piece of shared input state, including Unity's axes and the UI key flags, so
	/// stale presses or held directions do not carry into the next screen. It also restarts the
	/// one-second joystick check timer.
	/// </summary>
	public static void ClearState() {
		Input.ResetInputAxes();

		s_locked = false;
		s_forced_game_pause = false;

		UIKeyBinding.s_A_key_down = false;
		UIKeyBinding.s_B_key_down = false;
		UIKeyBinding.s_Y_key_down = false;
		UIKeyBinding.s_X_key_down = false;
		UIKeyBinding.s_horizontal_axis_button = 0;
		UIKeyBinding.s_vertical_axis_button = 0;

		for (int i = 0; i < s_axis_cnt; ++i) {
			s_axis_button_h_prev_state[i] = 0;
			s_axis_button_v_prev_state[i] = 0;
			s_axis_button_h[i] = 0;
			s_axis_button_v[i] = 0;
		}

		s_trigger_left = 0;
		s_trigger_left_prev_state = 0;
		s_trigger_right = 0;
		s_trigger_right_prev_state = 0;

		GUIMy.s_locked = false;

		s_last_mac_controller_check_time = Time.realtimeSinceStartup;

		s_left_mouse_down_time = 0;
		s_bomb_key_down_time = 0;

		if (s_controller_type == ControllerType.CT_MOGA)
			MogaController.ClearState();
	}

	/// <summary>
	/// It unlocks the direction queries, clears the UI flags that UpdateMenuKeysState sets, and
	/// recomputes the digital axes.
	/// </summary>
	public static void UpdateState() {
		s_locked = false;

		UIKeyBinding.s_A_key_down = false;
		UIKeyBinding.s_B_key_down = false;
		UIKeyBinding.s_Y_key_down = false;
		UIKeyBinding.s_X_key_down = false;
		UIKeyBinding.s_horizontal_axis_button = 0;
		UIKeyBinding.s_vertical_axis_button = 0;

		if (s_controller_type == ControllerType.CT_MOGA)
			MogaController.UpdateState();

		float v;
		for (int i = 0; i < s_axis_cnt; ++i) {
			// Copying the old state first is what lets the Any*AxisButton methods detect
			// transitions.
			s_axis_button_h_prev_state[i] = s_axis_button_h[i];
			s_axis_button_v_prev_state[i] = s_axis_button_v[i];

			// A value beyond 0.5 in either direction becomes 1 or -1, and anything else becomes 0:
			// 0.7 gives 1, -0.3 gives 0, -0.9 gives -1.
			v = GetAxisRaw(i, AxisType.AT_VERTICAL);
			if (Mathf.Abs(v) > 0.5f) {
				s_axis_button_v[i] = v > 0 ? 1 : -1;
			} else {
				s_axis_button_v[i] = 0;
			}

			v = GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (Mathf.Abs(v) > 0.5f) {
				s_axis_button_h[i] = v > 0 ? 1 : -1;
			} else {
				s_axis_button_h[i] = 0;
			}

			// The first axis movement marks input as keys or gamepad and runs an immediate
			// joystick check instead of waiting for the periodic one.
			if (!s_keys_or_gamepad && (s_axis_button_h[i] != 0 || s_axis_button_v[i] != 0)) {
				s_keys_or_gamepad = true;
				DetectJoysticks();
			}
		}

		s_trigger_left_prev_state = s_trigger_left;
		s_trigger_right_prev_state = s_trigger_right;

		if (Time.realtimeSinceStartup - s_last_mac_controller_check_time > 1.0f) {
			s_last_mac_controller_check_time = Time.realtimeSinceStartup;
			DetectJoysticks();
		}

		if (s_prev_controller_type != s_controller_type) {
			s_prev_controller_type = s_controller_type;
			GuiHud.UpdateControllerButtons();
		}
	}

	/// <summary>
	/// Run this after UpdateState, which clears these flags, or the values set here are wiped.
	/// </summary>
	public static void UpdateMenuKeysState() {
		UIKeyBinding.s_A_key_down = InputMy.GetAcceptKey();
		UIKeyBinding.s_B_key_down = InputMy.GetCancelKey();
		UIKeyBinding.s_Y_key_down = InputMy.GetGamePadKeyDown((int)eGamePadKeyType.GKT_TAIL_GUNNER);
		UIKeyBinding.s_X_key_down = InputMy.GetGamePadKeyDown((int)eGamePadKeyType.GKT_SW_RESERVED);
		UIKeyBinding.s_horizontal_axis_button = InputMy.GetAnyHorizontalAxisButton();
		UIKeyBinding.s_vertical_axis_button = InputMy.GetAnyVerticalAxisButton();
	}

	/// <summary>
	/// Only a change away from CT_NONE is decided here. With a joystick present it assumes
	/// CT_XBOX360, switching to a confirmed CT_PS3 when the lower-cased first name contains
	/// "playstation(r)3". With no joystick names, any type except CT_ANDROID_TV drops to CT_NONE
	/// and loses confirmation.
	/// </summary>
	public static void DetectJoysticks() {
		if (Input.GetJoystickNames().Length > 0) {	// joystick present
			if (s_controller_type == ControllerType.CT_NONE) {
				s_keys_or_gamepad = true;
				s_controller_type = ControllerType.CT_XBOX360;
				s_joystick_name = Input.GetJoystickNames()[0].ToLower();

				if (s_joystick_name.IndexOf("playstation(r)3") != -1) {
					s_controller_type = ControllerType.CT_PS3;
					s_controller_confirmed = true;
				}
			}
		} else {
			if (s_controller_type != ControllerType.CT_NONE && s_controller_type != ControllerType.CT_ANDROID_TV) {
				s_controller_confirmed = false;
				s_controller_type = ControllerType.CT_NONE;
			}
		}
	}

	public static bool IsScreenSaverEnabled() {
		return s_controller_type != ControllerType.CT_MOGA;
	}

	/// <summary>
	/// Returns the first axis, in index order, whose digital state became nonzero this frame, or 0
	/// if none did. A change from 0 to -1 on axis 1 gives -1, but a hold at 1 gives nothing.
	/// </summary>
	public static int GetAnyHorizontalAxisButton() {
		for (int i = 0; i < s_axis_cnt; ++i) {
			if (s_axis_button_h[i] != 0 && s_axis_button_h_prev_state[i] != s_axis_button_h[i]) {
				return s_axis_button_h[i];
			}
		}

		return 0;
	}

	public static int GetAnyVerticalAxisButton() {
		for (int i = 0; i < s_axis_cnt; ++i) {
			if (s_axis_button_v[i] != 0 && s_axis_button_v_prev_state[i] != s_axis_button_v[i]) {
				return s_axis_button_v[i];
			}
		}

		return 0;
	}

	/// <summary>
	/// Returns the strongest raw value across the axes with its sign: -0.8 on one axis and 0.5 on
	/// another gives -0.8, and a tie keeps the earlier axis.
	/// </summary>
	public static float GetVerticalAxisRaw() {
		float r = 0;
		float t;
		for (int i = 0; i < s_axis_cnt; ++i) {
			t = GetAxisRaw(i, AxisType.AT_VERTICAL);
			if (Mathf.Abs(t) > Mathf.Abs(r))
				r = t;
		}
		return r;
	}

	public static float GetHorizontalAxisRaw() {
		float r = 0;
		float t;
		for (int i = 0; i < s_axis_cnt; ++i) {
			t = GetAxisRaw(i, AxisType.AT_HORIZONTAL);
			if (Mathf.Abs(t) > Mathf.Abs(r))
				r = t;
		}
		return r;
	}

	/// <summary>
	/// Axis index 2 is built from four consecutive mapping slots starting at GKT_DPAD_X; other
	/// indices read the named Unity axes. With KeyCode.None in the GKT_DPAD_X slot, the d-pad
	/// always reads 0.
	/// </summary>
	public static float GetAxisRaw(int _axis_ix, AxisType _axis_type) {
		float r = 0;

		if (_axis_ix == 2) {
			if (s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X] != KeyCode.None) {
				if (_axis_type == AxisType.AT_HORIZONTAL) {
					// A Joystick4ButtonN code here stands for analog axis N+1: Joystick4Button5
					// gives n = 5, then 6, so "Axis6" is read.
					if (s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X] >= KeyCode.Joystick4Button0 && s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X] <= KeyCode.Joystick4Button19) {
						int n = (int)s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X] - (int)KeyCode.Joystick4Button0; // dpad analog axis are not mapped, calculate axis number from button number
						n++;
						r = Input.GetAxisRaw("Axis" + n);
					} else {
						// Digital d-pad: the slot after GKT_DPAD_X means 1 and GKT_DPAD_X itself
						// means -1, and 1 wins if both are held.
						if (Input.GetKey(s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 1])) {
							r = 1;
						} else if (Input.GetKey(s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X])) {
							r = -1;
						}
					}
				} else {
					if (s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 2] >= KeyCode.Joystick4Button0 && s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 2] <= KeyCode.Joystick4Button19) {
						int n = (int)s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 2] - (int)KeyCode.Joystick4Button0; // dpad analog axis are not mapped, calculate axis number from button number
						n++;
						r = -Input.GetAxisRaw("Axis" + n);
					} else {
						// Slot +2 gives 1 and slot +3 gives -1, with +2 winning if both are held;
						// the analog test above checks slot +2, not GKT_DPAD_X.
						if (Input.GetKey(s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 2])) {
							r = 1;
						} else if (Input.GetKey(s_gamepad_keycode[(int)eGamePadKeyType.GKT_DPAD_X + 3])) {
							r = -1;
						}
					}
				}
			}
		} else {
			r = Input.GetAxisRaw(_axis_type == AxisType.AT_HORIZONTAL ? s_axis_name_h[_axis_ix] : s_axis_name_v[_axis_ix]);
		}

		return r;
	}

	public static bool CanHaveMouse() {
		return true;
	}

	/// <summary>
	/// Returns the enum name, except for CTRL_KEYBOARD_OR_JOYSTICK. That case becomes Keyboard with
	/// no controller, otherwise Shield or Android_TV by device flag in that order, otherwise the
	/// controller type's name.
	/// </summary>
	public static string GetControllsName(eControllsType _controlls_type) {
		string r = _controlls_type.ToString();
		if (_controlls_type == eControllsType.CTRL_KEYBOARD_OR_JOYSTICK) {
			if (s_controller_type == ControllerType.CT_NONE) {
				r = "Keyboard";
			} else {
				if (globals.s_nvidia_shield) {
					r = "Shield";
				} else if (globals.s_android_tv) {
					r = "Android_TV";
				} else {
					r = s_controller_type.ToString();
				}
			}
		}

		return r;
	}
}
