/*
 * Debug panel for the automated player tester, plus a few device readouts. Start initialises the
 * tester's static state, waits a frame, then copies that state into whichever toggles and labels
 * are assigned. Each handler writes a change back to the tester, the event manager or saved prefs.
 * OnEnable fills one label with device diagnostics.
 */
using System;
using System.Collections;

using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia.Objects;

[Serializable]
public class GuiDebugPage : MonoBehaviour
{
	public UIToggle debug_use_weapons_toggle;
	public UIToggle debug_use_bomb_toggle;
	public UIToggle debug_load_active_events_toggle;
	public UIToggle debug_use_real_ads_toggle;
	public UILabel debug_tester_speed_label;
	public UIPopupList debug_tester_page_open_combo_box;
	public UILabel texture_compression_label;

	// Use this for initialization
	public IEnumerator Start()
	{
		PlayerControllerTester.StaticInit();

		yield return null;

		if (debug_use_bomb_toggle) debug_use_bomb_toggle.value = PlayerControllerTester.s_use_bomb;
		if (debug_use_weapons_toggle) debug_use_weapons_toggle.value = PlayerControllerTester.s_use_special_weapons;
		if (debug_load_active_events_toggle) debug_load_active_events_toggle.value = EventManager.s_tester_load_only_active_events;
		if (debug_use_real_ads_toggle) debug_use_real_ads_toggle.value = ObscuredPrefs.GetBool("lanvora_debug_use_real_ads", false);
		if (debug_tester_speed_label) debug_tester_speed_label.text = "Tester Speed " + PlayerControllerTester.s_tester_speed.ToString("f0") + " x";
	}

	public void OnPlayerTesterToggleUseBomb()
	{
		// Each toggle handler stores the opposite of the toggle's current value.
		if (debug_use_bomb_toggle) PlayerControllerTester.SetUseBomb(!debug_use_bomb_toggle.value);
	}

	public void OnPlayerTesterToggleUseSpecialWeapons()
	{
		if (debug_use_weapons_toggle) PlayerControllerTester.SetUseSpecialWeapons(!debug_use_weapons_toggle.value);
	}

	public void OnPlayerTesterToogleActiveEvents()
	{
		if (debug_load_active_events_toggle) VelvoNia.Objects.EventManager.SetTesterLoadOnlyActiveEvents(!debug_load_active_events_toggle.value);
	}

	public void OnChangeTesterSpeed()
	{
		PlayerControllerTester.ChangeTesterSpeed();
		if (debug_tester_speed_label) debug_tester_speed_label.text = "Tester Speed " + PlayerControllerTester.s_tester_speed.ToString("f0") + " x";
	}

	public void OnPlayerTesterPageOpenChange()
	{
		if (debug_tester_page_open_combo_box)
		{
			// Reads the popup that raised the event rather than the field, and parses its text as
			// a page name; text that is not a member name makes Enum.Parse throw.
			PlayerControllerTester.s_tester_page_open = (eGuiMenuPageType)Enum.Parse(typeof(eGuiMenuPageType), UIPopupList.current.value);
		}
	}

	public void OnUseRealAdsToggle()
	{
		if (debug_use_real_ads_toggle)
		{
			// Saved straight away because the application quits on the next line; Start reads the
			// value back.
			ObscuredPrefs.SetBool("lanvora_debug_use_real_ads", !debug_use_real_ads_toggle.value);
			ObscuredPrefs.Save();

			Application.Quit();
		}
	}

	public void OnEnable()
	{
		// Lists the quality level, screen DPI with an SPen or NP marker, system memory in
		// megabytes, controller type and joystick name, one per line.
		if (texture_compression_label)
			texture_compression_label.text = 	"Quality: " + QualitySettings.currentLevel.ToString() + "\n" +
												"DPI: " + Screen.dpi.ToString() + (PlatformUtils.s_has_spen ? " SPen\n" : " NP\n") +
												"Memory: " + SystemInfo.systemMemorySize.ToString() + "\n" +
												InputMy.s_controller_type.ToString() + "\n" +
												(InputMy.s_joystick_name != null ? InputMy.s_joystick_name : "null");
	}
}
