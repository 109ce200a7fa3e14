/*
 * Runs the main menu scene. It collects the menu pages, player info widgets and mission items
 * under its object. After a game it restores the last played mission, picks the result page to
 * show (arcade victory, game over, survival or event), then starts the menu music and ads. The one
 * live instance sits in s_instance, and the static wrappers forward to it and do nothing when it
 * is unset. Page changes made here go through ActivateMenuPageInternal, which keeps a history of
 * page types for Back and turns pseudo page types into actions. Static flags such as s_first_time,
 * s_last_rank and s_wait_for_orientation_change keep their values between loads of the menu.
 */
using UnityEngine;
using System.Collections;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia;
using VelvoNia.Objects;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;

[System.Serializable]
public class GuiMainMenu : MonoBehaviour {

	/// <summary>
	/// Every GuiMenuPage under this object, inactive ones included, filled in Awake;
	/// FindMenuPageInternal searches it in order.
	/// </summary>
	private GuiMenuPage[] m_menu_pages = null;
	private GuiPlayerInfo[] m_gui_player_info_list = null;
	/// <summary>
	/// Mission buttons filled in Awake and sorted into campaign order in Start; later loops index
	/// this array directly.
	/// </summary>
	private GuiMissionItem[] m_gui_mission_items = null;
	/// <summary>
	/// Falls back to this when GuiMissionItem holds no static selection (see
	/// GetSelectedMisionItem).
	/// </summary>
	private GuiMissionItem m_selected_gui_mission_item = null;
	
	public GameObject m_back_button_root = null;
	public GameObject m_next_button_root = null;
	public GameObject m_next_button_on_map = null;
	private UILabel m_next_button_label = null;
	private UILocalize m_next_button_localize = null;

	private GuiVictory m_gui_arcade_victory = null;
	private GuiVictory m_gui_arcade_game_over = null;
	private GuiVictory m_gui_survival_victory = null;

	/// <summary>
	/// Navigation history of page types, oldest first, with the current page last; SPECIAL_BACK
	/// returns to the entry before the last one.
	/// </summary>
	private System.Collections.Generic.List<eGuiMenuPageType> m_gui_pages_stack = new System.Collections.Generic.List<eGuiMenuPageType>();

	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so the static wrappers return early while no menu
	/// exists.
	/// </summary>
	[System.NonSerialized]
	public static GuiMainMenu s_instance = null;
	/// <summary>
	/// Drops the singleton reference without destroying the component.
	/// </summary>
	public static void ClearStaticData() {
		s_instance = null;
	}
	/// <summary>
	/// True until the first Start of this menu finishes; it makes that first run record the
	/// starting rank in s_last_rank.
	/// </summary>
	[System.NonSerialized]
	public static bool s_first_time = true;
	/// <summary>
	/// Rank the player had the last time a rank-up was handled; Start compares it with the current
	/// rank to decide whether to show the rank-up page.
	/// </summary>
	[System.NonSerialized]
	public static int s_last_rank = 0;
	public GuiEventDetails events_bottom_panel = null;
	public GuiEventDetails survival_bottom_panel = null;
	public UIButton	arcade_tab_button = null;
	public UIButton	survival_tab_button = null;
	public GuiAchievementsForMission gui_achievements_for_mission = null;
	public GameObject shop_button_root = null;
	public GameObject energy_message_root = null;
	private GuiPlaneSelection m_gui_plane_selection=null;
	public GuiShopPlaneIcon gui_plane_icon = null;
	public GuiMissionEnergyInfo gui_mission_energy_info = null;
	/// <summary>
	/// Set in Start when a daily reward is due, and cleared when the reward page is opened from the
	/// main page.
	/// </summary>
	public bool m_show_daily_rewards_later = false;
	public GameObject gui_event_unlocked_effect=null;
	public UIButton	gui_event_button = null;
	public UIButton	gui_survival_button = null;
	public UIButton	gui_gems_shop_button = null;
	public UIButton	gui_gems_2_shop_button = null;
	public UIButton	gui_coins_shop_button = null;

	public GuiTutorial gui_tutorial = null;
	public GuiBillingDialog gui_billing_dialog = null;
	
	public UIPlaySound mission_select_play_sound = null;
	public Texture mission_select_airplane_icon = null;
	public Texture mission_select_locked_icon = null;
	public Color mission_select_boss_color = new Color(1.0f, 0.3125f, 0, 1);
	public Material mission_doodle_material = null;
	public GameObject[] iap_shop_buttons;
	public GameObject icon_orientation_to_landscape;
	public GameObject icon_orientation_to_landscape_2;
	public GameObject icon_orientation_to_portrait;
	public GameObject icon_orientation_to_portrait_2;
	/// <summary>
	/// Stays true from an orientation request until the reloaded menu's Start clears it, so
	/// repeated clicks can't queue a second reload.
	/// </summary>
	[System.NonSerialized]
	public static bool s_wait_for_orientation_change = false;

	public UIPanel black_fade_ui_panel;
	public UIPanel root_panel;

	public GameObject rate_this_app_button = null;
	[System.NonSerialized]
	public static bool s_token_sent = false;
	[System.NonSerialized]
	public static bool s_full_game_was_unlocked = false;
	public UIToggle coop_two_players_toggle = null;

	/// <summary>
	/// Input state is cleared before anything else, so presses carried over from the previous scene
	/// don't act on the fresh menu.
	/// </summary>
	public virtual void Awake() {
		InputMy.ClearState();
		UICamera.ClearInput();
		
		s_instance = this;
		Missions.s_main_menu_loaded = true;

		// The true argument includes inactive children, so pages that start hidden are still
		// found.
		m_menu_pages = gameObject.GetComponentsInChildren<GuiMenuPage>(true);
		m_gui_player_info_list = gameObject.GetComponentsInChildren<GuiPlayerInfo>(true);
		// Mission items are looked up on the active main page first (inactive children excluded);
		// if none are found, the arcade map page is searched with inactive children included.
		GuiMenuPage menu_page = FindMenuPage(eGuiMenuPageType.GMP_MAIN_MENU);
		if(menu_page)
			m_gui_mission_items = menu_page.gameObject.GetComponentsInChildren<GuiMissionItem>(false);
		if(m_gui_mission_items == null || m_gui_mission_items.Length==0) {
			menu_page = FindMenuPage(eGuiMenuPageType.GMP_ARCADE_MAP);
			if(menu_page)
				m_gui_mission_items = menu_page.gameObject.GetComponentsInChildren<GuiMissionItem>(true);
		}

		// The saved value 1 means the first mission was played; any other stored value counts as
		// not played.
		Missions.s_played_first_mission = PlayerPrefs.GetInt("played_first_mission", 0) == 1;

		GuiTutorial.LoadState();
		QualityManager.InitQuality();

		// Sets the tutorial flag in memory and stores it the first time the menu loads.
		if(!Missions.s_played_tutorial) {
			Missions.s_played_tutorial = true;
			PlayerPrefs.SetInt("s_played_tutorial", 1);
		}

		if(gui_billing_dialog)
			gui_billing_dialog.Init();
		
		gui_main_menu.s_initialized = true;
	}

