// Stand-in helper (not an NGUI type): puts the NGUI stand-ins' static state back to its start values, for Engine.Reset.
internal static class NGUIState
{
	internal static void Reset()
	{
		UICamera.s_list.Clear();
		UICamera.s_current_camera = null;
		UICamera.s_selected = null;
		UICamera.s_blink_widget = null;
		UICamera.s_blink_alpha = 0f;
		UICamera.s_prev_submit = false;
		UICamera.current = null;
		UICamera.lastHit = new UnityEngine.RaycastHit();
		UIKeyBinding.s_A_key_down = false;
		UIKeyBinding.s_B_key_down = false;
		UIKeyBinding.s_X_key_down = false;
		UIKeyBinding.s_Y_key_down = false;
		UIKeyBinding.s_horizontal_axis_button = 0;
		UIKeyBinding.s_vertical_axis_button = 0;
		UIKeyNavigation.s_list.Clear();
		UIToggle.s_list.Clear();
		UIToggle.current = null;
		UIButton.current = null;
		UIPopupList.current = null;
		UIProgressBar.current = null;
		UITweener.current = null;
	}
}
