/*
 * Handles the pause menu's buttons and debug controls. OnPauseClick shows the cursor, stops screen
 * fades, pauses the world when a player exists, and resets a frame counter. Update advances that
 * counter and shows ads once it reaches two. OnResumeClick does nothing before then, and
 * afterwards undoes the pause. In debug mode the menu also offers a camera-position slider, a
 * weapon-delay slider, a perspective toggle saved to PlayerPrefs, and a stats label. It then shows
 * either event details or the mission achievement list.
 */
using System;
using Boo.Lang.Runtime;
using VelvoNia.Objects;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class GuiPauseMenu : MonoBehaviour
{
	public bool use_ngui;

	public UIButton buy_button;

	public GuiEventDetails event_details;

	public GuiAchievementsForMission mission_achievements;

	public UISlider time_shift_slider;

	public UISlider special_weapons_delay_slider;

	public UILabel special_weapons_delay_label;

	public UIToggle perspective_correction_toggle;

	public UILabel tester_passed_missions_cnt_label;

	public UILabel debug_info_label;

	/// <summary>
	/// Camera distance along z from the start position, the value the time-shift slider maps to.
	/// </summary>
	private float m_debug_pos;

	/// <summary>
	/// Set while code writes the slider, so the change callback it triggers is ignored.
	/// </summary>
	private bool m_debug_pos_changing;

	/// <summary>
	/// Update calls since the last pause, counting from 0 and stopping at 3.
	/// </summary>
	private int m_frames_cnt;

	public virtual void OnPauseClick()
	{
		// Resetting this blocks resume for two frames and re-arms the one-time ad display in
		// Update.
		m_frames_cnt = 0;
		EventScreenFade.s_enabled = false;
		GUIMy.ShowCursor();
		if (globals.s_debug && time_shift_slider != null)
		{
			time_shift_slider.gameObject.SetActive(true);
			m_debug_pos = camera_movement.s_camera_pos.z - player_controller.cam_start_position.z;
			m_debug_pos_changing = true;
			// The slider covers 0 to 10000 units, so a camera 2500 units ahead gives 0.25, and
			// anything past 10000 clamps to 1.
			time_shift_slider.value = Mathf.Clamp01(m_debug_pos / 10000f);
			m_debug_pos_changing = false;
			UIWidget uIWidget = (UIWidget)gameObject.GetComponent(typeof(UIWidget));
			if ((bool)uIWidget)
			{
				uIWidget.alpha = 1f;
			}
		}
		if (globals.s_debug && perspective_correction_toggle != null)
		{
			perspective_correction_toggle.gameObject.SetActive(true);
			perspective_correction_toggle.value = player_controller.s_perspective_correction;
		}
		if (globals.s_debug && tester_passed_missions_cnt_label != null)
		{
			tester_passed_missions_cnt_label.gameObject.SetActive(PlayerControllerTester.s_instance != null);
		}
		if (globals.s_debug && debug_info_label != null)
		{
			debug_info_label.gameObject.SetActive(true);
			// Elapsed seconds are estimated as distance over speed, or 0 when speed is 0.1 or
			// less. Because num / 60 is integer division, the label shows whole minutes, e.g. 125
			// s gives "2:05".
			int num = (int)((!(camera_movement.s_speed > 0.1f)) ? 0f : (camera_movement.s_camera_transform.position.z - player_controller.cam_start_position.z) / camera_movement.s_speed);
			debug_info_label.text = "Time: " + Mathf.Ceil(num / 60).ToString() + ":" + (num % 60).ToString("d2") + "\n" + "Loading Time: " + RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(globals.s_level_loading_time.ToString("f1"), " Init:"), globals.s_level_init_time.ToString("f1")), "  SB:") + globals.s_level_static_batching_time.ToString("f1") + " #" + globals.s_level_static_batching_count + "\n" + "Kill Percentage: " + Stats.GetLevelStats().GetKillPercentage() + " %\n" + ((!globals.IsSurvival() || GameplaySurvival.s_instance == null) ? " " : RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Survival Group: ", GameplaySurvival.s_instance.GetGroupName()), "  Health_MP:"), DamageManager.s_survival_health_mp.ToString("f2") + "\n")) + "Player Attack Power: " + DamageManager.s_player_attack_power_mp.ToString("f2") + "\n" + "Enemy Attack Power: " + DamageManager.s_enemy_attack_power_mp.ToString("f2") + "\n" + "Bomb Damage Mp: " + DamageManager.s_player_bomb_damage_mp.ToString("f2") + "\n" + "Boss Health Mp: " + DamageManager.s_boss_health_mp.ToString("f2") + "\n" + "Boss Bomb Damage Mp: " + DamageManager.s_boss_bomb_damage_mp.ToString("f2") + "\n" + "Super Weapon Damage: " + DamageManager.s_super_weapon_damage_per_second.ToString("f2") + "  Ratio: " + DamageManager.s_super_weapon_damage_to_canon_ratio.ToString("f2") + "\n" + "Planes Shoots Cnt: " + DamageManager.s_planes_shoots_cnt + "\n" + "Camera Fov: " + camera_movement.s_camera.fieldOfView.ToString("f2") + "  Aspect: " + camera_movement.s_camera.aspect.ToString("f4") + "\n" + "Health Upgrade:" + PlayerSpecialWeapon.s_health_value.ToString("f2") + " Magnet Upgrade:" + Mathf.Sqrt(PlayerSpecialWeapon.s_bonus_magnet_radius_sq).ToString("f0");
		}
		if (use_ngui)
		{
			gameObject.SetActive(true);
			gameObject.SendMessage("OnMenuPageActivated", null, SendMessageOptions.DontRequireReceiver);
		}
		// The world is paused only when a player exists.
		if ((bool)player_controller.s_instance)
		{
			globals.WorldPause(true, use_ngui);
		}
		if ((bool)buy_button)
		{
			buy_button.isEnabled = globals.HasFullGame();
		}
		// In survival, details show the first easy-survive achievement for the mission. Otherwise
		// the mission list is shown.
		if ((bool)Achievements.s_event_playing)
		{
			if ((bool)event_details)
			{
				event_details.enabled = false;
				event_details.gameObject.SetActive(true);
				event_details.SetAchievement(Achievements.s_event_playing);
				event_details.UpdateGui();
			}
			if ((bool)mission_achievements)
			{
				mission_achievements.gameObject.SetActive(false);
			}
		}
		else if (globals.IsSurvival())
		{
			if ((bool)event_details)
			{
				Achievement[] achievementsForMission = Achievements.GetAchievementsForMission(Missions.s_mission_id, Missions.s_mission_part, eDifficulty.EASY, eGameMode.GM_SURVIVE);
				// The exact type is compared, so only an AchievementEx itself matches, not a
				// subclass.
				if (achievementsForMission != null && achievementsForMission.Length > 0 && RuntimeServices.EqualityOperator(((object)achievementsForMission[0]).GetType(), typeof(AchievementEx)))
				{
					event_details.gameObject.SetActive(true);
					event_details.SetAchievement((object)achievementsForMission[0] as AchievementEx);
					event_details.UpdateGui();
				}
				else
				{
					event_details.gameObject.SetActive(false);
				}
			}
			if ((bool)mission_achievements)
			{
				mission_achievements.gameObject.SetActive(false);
			}
		}
		else
		{
			if ((bool)event_details)
			{
				event_details.gameObject.SetActive(false);
			}
			if ((bool)mission_achievements)
			{
				mission_achievements.gameObject.SetActive(true);
			}
		}
	}

	public virtual void OnResumeClick()
	{
		// A resume in the first two frames after a pause is ignored, such as a click handled in
		// the same frame.
		if (m_frames_cnt >= 2)
		{
			AdsUtils.HideAds();
			GUIMy.HideCursor();
			EventScreenFade.s_enabled = true;
			if (globals.s_debug)
			{
				// Debug mode re-seeks camera triggers, since the time-shift slider may have moved
				// the camera.
				camera_movement.s_instance.SeekTriggers(true, 0);
			}
			if (use_ngui)
			{
				gameObject.SetActive(false);
			}
			if ((bool)GuiHud.s_instance)
			{
				GuiHud.s_instance.UpdateButtonsLayout();
			}
			if ((bool)player_controller.s_instance)
			{
				// This matches OnPauseClick, which also pauses only when a player exists.
				globals.WorldPause(false, use_ngui);
			}
		}
	}

	public virtual void OnBuyClick()
	{
		BillingSystem.BuyItem(BillingItemType.BIT_PACKAGE_2);
	}

	public virtual void OnExitToMainMenu()
	{
		UICamera.UnBlinkSelectedButton();
		if (use_ngui)
		{
			gameObject.SetActive(false);
		}
		// GameFinished runs only once the main menu is initialized; otherwise only a log line is
		// written.
		if (gui_main_menu.s_initialized)
		{
			globals.GameFinished(GameFinishedReason.GFR_EXIT);
		}
		else
		{
			Debug.Log("[Editor] Exit to Main Menu");
		}
	}

	public virtual void OnTimeShiftSliderChanged()
	{
		// The slider has no effect in TAIL_GUNNER gameplay or while OnPauseClick sets it.
		if (globals.s_debug && time_shift_slider != null && !m_debug_pos_changing && globals.s_gameplay_type != (int)eGameplayType.TAIL_GUNNER)
		{
			float num = m_debug_pos;
			// This maps the slider from 0–1 back to 0–10000, the inverse of OnPauseClick.
			m_debug_pos = time_shift_slider.value * 10000f;
			// A move larger than 0.5 units fades the menu to alpha 0.2; OnPauseClick restores full
			// alpha.
			if (!(Mathf.Abs(num - m_debug_pos) <= 0.5f))
			{
				UIWidget uIWidget = (UIWidget)gameObject.GetComponent(typeof(UIWidget));
				if ((bool)uIWidget)
				{
					uIWidget.alpha = 0.2f;
				}
			}
			camera_movement.s_instance.SetDebugPos(m_debug_pos);
		}
	}

	public virtual void OnSpecialWeaponsDelaySliderChanged()
	{
		if (globals.s_debug && special_weapons_delay_slider != null)
		{
			player_controller.s_special_weapons_delay = special_weapons_delay_slider.value;
			PlayerPrefs.SetFloat("s_special_weapons_delay", player_controller.s_special_weapons_delay);
			if ((bool)special_weapons_delay_label)
			{
				special_weapons_delay_label.text = player_controller.s_special_weapons_delay.ToString("f2");
			}
		}
	}

	public virtual void OnTogglePerspectiveCorrection()
	{
		if ((bool)perspective_correction_toggle)
		{
			player_controller.s_perspective_correction = perspective_correction_toggle.value;
			// Stored as 1 or 0, since PlayerPrefs has no bool setter.
			PlayerPrefs.SetInt("s_perspective_correction", (!player_controller.s_perspective_correction) ? 0 : 1);
		}
	}

	public virtual void Update()
	{
		// The counter goes 0→1→2 over two calls. On the third call it becomes 3 and ads are shown
		// once, then nothing happens until the next pause.
		if (m_frames_cnt < 2)
		{
			m_frames_cnt++;
		}
		else if (m_frames_cnt == 2)
		{
			m_frames_cnt++;
			AdsUtils.ShowAds();
		}
	}

	public virtual void UpdateChallengeCallback(ChallengeDBO _challenge)
	{
	}

	public virtual void Main()
	{
	}
}