	/// <summary>
	/// Empties the history and every cached array slot, then clears s_instance, so static calls
	/// after destruction no longer reach this object.
	/// </summary>
	public virtual void OnDestroy() {
		m_gui_pages_stack.Clear();
		m_gui_pages_stack.TrimExcess();
		m_gui_pages_stack = null;
		m_selected_gui_mission_item = null;
		if(m_menu_pages != null) {
			for(int i = 0; i < m_menu_pages.Length; i++)
				m_menu_pages[i] = null;
		}
		m_menu_pages = null;
		if(m_gui_player_info_list != null) {
			for(int i = 0; i < m_gui_player_info_list.Length; i++)
				m_gui_player_info_list[i] = null;
		}
		m_gui_player_info_list = null;
		if(m_gui_mission_items != null) {
			for(int i = 0; i < m_gui_mission_items.Length; i++)
				m_gui_mission_items[i] = null;
		}
		m_gui_mission_items = null;

		s_instance = null;
	}

	/// <summary>
	/// Linear search that skips null slots; returns null when no item matches the mission, part and
	/// difficulty.
	/// </summary>
	public virtual GuiMissionItem GetMissionItem(MissionId _mission_id, int _mission_part, eDifficulty _difficulty) {
		for(int i=0; i<m_gui_mission_items.Length; i++)
			if(m_gui_mission_items[i]!=null && m_gui_mission_items[i].IsMissionInfoEqualTo(_mission_id, _mission_part, _difficulty))
				return m_gui_mission_items[i];
		return null;
	}

	/// <summary>
	/// Matches by the integer value of mission_id only, so it returns the first item of that
	/// mission, whatever its part or difficulty.
	/// </summary>
	public virtual GuiMissionItem GetMissionItem(int mission_id) {
		for(int i=0; i<m_gui_mission_items.Length; i++)
			if(m_gui_mission_items[i]!=null && (int)m_gui_mission_items[i].mission_id==mission_id)
				return m_gui_mission_items[i];
		return null;
	}

	/// <summary>
	/// Sort comparison by campaign position. A part whose index is -1 (not found) is treated as
	/// 1000, which puts it after any known part below that index. Example: index 3 against -1 gives
	/// 3 - 1000 = -997, so the known part sorts first.
	/// </summary>
	public static int GuiMissionsOrderComparer(GuiMissionItem trA, GuiMissionItem trB) {
		int trA_mp_ix = Missions.GetMissionPartIx(trA.mission_id, trA.mission_part, (int)trA.difficulty);
		int trB_mp_ix = Missions.GetMissionPartIx(trB.mission_id, trB.mission_part, (int)trB.difficulty);
		return ( (trA_mp_ix!=-1)? trA_mp_ix : 1000) - ( (trB_mp_ix!=-1)? trB_mp_ix : 1000);
	}
	
