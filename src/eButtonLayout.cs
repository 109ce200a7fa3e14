using System;

/// <summary>
/// An index into GuiHud.buttons_layout_list, stored as the int gui_settings.s_buttons_layout. Only
/// the middle layout has a name; the layouts on either side of it have none.
/// </summary>
[Serializable]
public enum eButtonLayout
{
	BL_MID = 1
}
