// Stand-in for NGUI's UIKeyBinding (UI plug-in; not rebuilt): the game's pad-key flags.
using UnityEngine;

public class UIKeyBinding : MonoBehaviour
{
	// The game's own additions, set once a frame by its input code (InputMy.UpdateMenuKeysState,
	// cleared by UpdateState/ClearState): the pad's A/B/X/Y keys went down this frame, and the
	// digital direction of its axes (-1, 0, 1).
	public static bool s_A_key_down;
	public static bool s_B_key_down;
	public static bool s_X_key_down;
	public static bool s_Y_key_down;
	public static int s_horizontal_axis_button;
	public static int s_vertical_axis_button;
}