	public virtual IEnumerator Start() {
		// The active page is reset to NONE because ActivateMenuPageInternal ignores a request for
		// the page that is already active; without the reset, the main page activation below could
		// be skipped.
		GuiMenuPage.s_active_page_type = eGuiMenuPageType.GMP_NONE;
		
		GuiPlaneSelection[] plane_selections = gameObject.GetComponentsInChildren<GuiPlaneSelection>(true);
		if(plane_selections != null && plane_selections.Length > 0) {
			this.m_gui_plane_selection = plane_selections[0];
			// When there is no plane selection page, the menu airplane is switched off instead.
			this.m_gui_plane_selection.InitPlaneSelection();
		} else
			gui_airplane.Deactivate();
		
		// The menu that an orientation change reloads ends the wait for it.
		s_wait_for_orientation_change = false;
		UpdateOrientationIcon();

		int i = 0;
		if(m_gui_mission_items != null && m_gui_mission_items.Length > 0) {
			System.Collections.Generic.List<GuiMissionItem> sorted_list = new System.Collections.Generic.List<GuiMissionItem>(this.m_gui_mission_items);
			// After sorting, a change of mission_id between neighbours marks the earlier item as a
			// boss fight. Example: ids A, A, B gives a change at index 2, which marks the item at
			// index 1.
			sorted_list.Sort(GuiMainMenu.GuiMissionsOrderComparer);
			this.m_gui_mission_items = sorted_list.ToArray();
			MissionId mission_id_prev = this.m_gui_mission_items[0].mission_id;
			for(i = 1; i < this.m_gui_mission_items.Length; i++) {
				if(mission_id_prev != this.m_gui_mission_items[i].mission_id) {
					this.m_gui_mission_items[i-1].SetBossFight(true);
					mission_id_prev = this.m_gui_mission_items[i].mission_id;
				} //boss fight
			}
			sorted_list.Clear();
			sorted_list = null;
		}
		// The last played part has to be loaded before the branches below read s_last_played_type
		// and s_last_played_arcade.
		Missions.LoadLastPlayedMissionPart();
		
		{
			// The result pages are looked up once here and used by the branches that pick the
			// result screen below.
			GuiMenuPage victory_page = FindMenuPage(eGuiMenuPageType.GMP_ARCADE_VICTORY);
			if(victory_page)
				m_gui_arcade_victory = (GuiVictory)victory_page.GetComponent(typeof(GuiVictory));
			GuiMenuPage game_over_page = FindMenuPage(eGuiMenuPageType.GMP_GAME_OVER);
			if(game_over_page)
				m_gui_arcade_game_over = (GuiVictory)game_over_page.GetComponent(typeof(GuiVictory));
			GuiMenuPage survival_victory_page = FindMenuPage(eGuiMenuPageType.GMP_SURVIVAL_VICTORY);
			if(survival_victory_page)
				m_gui_survival_victory = (GuiVictory)survival_victory_page.GetComponent(typeof(GuiVictory));
		}

		// Sets the current mission and game mode from the last played record; survival always uses
		// EASY difficulty.
		if(Missions.s_last_played_type==LastPlayedType.LPT_ARCADE) {
			Missions.s_mission_id = Missions.s_last_played_arcade.mission_id; 
			Missions.s_mission_part = Missions.s_last_played_arcade.mission_part; 
			globals.s_difficulty = (int)Missions.s_last_played_arcade.difficulty;
			globals.s_game_mode = (int)eGameMode.GM_ARCADE;
		} else if(Missions.s_last_played_type==LastPlayedType.LPT_SURVIVAL) {
			Missions.s_mission_id = Missions.s_last_played_survival.mission_id; 
			Missions.s_mission_part = Missions.s_last_played_survival.mission_part; 
			globals.s_difficulty = (int)eDifficulty.EASY;
			globals.s_game_mode = (int)eGameMode.GM_SURVIVE;
		}
		// Selects the first item that matches the restored mission, part and difficulty;
		// m_selected_gui_mission_item stays unchanged if none matches.
		for(i=0; i<m_gui_mission_items.Length; i++)
			if(m_gui_mission_items[i].IsMissionInfoEqualTo(Missions.s_mission_id, Missions.s_mission_part, (eDifficulty)globals.s_difficulty)) {
				m_selected_gui_mission_item = m_gui_mission_items[i];
				break;
			}

		PlayerInventory.LoadXP();
		PlayerInventory.LoadGems();
		PlayerInventory.UpdateScoreMP();

		// Only the first menu load after start-up takes the rank baseline, so later loads can
		// detect a rank gained during a game.
		if(GuiMainMenu.s_first_time) {
			GuiMainMenu.s_last_rank = PlayerInventory.GetRank();
			Analytics.OnSetRankLevel(GuiMainMenu.s_last_rank);
		}
		// A daily reward that is due opens with the main page, or once a rank-up is shown (see
		// ActivateMenuPageInternal).
		m_show_daily_rewards_later = PlayerInventory.CheckDailyReward();
		// The main page is opened first, so the result pages below open on top of it and "Back"
		// has the main page in the history to return to.
		ActivateMenuPage(eGuiMenuPageType.GMP_MAIN_MENU);

		AudioSource music_menu = null;
		float music_seek = 0;

		this.gui_achievements_for_mission.SetMissionInfo(Missions.s_mission_id, Missions.s_mission_part, (eDifficulty)globals.s_difficulty);
		// An event result takes priority over the arcade and survival results; the survival
		// victory music and its seek position are kept only when that game ended in GAME_OVER.
		if(GuiVictory.s_played_event!=null) {
			if(m_gui_survival_victory && globals.s_game_finished_reason==GameFinishedReason.GFR_GAME_OVER && m_gui_survival_victory.GetMusic()) {
				music_menu = m_gui_survival_victory.GetMusic();
				music_seek = m_gui_survival_victory.music_seek;
			}
			UpdateGui();
			ActivateMenuPage(eGuiMenuPageType.GMP_EVENT_VICTORY);
		} else {
			// Survival shows its result page both on GAME_OVER and when the player exited early,
			// always using SURVIVAL_JAPAN_1 part 1 on EASY.
			if(globals.IsSurvival()) {
				if( globals.s_game_finished_reason==GameFinishedReason.GFR_GAME_OVER
					|| globals.s_game_finished_reason==GameFinishedReason.GFR_EXIT
					) {
					if(m_gui_survival_victory) {
						if(globals.s_game_finished_reason==GameFinishedReason.GFR_GAME_OVER && m_gui_survival_victory.GetMusic()) {
							music_menu = m_gui_survival_victory.GetMusic();
							music_seek = m_gui_survival_victory.music_seek;
						}
						m_gui_survival_victory.SetMissionInfo(MissionId.SURVIVAL_JAPAN_1, 1, eDifficulty.EASY, eGameMode.GM_SURVIVE);
						UpdateGui();
						ActivateMenuPage(eGuiMenuPageType.GMP_SURVIVAL_VICTORY);
					}
				}
			} else if(globals.IsArcade()) {
				// After an arcade win the next part is chosen. Finishing the last campaign mission
				// moves on to BERLIN_2 part 1 EASY only when a tester is running and not limited
				// to one mission. Otherwise the following part is used, except when a tester is
				// set to play one mission.
				if(globals.s_game_finished_reason==GameFinishedReason.GFR_ARCADE_VICTORY) {
					MissionPartData mission_part_next = null;
					if(Missions.s_last_played_arcade.IsEqualTo(Missions.s_last_campaign_mission)) {
						if(PlayerControllerTester.s_instance && !PlayerControllerTester.s_one_mission)
							mission_part_next = Missions.GetMissionPartData(MissionId.BERLIN_2, 1, (int)eDifficulty.EASY);
					} else if(!PlayerControllerTester.s_instance || !PlayerControllerTester.s_one_mission) {
						mission_part_next = Missions.GetNextMissionPart(Missions.s_last_played_arcade);
					}
					
					if(mission_part_next != null && this.m_gui_mission_items != null) {
						// The previous static selection is cleared first, so only the next part
						// ends up selected.
						GuiMissionItem.SetSelectedMission(null);
						for(i=0; i<this.m_gui_mission_items.Length; i++)
							if(this.m_gui_mission_items[i].IsMissionInfoEqualTo(mission_part_next.mission_part)) {
								m_selected_gui_mission_item = this.m_gui_mission_items[i];
								this.m_selected_gui_mission_item.SelectMissionItem();
								break;
							}
					}
					
					if(m_gui_arcade_victory) {
						if(m_gui_arcade_victory.GetMusic()) {
							music_menu = m_gui_arcade_victory.GetMusic();
							music_seek = m_gui_arcade_victory.music_seek;
						}
						m_gui_arcade_victory.SetMissionInfo(Missions.s_last_played_arcade.mission_id, Missions.s_last_played_arcade.mission_part, Missions.s_last_played_arcade.difficulty, eGameMode.GM_ARCADE);
						UpdateGui();
						ActivateMenuPage(eGuiMenuPageType.GMP_ARCADE_VICTORY);
					}

					// If the next part was still locked, a "Passed" event is posted. Its name is
					// the 1-based campaign index followed by id, part and difficulty, for example
					// "4_" + id + "_" + part + "_" + difficulty when the index is 3. The part is
					// then unlocked and prepared for loading.
					if(mission_part_next != null) {
						if(!Missions.IsMissionPartUnlocked(mission_part_next.mission_part.mission_id, mission_part_next.mission_part.mission_part, (int)mission_part_next.mission_part.difficulty)) {
							int completed_arcade_part_ix = Missions.GetMissionPartIx(Missions.s_last_played_arcade);
							if(completed_arcade_part_ix!=-1) {
								string event_name = (completed_arcade_part_ix+1).ToString() + "_"
									+ Missions.s_last_played_arcade.mission_id.ToString() + "_"
									+ Missions.s_last_played_arcade.mission_part.ToString() + "_"
									+ Missions.s_last_played_arcade.difficulty.ToString();
								Analytics.PostEvent("Mission", "Mission_" + event_name, "Passed", 1);
							}
						}
						mission_part_next.mission_part.ArcadeUnlockAndPrepareForLoading();
					}
				} else if(globals.s_game_finished_reason==GameFinishedReason.GFR_GAME_OVER) {
					if(m_gui_arcade_game_over) {
						if(m_gui_arcade_game_over.GetMusic()) {
							music_menu = m_gui_arcade_game_over.GetMusic();
							music_seek = m_gui_arcade_game_over.music_seek;
						}
						m_gui_arcade_game_over.SetMissionInfo(Missions.s_last_played_arcade.mission_id, Missions.s_last_played_arcade.mission_part, Missions.s_last_played_arcade.difficulty, eGameMode.GM_ARCADE);
						UpdateGui();
						ActivateMenuPage(eGuiMenuPageType.GMP_GAME_OVER);
					}
				}
			}
		}

		// Without music from a result page, the scene object named Music_Menu provides the track.
		if(music_menu==null) {
			GameObject obj_music_menu = GameObject.Find("Music_Menu");
			music_menu = !obj_music_menu ? null : obj_music_menu.audio;
		}
		// The unscaled volume is stored before the volume is scaled by the settings value, so the
		// settings page can work from the original level.
		if(music_menu) {
			gui_settings.SetMusic(music_menu);
			gui_settings.SetOriginalMusicVolume(music_menu.volume);
			music_menu.ignoreListenerVolume = true;
			music_menu.volume *= gui_settings.GetMusicVolume();
			// A clip that isn't loaded yet is requested by message; playback only starts if a clip
			// is present afterwards.
			if(music_menu.clip==null)
				music_menu.gameObject.SendMessage("LoadAudioClip", null, SendMessageOptions.DontRequireReceiver);
			if(music_menu.clip!=null) {
				// A seek of 0 means start from the beginning, so the time is left alone.
				if(music_seek != 0)
					music_menu.time = music_seek;
				music_menu.Play();
			}
		}

		// The finish reason is cleared, so the result page is not shown again on a later load of
		// the menu.
		globals.s_game_finished_reason = GameFinishedReason.GFR_NONE;
		UpdateGui();

		if(GuiMainMenu.s_full_game_was_unlocked) {
			GuiMainMenu.s_full_game_was_unlocked = false;
			if(gui_event_unlocked_effect)
				gui_event_unlocked_effect.SetActive(true);
		}

		// Waits one frame, so the pages activated above are live before anchors are reset and the
		// coop toggle is set.
		yield return null;
		this.gameObject.BroadcastMessage("ResetAnchors", null, SendMessageOptions.DontRequireReceiver);
		if(coop_two_players_toggle && VelvoNia.GlobalEx.s_coop) coop_two_players_toggle.OnToggleSetTrue();

		Achievements.UpdateAchNotifNumber();

		if(GuiMainMenu.s_first_time)
			GuiMainMenu.s_first_time = false;
		// A rank-up is shown only when the main page is still on top, meaning no result page was
		// opened.
		if(GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_MAIN_MENU && GuiMainMenu.s_last_rank < PlayerInventory.GetRank())
			ShowRankUpPage();

		System.GC.Collect();

		if(PlayerControllerTester.s_instance)
			PlayerControllerTester.s_instance.OnMainMenuStarted();

		this.StartCoroutine_Auto(SelectPlayButtonCR());

		AdsUtils.InitAds();
		GUIMy.HideSystemCursor();
		
		// Ads are initialised straight away but shown only after a one-second delay.
		yield return new WaitForSeconds(1);
		AdsUtils.ShowAds();
	}

