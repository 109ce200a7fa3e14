// Stand-in for NGUI's UIKeyBinding (UI plug-in; not rebuilt): a key that clicks or selects its object, plus the game's pad-key flags.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	public enum Action
	{
		PressAndClick,
		Select
	}

	// The game's own additions, set once a frame by its input code (InputMy.UpdateMenuKeysState,
	// cleared by UpdateState/ClearState): the pad's A/B/X/Y keys went down this frame, and the
	// digital direction of its axes (-1, 0, 1).
	public static bool s_A_key_down;
	public static bool s_B_key_down;
	public static bool s_X_key_down;
	public static bool s_Y_key_down;
	public static int s_horizontal_axis_button;
	public static int s_vertical_axis_button;

	public KeyCode keyCode = KeyCode.None;
	public Action action = Action.PressAndClick;

	bool m_prev_down;

	// The key counts as down when the keyboard reports it or when the game's flag for that pad
	// button (A, B, X, Y = joystick buttons 0, 1, 2, 3) is set; only the first frame of a press acts.
	protected virtual void Update()
	{
		bool down = keyCode != KeyCode.None && (Input.GetKeyDown(keyCode) || PadFlag(keyCode));
		if (down && !m_prev_down)
		{
			if (action == Action.Select)
			{
				UICamera.selectedObjectLanvora = gameObject;
			}
			else
			{
				UICamera.Click(gameObject);
			}
		}
		m_prev_down = down;
	}

	static bool PadFlag(KeyCode key)
	{
		switch (key)
		{
			case KeyCode.JoystickButton0: return s_A_key_down;
			case KeyCode.JoystickButton1: return s_B_key_down;
			case KeyCode.JoystickButton2: return s_X_key_down;
			case KeyCode.JoystickButton3: return s_Y_key_down;
		}
		return false;
	}
}