	/// <summary>
	/// Waits five frames before the map's next button gets its "OnSelectLanvora" message; a missing
	/// receiver is ignored.
	/// </summary>
	public virtual IEnumerator SelectPlayButtonCR() {
		yield return null; yield return null; yield return null; 	yield return null; yield return null; 
		if(m_next_button_on_map != null)
			m_next_button_on_map.SendMessage("OnSelectLanvora", null, SendMessageOptions.DontRequireReceiver);
	}

	public static void UpdateGuiStatic() {
		if(s_instance)
			s_instance.UpdateGui();	
	}
	public virtual void UpdatePlaneIcon() {
		if(gui_plane_icon)
			gui_plane_icon.UpdateGui();	
	}
	/// <summary>
	/// Refreshes the player info, plane icon, energy info and every mission item; the achievements
	/// panel is shown and refreshed for the item that matches the current mission.
	/// </summary>
	public virtual void UpdateGui() {
		UpdateGuiPlayerInfo();

		if(gui_plane_icon) gui_plane_icon.UpdateGui();
		if(gui_mission_energy_info) gui_mission_energy_info.UpdateGui();

		bool achievements_visibility = true;
		for(int i = 0; i < m_gui_mission_items.Length; i++) {
			m_gui_mission_items[i].UpdateGui();
			if(gui_achievements_for_mission && m_gui_mission_items[i].IsMissionInfoEqualTo(Missions.s_mission_id, Missions.s_mission_part, globals.GetDifficultyModulo())) {
				gui_achievements_for_mission.gameObject.SetActive(achievements_visibility);
				gui_achievements_for_mission.UpdateGui();
			}
		}
	}

	/// <summary>
	/// Broadcast reaches every child with an UpdateGui method, not only the widgets cached here.
	/// </summary>
	public virtual void UpdateGuiWithMessage() {
		this.gameObject.BroadcastMessage("UpdateGui", null, SendMessageOptions.DontRequireReceiver);
	}

	public static void UpdateGuiPlayerInfoStatic() {
		if(s_instance)
			s_instance.UpdateGuiPlayerInfo();	
	}
	public virtual void UpdateGuiPlayerInfo() {
		if(m_gui_player_info_list!=null) {
			for(int i = 0; i < m_gui_player_info_list.Length; i++)
				if(m_gui_player_info_list[i])
					m_gui_player_info_list[i].UpdateGui();
		}
	}

	/// <summary>
	/// Gamepad and key axes become arrow-key navigation only on the main, friends, settings and
	/// language pages. A value of -1 on an axis maps to left or down, and 1 maps to right or up.
	/// </summary>
	public virtual void Update() {
		InputMy.UpdateState();
		InputMy.UpdateMenuKeysState();

		if(GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_MAIN_MENU
			   || GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_FRIENDS
			   || GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_SETTINGS
			   || GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_LANGUAGE_SELECTION
		) {
			if(InputMy.GetAnyHorizontalAxisButton()==-1)
				UIKeyNavigation.NavigationKeyDown(KeyCode.LeftArrow);
			if(InputMy.GetAnyHorizontalAxisButton()==1)
				UIKeyNavigation.NavigationKeyDown(KeyCode.RightArrow);
			if(InputMy.GetAnyVerticalAxisButton()==-1)
				UIKeyNavigation.NavigationKeyDown(KeyCode.DownArrow);
			if(InputMy.GetAnyVerticalAxisButton()==1)
				UIKeyNavigation.NavigationKeyDown(KeyCode.UpArrow);
			// The selected button blinks only while input comes from keys or gamepad.
			if(InputMy.s_keys_or_gamepad && UICamera.selectedObjectLanvora!=null)
				UICamera.BlinkSelectedButton();
		}
	}

	public static void SetSelectedMission(GuiMissionItem _mission_item) {
		if(!s_instance) return;
		s_instance.SetSelectedMissionInternal(_mission_item);
	}

	/// <summary>
	/// Makes the item the current mission. Game mode becomes the raw value 1 for SURVIVAL_JAPAN_1
	/// and 0 for any other mission, then the achievements panel and the whole GUI are refreshed.
	/// </summary>
	private void SetSelectedMissionInternal(GuiMissionItem _mission_item) {
		m_selected_gui_mission_item = _mission_item;
		Missions.s_mission_id = _mission_item.mission_id;
		Missions.s_mission_part = _mission_item.mission_part;
		globals.s_difficulty = (int)_mission_item.difficulty;
		if(_mission_item.mission_id == MissionId.SURVIVAL_JAPAN_1)
			globals.s_game_mode = 1;
		else
			globals.s_game_mode = 0;
		gui_achievements_for_mission.SetMissionInfo(Missions.s_mission_id, Missions.s_mission_part, (eDifficulty)globals.s_difficulty);
		UpdateGui();
		if(mission_select_play_sound)
			mission_select_play_sound.Play();
	}

	public virtual GuiMissionItem GetSelectedMisionItem() {
		// GuiMissionItem's static selection wins; the cached item is returned only when there is
		// none.
		return (!GuiMissionItem.GetSelected() ? m_selected_gui_mission_item : GuiMissionItem.GetSelected());
	}

	/// <summary>
	/// Runs when the SPECIAL_LOAD_MISSION page is requested. The order matters: score and event
	/// state are reset, the last played part is saved, and the previous high score is stored for
	/// the victory screen before the mission loads.
	/// </summary>
	public virtual void LoadPreparedMission() {
		if(!Missions.s_played_first_mission) {
			GuiTutorial.SaveShowNextTime();
			PlayerPrefs.SetInt("played_first_mission", 1);
		}
		// A normal game clears score and distance, while an event is marked as played instead.
		if(Achievements.s_event_playing == null) {
			globals.ClearScoreAndDistance();
		} else {
			Achievements.s_event_playing.SetEventAsPlayed();
		}
		GuiVictory.s_played_event = null;
		gui_airplane.Deactivate();
		Missions.s_main_menu_loaded = false;
		globals.OnGameStartedFromMainMenu();
		Missions.SaveLastPlayedMissionPart();
		int last_score = 0;
		// Last score source: an event uses its own identifier key, arcade uses the last played
		// part's score, and anything else uses the survival score.
		if(Achievements.s_event_playing) {
			Logger.LogInfo("EVENT..........");
			last_score = ScorePrefs.GetInt(Achievements.s_event_playing.GetIdentifier(), 0);
		} else if(globals.IsArcade()) {
			Logger.LogInfo("CAMPAIGN..........");
			MissionPartData mpd = Missions.GetLastPlayedMissionPartData();
			if(mpd) last_score = mpd.GetScore();
		} else {
			Logger.LogInfo("SURVIVAL..........");
			last_score = ScorePrefs.GetInt(ScoreTypes.SURVIVAL, 0);
		}
		Logger.LogInfo("last_high_score "+last_score);
		GuiVictory.last_high_score = last_score;
		// Tutorial mode is set only when no part beyond the first is unlocked and no event is
		// playing.
		if(Missions.GetUnlockedMissionPartIx()==0 && Achievements.s_event_playing==null)
			globals.s_tutorial = true;
		Missions.LoadMissionByID(Missions.s_mission_id);
	}

	public virtual void ShowEnergyMessage() {
		if(energy_message_root)
			energy_message_root.SetActive(true);
	}

	/// <summary>
	/// Waits one frame before refreshing, so the tab button's own click handling finishes first.
	/// </summary>
	private IEnumerator UpdateGuiAfterButtonClick() {
		yield return null;
		UpdateGui();
	}

	public virtual void OnArcadeSelected() {
		StartCoroutine_Auto(this.UpdateGuiAfterButtonClick());
	}

	/// <summary>
	/// Returns null when no menu instance exists.
	/// </summary>
	public static GuiMenuPage FindMenuPage(eGuiMenuPageType _find_page_type) {
		return (s_instance ? s_instance.FindMenuPageInternal(_find_page_type) : null);
	}
	public static GuiMenuPage GetActiveMenuPage() {
		return FindMenuPage(GuiMenuPage.s_active_page_type);
	}

	private GuiMenuPage FindMenuPageInternal(eGuiMenuPageType _find_page_type) {
		for(int i = 0; i < m_menu_pages.Length; i++)
			if(m_menu_pages[i] && m_menu_pages[i].page_type == _find_page_type)
				return m_menu_pages[i];
		return null;
	}

	/// <summary>
	/// Static entry point for page changes; it does nothing while there is no menu instance.
	/// </summary>
	public static void ActivateMenuPage(eGuiMenuPageType _activate_page_type) {
		if(!s_instance) return;
		s_instance.ActivateMenuPageInternal(_activate_page_type);
	}
	private bool IsMenuPageInStack(eGuiMenuPageType _menu_page) {
		return !(m_gui_pages_stack.IndexOf(_menu_page)==-1);
	}
	/// <summary>
	/// Central page switch. It first handles the pseudo pages (BACK, NEXT, BUY_ITEM, LOAD_MISSION,
	/// REDEEM_CODE) by turning them into a real page or an action. It then updates the history,
	/// sets the next button label, hides the other pages unless the new page is a pop-up, and
	/// activates the new page.
	/// </summary>
	private void ActivateMenuPageInternal(eGuiMenuPageType _activate_page_type) {
		if(m_menu_pages==null || globals.s_aplication_quit) return;
		// Requests for the current page, or any request while a social conflict is being resolved,
		// are ignored.
		if(GuiMenuPage.s_active_page_type == _activate_page_type) return;

		if(VelvoNia.SocialEx.Instance && VelvoNia.SocialEx.Instance.resolvingConflict) return; 

		// NEXT on the exit page quits the game instead of changing page.
		if(GuiMenuPage.s_active_page_type == eGuiMenuPageType.GMP_EXIT_GAME && _activate_page_type == eGuiMenuPageType.GMP_SPECIAL_NEXT) {
			OnGameExit();
			return;
		}

		// The energy shop is not opened while energy is already at its maximum.
		if(_activate_page_type == eGuiMenuPageType.GMP_SHOP_ENERGY
		   && PlayerInventory.GetEnergy() >= PlayerInventory.GetMaxEnergy()) {
			return;
		}

		if(_activate_page_type == eGuiMenuPageType.GMP_SPECIAL_REDEEM_CODE) {
			BillingSystem.RedeemCodeItem();
			return;
		}

		// BACK first handles special cases, then resolves to the previous history entry. Example:
		// history [MAIN, ARCADE_MAP, PLANE_SELECTION] resolves to ARCADE_MAP. With only one entry
		// it resolves to NONE and nothing happens.
		if(_activate_page_type == eGuiMenuPageType.GMP_SPECIAL_BACK) {
			if(GuiEvents.s_instance) GuiEvents.s_instance.UpdateGui();
			// Leaving the contact-approved page returns to the event points shop, or else the
			// coins shop, if either is in the history; leaving the events page clears the event
			// being played.
			if(GuiMenuPage.s_active_page_type==eGuiMenuPageType.GMP_SHOP_EVENT_CONTACT_APPROVED) {
				if(IsMenuPageInStack(eGuiMenuPageType.GMP_SHOP_EVENT_POINTS)) {
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SHOP_EVENT_POINTS);
					return;
				} else if(IsMenuPageInStack(eGuiMenuPageType.GMP_SHOP_COINS)) {
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SHOP_COINS);
					return;
				}
			} else if(GuiMenuPage.s_active_page_type == eGuiMenuPageType.GMP_EVENTS) {
				Achievements.s_event_playing = null;
			}
			_activate_page_type = (m_gui_pages_stack.Count > 1)
				? m_gui_pages_stack[m_gui_pages_stack.Count-2]
				: eGuiMenuPageType.GMP_NONE;
		} else if(_activate_page_type == eGuiMenuPageType.GMP_SPECIAL_NEXT) {
			// NEXT on a map page sets the game mode before moving on, while NEXT on the shop
			// pop-ups carries out its action and returns.
			switch(GuiMenuPage.s_active_page_type) {
				case eGuiMenuPageType.GMP_ARCADE_MAP: globals.s_game_mode = (int)eGameMode.GM_ARCADE; break;
				case eGuiMenuPageType.GMP_SURVIVAL_MAP: globals.s_game_mode = (int)eGameMode.GM_SURVIVE; break;
				case eGuiMenuPageType.GMP_SHOP_ENERGY: {
					// Refilling energy costs 50 gems and needs both enough gems and missing
					// energy. Analytics receives the missing amount, for example max 5 and energy
					// 2 gives 3, and AddEnergy is then called with the full maximum.
					if(PlayerInventory.GetGems() >= 50 && PlayerInventory.GetEnergy() < PlayerInventory.GetMaxEnergy()) {
						Analytics.OnBuyItemForGems("Energy", Mathf.Max(0, PlayerInventory.GetMaxEnergy() - PlayerInventory.GetEnergy()), "RT_ENERGY", 50);
						PlayerInventory.AddGems(-50);
						PlayerInventory.AddEnergy(PlayerInventory.GetMaxEnergy());
					}
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SPECIAL_BACK);
					return;
				}
				// The not-enough pop-up is closed through BACK before the matching shop opens, so
				// the pop-up doesn't stay in the history under the shop.
				case eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_GEMS:
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SPECIAL_BACK);
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SHOP_GEMS);
					return;
				case eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_COINS:
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SPECIAL_BACK);
					ActivateMenuPageInternal(eGuiMenuPageType.GMP_SHOP_COINS);
					return;
				default: break;
			}
			GuiMenuPage cur_page_next = FindMenuPage(GuiMenuPage.s_active_page_type);
			if(cur_page_next) {
				eGuiMenuPageType cur_page_type = GuiMenuPage.s_active_page_type;
				// The page may change the active page itself while handling OnNextButtonClick; in
				// that case this request ends, and the page's next_page_type is used otherwise.
				cur_page_next.gameObject.SendMessage("OnNextButtonClick", null, SendMessageOptions.DontRequireReceiver);
				if(cur_page_type != GuiMenuPage.s_active_page_type) return;
				_activate_page_type = cur_page_next.next_page_type;
			} else {
				_activate_page_type = eGuiMenuPageType.GMP_NONE;
			}
		}
		// BUY_ITEM buys the selected weapon slot or plane on those two pages and doesn't change
		// page; on other pages the request falls through and ends as an unknown page.
		if(_activate_page_type == eGuiMenuPageType.GMP_SPECIAL_BUY_ITEM) {
			switch(GuiMenuPage.s_active_page_type) {
				case eGuiMenuPageType.GMP_SHOP_WEAPONS:
					if(GuiShop.s_instance && GuiShop.s_instance.GetSelectedSlot())
						GuiShop.s_instance.GetSelectedSlot().BuyItem();
					return;
				case eGuiMenuPageType.GMP_PLANE_SELECTION:
					if(m_gui_plane_selection)
						m_gui_plane_selection.BuyItem();
					return;
				default: break;
			}
		} else if(_activate_page_type == eGuiMenuPageType.GMP_SPECIAL_LOAD_MISSION) {
			LoadPreparedMission();
			return;
		}

		if(_activate_page_type == eGuiMenuPageType.GMP_NONE) return;

		GuiMenuPage next_page = FindMenuPage(_activate_page_type);
		if(!next_page)
			return;

		// A page flagged remove_from_stack is dropped from the history as soon as it is left, so
		// BACK skips over it.
		GuiMenuPage cur_page = FindMenuPage(GuiMenuPage.s_active_page_type);
		if(cur_page && cur_page.remove_from_stack)
			m_gui_pages_stack.Remove(GuiMenuPage.s_active_page_type);

		// A new page is pushed. A page already in the history cuts off everything after it, for
		// example [MAIN, A, B, C] becomes [MAIN, A] when A is activated.
		int page_in_stack_ix = m_gui_pages_stack.IndexOf(_activate_page_type);
		if(page_in_stack_ix == -1)
			m_gui_pages_stack.Add(_activate_page_type);
		else if(page_in_stack_ix + 1 < m_gui_pages_stack.Count)
			m_gui_pages_stack.RemoveRange(page_in_stack_ix+1, m_gui_pages_stack.Count - (page_in_stack_ix+1));

		// The label keys are picked by the incoming page; the event details page keeps whatever
		// text it already has.
		if(m_next_button_label) {
			if(next_page.page_type == eGuiMenuPageType.GMP_SHOP_DAILY_REWARD)
				SetNextButtonText("Claim");
			else if(next_page.next_page_type == eGuiMenuPageType.GMP_SPECIAL_LOAD_MISSION)
				SetNextButtonText("PLAY");
			else if(next_page.next_page_type == eGuiMenuPageType.GMP_SPECIAL_BUY_ITEM)
				SetNextButtonText("BUY");
			else if(next_page.page_type != eGuiMenuPageType.GMP_EVENT_DETAILS)
				SetNextButtonText("NEXT");
		}

		// A pop-up opens over the current page, so the other pages stay active.
		if(!next_page.pop_up) {
			for(int i = 0; i < m_menu_pages.Length; i++)
				if(m_menu_pages[i] && m_menu_pages[i].page_type != _activate_page_type)
					m_menu_pages[i].DeactivatePage();
		}
		next_page.ActivatePage();

		// For an event that requires a specific airplane, that plane model is forced and the
		// selection list is scrolled to it.
		if(_activate_page_type==eGuiMenuPageType.GMP_PLANE_SELECTION && Achievements.EventAirplaneSpecific()) {
			player_controller.s_instance.UpdatePlaneModelByType(Achievements.s_event_playing.airplane_type);
			GuiPlaneSelection plane_selection = (GuiPlaneSelection)next_page.GetComponent(typeof(GuiPlaneSelection));
			if(plane_selection) {
				plane_selection.SelectionScrollCenter(player_controller.s_plane_model_ix);
				plane_selection.UpdateGui();
			}
		}

		this.UpdateNextButtonState();

		if(_activate_page_type == eGuiMenuPageType.GMP_MAIN_MENU) {
			if(GuiEvents.s_instance) GuiEvents.s_instance.UpdateGui();
			if(GuiSelectLanguage.s_language_changed) {
				GuiSelectLanguage.s_language_changed = false;
				this.UpdateGuiWithMessage();
			}
			// A due daily reward is opened on reaching the main page only when no rank-up is
			// pending (last rank equals the current rank), so the rank-up page is shown first.
			if(this.m_show_daily_rewards_later && GuiMainMenu.s_last_rank == PlayerInventory.GetRank()) {
				this.m_show_daily_rewards_later = false;
				ActivateMenuPage(eGuiMenuPageType.GMP_SHOP_DAILY_REWARD);
			}
		}
	}

	/// <summary>
	/// The next button is shown only when the active page has a next page; the back button is
	/// hidden only on the daily reward page, where the reward has to be claimed.
	/// </summary>
	public virtual void UpdateNextButtonState() {
		if(!m_next_button_root)
			return;
		GuiMenuPage next_page = FindMenuPage(GuiMenuPage.s_active_page_type);
		if(!next_page)
			return;
		m_next_button_root.SetActive(next_page.next_page_type != eGuiMenuPageType.GMP_NONE);
		if(m_back_button_root)
			m_back_button_root.SetActive( (GuiMenuPage.s_active_page_type != eGuiMenuPageType.GMP_SHOP_DAILY_REWARD) );
	}
	
	/// <summary>
	/// When a localize component is present, the text is treated as a localization key; otherwise
	/// it is written to the label as it is.
	/// </summary>
	public virtual void SetNextButtonText(string _text) {
		if(m_next_button_localize) {
			m_next_button_localize.key = _text;
			m_next_button_localize.OnLocalize();
		} else if(m_next_button_label) {
			m_next_button_label.text = _text;
		}
	}

	public virtual void ActivateNextButton(bool _activate) {
		if(m_next_button_root)
			m_next_button_root.SetActive(_activate);
	}

	/// <summary>
	/// Enables or disables both the main next button and the one on the map, but only when the main
	/// next button root exists.
	/// </summary>
	public virtual void EnableNextButton(bool _enable) {
		if(m_next_button_root) {
			EnableNextButtonOnMap(_enable);
			UIButton next_button = (UIButton)m_next_button_root.GetComponent(typeof(UIButton));
			if(next_button) next_button.isEnabled = _enable;
		}
	}

	public virtual void EnableNextButtonOnMap(bool _enable) {
		if(m_next_button_on_map) {
			UIButton next_button = (UIButton)m_next_button_on_map.GetComponent(typeof(UIButton));
			if(next_button) next_button.isEnabled = _enable;
		}
	}

	public virtual void OnSurvivalSelected() {
		StartCoroutine_Auto(this.UpdateGuiAfterButtonClick());
	}

	/// <summary>
	/// Adds 3 energy and refreshes only the player info widgets.
	/// </summary>
	public virtual void OnBuyEnergy3x() {
		PlayerInventory.AddEnergy(3);
		UpdateGuiPlayerInfoStatic();
	}
	/// <summary>
	/// Clears the event state and hides the menu airplane before the tutorial mission loads, like
	/// LoadPreparedMission but without touching scores.
	/// </summary>
	public virtual void OnLoadTutorialMission() {
		GuiVictory.s_played_event = null;
		Achievements.s_event_playing = null;
		gui_airplane.Deactivate();
		Missions.s_main_menu_loaded = false;
		globals.OnGameStartedFromMainMenu();
		Missions.LoadTutorialMission(true);
	}
	public virtual void OnClearFullGameUnlockDEBUG() {
		Reward.ClearFullGameUnlockDEBUG();
	}
	/// <summary>
	/// Wipes both preference stores; a debug build writes back one value and saves it, and the app
	/// then quits.
	/// </summary>
	public virtual void OnClearAllDataDEBUG() {
		PlayerPrefs.DeleteAll();
		ObscuredPrefs.DeleteAll();
		if(globals.s_debug) {
			ObscuredPrefs.SetInt("DEV_ID_KEY_PLACEHOLDER", 0);
			ObscuredPrefs.Save();
		}
		Application.Quit();
	}
	public virtual void OnUpdateFromGameDataForceReload() {
		GameDataWrapper.LoadItemsFromDevice();
		// A version check starts only when game data is neither loading nor already downloaded.
		if(!GameDataWrapper.DataLoading && !GameDataWrapper.DataDownloaded) StartCoroutine(GameDataWrapper.CheckVersionAndUpdateCR(true));
	}
	public virtual void OnSavedOrder() {
		ActivateMenuPage(eGuiMenuPageType.GMP_SHOP_EVENT_CONTACT_APPROVED);
	}

	public virtual void OnUnlockAllMissionsDEBUG() {
		Missions.UnlockAllMissionsDebug();
		UpdateGui();
	}

	public virtual void OnFullGameUnlockDEBUG() {
		Reward.FullGameUnlock();
		UpdateGui();
	}
	
	public virtual void OnShowMoreGames() {
		BillingCarrierBase.GetInstance().ShowMoreGames();
	}
	
	public virtual GuiMissionItem GetGuiMissionItem(MissionId _mission_id, int _mission_part, eDifficulty _difficulty) {
		for(int i=0; i<m_gui_mission_items.Length; i++)
			if(m_gui_mission_items[i].IsMissionInfoEqualTo(_mission_id, _mission_part, _difficulty))
				return m_gui_mission_items[i];
		return null;
	}

	public virtual void OnChangeResolution() {
		QualityManager.SetNextScreenResolution();
	}

	public virtual void OnChangeTargetFPS() {
		QualityManager.SetNextTargetFPS();
	}
	
	public virtual void OnCreatePlayerTester() {
		PlayerControllerTester.TesterStart(false);
	}

	public virtual void OnCreatePlayerTesterOneMission() {
		PlayerControllerTester.TesterStart(true);
	}

	public virtual void OnStopPlayerTester() {
		PlayerControllerTester.TesterStop();
	}

	public virtual void ShowRankUpPage() {
		StartCoroutine_Auto(ShowRankUpPageCR());
	}
	/// <summary>
	/// Waits one frame, then grants the rewards tied to the previous rank, stores the new rank as
	/// the baseline, and opens the level-up page.
	/// </summary>
	private IEnumerator ShowRankUpPageCR() {
		yield return null;

		int prev_max_energy = PlayerInventory.GetMaxEnergy();
		int prev_gems = PlayerInventory.GetGems();
		float prev_score_mp = PlayerInventory.GetScoreMP();

		PlayerInventory.AddRankRewards(s_last_rank);
		s_last_rank = PlayerInventory.GetRank();
		ActivateMenuPage(eGuiMenuPageType.GMP_RANK_LEVEL_UP);
		Analytics.OnUpdateRankLevel(PlayerInventory.GetRank());
	}

	public static bool IsMenuTutorialActive() {
		return (s_instance != null && s_instance.gui_tutorial != null && s_instance.gui_tutorial.IsTutorialActive());
	}

	/// <summary>
	/// Uses the event's first listed mission part. Without a list, it falls back to part 1 on EASY
	/// of BERLIN_2 for arcade or SURVIVAL_JAPAN_1 otherwise; the game mode always comes from the
	/// event.
	/// </summary>
	public static void PrepareMissionFromEvent(AchievementEx _event) {
		if(_event.mission_part_list != null) {
			MissionPart mission_part = _event.mission_part_list[0].mission_part;
			Missions.s_mission_id = mission_part.mission_id;
			Missions.s_mission_part = mission_part.mission_part;
			globals.s_difficulty = (int)mission_part.difficulty;
		} else {
			if(_event.game_mode == eGameMode.GM_ARCADE)
				Missions.s_mission_id = MissionId.BERLIN_2;
			else
				Missions.s_mission_id = MissionId.SURVIVAL_JAPAN_1;
			Missions.s_mission_part = 1;
			globals.s_difficulty = (int)eDifficulty.EASY;
		}
		globals.s_game_mode = (int)_event.game_mode;
	}

	public virtual void DebugAddCoins() {
		PlayerInventory.AddCoins(10000);	
	}
	public virtual void DebugAddIngots() {
		PlayerInventory.AddGems(10);	
	}

	public virtual void OnLoadCredits() {
		GuiVictory.s_played_event = null;
		Achievements.s_event_playing = null;
		gui_airplane.Deactivate();
		Missions.s_main_menu_loaded = false;
		AdsUtils.HideAds();
		GuiEmptyScene.LoadEmptySceneThenLevel("AirAttack_2_x_Credits");
	}

	public virtual void OnOpenNotificationSettings() {
		PlatformUtils.OpenAndroidSettingsPage();
	}

	/// <summary>
	/// Selects the last played campaign item only if that part is unlocked. With no last played
	/// record, it selects the first item instead; the GUI is refreshed in every case.
	/// </summary>
	public virtual void SelectLastPlayedCampaign() {
		Logger.LogInfo(Missions.s_last_played_arcade);
		if(Missions.s_last_played_arcade!=null) {
			Logger.LogInfo(Missions.s_last_played_arcade.mission_id);
			for(int i = 0; i < this.m_gui_mission_items.Length; i++) {
				if(m_gui_mission_items[i].IsMissionInfoEqualTo(Missions.s_last_played_arcade) && Missions.IsMissionPartUnlocked(m_gui_mission_items[i].mission_id,m_gui_mission_items[i].mission_part,(int)m_gui_mission_items[i].difficulty)) {
					m_selected_gui_mission_item = m_gui_mission_items[i];
					m_selected_gui_mission_item.selected_before_reload = false;
					m_selected_gui_mission_item.SelectMissionItem();
					break;
				}
			}
		} else if(m_gui_mission_items[0]) {
			m_selected_gui_mission_item = m_gui_mission_items[0];
			m_selected_gui_mission_item.selected_before_reload = false;
			m_selected_gui_mission_item.SelectMissionItem();
		}
		UpdateGui();
	}

	/// <summary>
	/// Sends the same click to both bottom panels: 0 opens the rewards tab, 1 the leaderboard
	/// rewards tab, and any other index the challenges tab.
	/// </summary>
	public virtual void SelectBottomPanelTab(int index) {
		if(index == 0) {
			if(events_bottom_panel && events_bottom_panel.gui_rewards_package) events_bottom_panel.gui_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			if(survival_bottom_panel && survival_bottom_panel.gui_rewards_package) survival_bottom_panel.gui_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		} else if(index == 1) {
			if(events_bottom_panel && events_bottom_panel.gui_leaderboards_rewards_package) events_bottom_panel.gui_leaderboards_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			if(survival_bottom_panel && survival_bottom_panel.gui_leaderboards_rewards_package) survival_bottom_panel.gui_leaderboards_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		} else {
			if(events_bottom_panel && events_bottom_panel.gui_challenges_rewards_package) events_bottom_panel.gui_challenges_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
			if(survival_bottom_panel && survival_bottom_panel.gui_challenges_rewards_package) survival_bottom_panel.gui_challenges_rewards_package.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Updates the player's score position only on the events panel, and only when its shown event
	/// has the given identifier.
	/// </summary>
	public virtual void UpdateBottomPanelTabPlayerScorePosition(int _player_score_position, string _event_id) {
		if(string.IsNullOrEmpty(_event_id))
			return;
		if(events_bottom_panel && events_bottom_panel.GetAchievement() && events_bottom_panel.GetAchievement().GetIdentifier() == _event_id) {
			events_bottom_panel.SetPlayerScorePosition(_player_score_position);
			events_bottom_panel.UpdateRankGui();
		}
	}

	/// <summary>
	/// Switching from portrait first shows a performance warning modal when the message page exists
	/// and is hidden; in all other cases the orientation changes at once.
	/// </summary>
	public virtual void OnChangeOrientationClick() {
		if(s_wait_for_orientation_change) return;

		if(!PlatformUtils.IsLandscape() && GuiMessagePage.s_instance != null && !GuiMessagePage.s_instance.gameObject.active) {
			GuiMessagePage.s_instance.ShowModal(Localization.Get("SID_Performance_Warning"), Localization.Get("SID_Performance_Warning_Info"), MessagePageType.MPT_LANDSCAPE);
		} else {
			OrientationChangeCR();
		}
	}

	public virtual void OnChangeOrientationFromConfirmDialog() {
		OrientationChangeCR();
	}

	/// <summary>
	/// Sets the wait flag, clears event state and ads, flips between portrait and landscape-left,
	/// and reloads the main menu, whose Start clears the flag again.
	/// </summary>
	public virtual void OrientationChangeCR() {
		if(s_wait_for_orientation_change) return;
		s_wait_for_orientation_change = true;
		GuiVictory.s_played_event = null;
		Achievements.s_event_playing = null;
		gui_airplane.Deactivate();
		AdsUtils.HideAds();
		AdsUtils.ClearBannerView();
		Screen.orientation = PlatformUtils.IsLandscape() ? ScreenOrientation.Portrait : ScreenOrientation.LandscapeLeft;
		Missions.LoadMainMenu();
	}

	public virtual void OnCoopSinglePlayerClick() {
		VelvoNia.GlobalEx.s_coop = false;
	}
	public virtual void OnCoopTwoPlayersClick() {
		VelvoNia.GlobalEx.s_coop = true;
	}
	public virtual void OnCoopTwoPlayersToggle() {
		VelvoNia.GlobalEx.s_coop = !VelvoNia.GlobalEx.s_coop;
	}

	/// <summary>
	/// Each icon offers the orientation the screen is not in: the landscape icons show in portrait,
	/// and the portrait icons show in landscape.
	/// </summary>
	public virtual void UpdateOrientationIcon() {
		if(icon_orientation_to_landscape)
			icon_orientation_to_landscape.SetActive(!PlatformUtils.IsLandscape());
		if(icon_orientation_to_landscape_2)
			icon_orientation_to_landscape_2.SetActive(!PlatformUtils.IsLandscape());
		if(icon_orientation_to_portrait)
			icon_orientation_to_portrait.SetActive(PlatformUtils.IsLandscape());
		if(icon_orientation_to_portrait_2)
			icon_orientation_to_portrait_2.SetActive(PlatformUtils.IsLandscape());
	}

	public virtual void OnGameExit() {
		globals.GameExitStatic();
	}

	public virtual void OnShowHighScore() {
		StartCoroutine_Auto(OnShowHighScoreCR());
	}
	/// <summary>
	/// Opens the leaderboard page on the tab for the current event, campaign or survival mode. It
	/// then waits one frame before asking the page to update its selected button.
	/// </summary>
	public virtual IEnumerator OnShowHighScoreCR() {
		GuiMenuPage leaderboard_page = FindMenuPage(eGuiMenuPageType.GMP_FRIENDS);
		if(leaderboard_page) {
			GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_FRIENDS);
			if(Achievements.s_event_playing)
				leaderboard_page.SendMessage("OnShowLeaderboardsForEventId", Achievements.s_event_playing.GetIdentifier(), SendMessageOptions.DontRequireReceiver);
			else if(globals.IsArcade())
				leaderboard_page.SendMessage("OpenCampaignTab", null, SendMessageOptions.DontRequireReceiver);
			else
				leaderboard_page.SendMessage("OpenSurvivalTab", null, SendMessageOptions.DontRequireReceiver);
			yield return null;
			leaderboard_page.SendMessage("UpdateSelectedButton", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public virtual void OnRateThisApp() {
		StartCoroutine_Auto(OnRateThisAppCR());
	}

	/// <summary>
	/// The rate button is hidden and the prompt marked done before the store page opens. The
	/// times-shown counter goes into grouped analytics, and a short wait comes before RateThisApp
	/// is called.
	/// </summary>
	public virtual IEnumerator OnRateThisAppCR() {
		if(rate_this_app_button != null) rate_this_app_button.SetActive(false);
		ObscuredPrefs.SetInt("rate_this_app_done", 1);
		int shown_cnt = ObscuredPrefs.GetInt("rate_this_app_shown_cnt", 0);
		Analytics.PostMissionEvent("Rate_This_App", 1);

		Analytics.PostMissionEventGroupBy("Rate_This_App", shown_cnt, 5, false, false);

		yield return new WaitForSeconds(0.2f);
		globals.RateThisApp();
	}

	public virtual void OnEventsReloadDebug() {
		// Moves the recorded download date back one day before the reconnect handler runs, so the
		// last download looks a day older.
		EventManager.m_last_download_date = EventManager.m_last_download_date.AddDays(-1);
		EventManager.Instance.OnInternetReconnect();
	}
}
