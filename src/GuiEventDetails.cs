/*
 * Drives one event entry or event-details page in the NGUI menu. SetAchievement binds an
 * AchievementEx, UpdateGui fills labels, icons, reward packages and buttons from it, and Update
 * keeps the countdown slider and time label in step with InternetTime. The button handlers hand
 * the event to GuiMainMenu, either to start a mission from it or to open the details page. The
 * player's leaderboard rank comes from the GetRankCR coroutine, which waits for social data and
 * then for EventManager's GetScorePositionCB callback. SocialEx challenges become up to three coin
 * rewards with sender photos, rebuilt when ChallengesReloaded fires or the GUI refreshes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;
using VelvoNia.Objects;
using VelvoNia.UIParts;

[System.Serializable]
public class GuiEventDetails : MonoBehaviour
{
	public UILabel name_label = null;
	public UILabel description_label = null;
	public UITexture icon_ui_texture = null;
	public UITexture icon_cornered = null;
	public bool icon_cornered_with_parent = false;
	public UISprite icon_weapon_ui_sprite = null;
	public bool show_one_icon_only = false;
	public UISlider progress_slider = null;
	public GuiRewardsPackage gui_rewards_package = null;
	public GuiRewardsPackage gui_leaderboards_rewards_package = null;
	public GuiRewardsPackage gui_challenges_rewards_package = null;
	public UILabel gui_rank_label = null;
	public GameObject participate_button = null;
	public GameObject play_button = null;
	public GameObject claim_reward_button = null;
	public UISlider time_slider = null;
	public UILabel time_label = null;
	/// <summary>
	/// Fetched lazily from time_label in Update, and set back to null once the finished state is
	/// drawn, so it is fetched again later.
	/// </summary>
	private TweenAlpha time_label_tween = null;
	public PlayerNickNamePageGUI nickNamePage = null;
	public GameObject waiting_panel = null;
	public GameObject real_model_label_icon = null;
	public UITexture mission_ui_texture = null;
	public UITexture island_ui_texture = null;		//	используется для отрисовки текущего острова в окне с описанием ивента
	public UILabel survival_distance_label = null;
	public UILabel survival_score_label = null;
	public GuiEvents gui_events = null;
	public bool rewardPage = false;
	public GuiEventElements[] gui_leaderboards_elements = null;
	public GameObject new_event_anim = null;
	public GameObject changed_event_anim = null;
	public bool event_panel = false;

	/// <summary>
	/// The event shown. When null, UpdateGui only blanks the name and description and skips the
	/// icons, rewards and buttons.
	/// </summary>
	private AchievementEx m_achievement = null;
	/// <summary>
	/// -1 means the rank is not known yet and shows as "...". -2 means there is no score to rank
	/// and shows as "-". 0 or above is a position, shown as at least 1.
	/// </summary>
	private int m_player_position = -1;
	/// <summary>
	/// True while a GetScorePosition request is pending. GetRankCR skips its whole body while this
	/// is set, so requests never overlap.
	/// </summary>
	private bool m_position_loading = false;
	/// <summary>
	/// The cloned mission texture root. Because this is kept, UpdateGui clones it at most once per
	/// component.
	/// </summary>
	private GameObject copied_island_textures_root = null;

	public virtual void Start()
	{
		// Subscribes only when there is a challenges package, matching the test in OnDestroy. A
		// new delegate can still unsubscribe because delegates compare equal by target and method.
		if(gui_challenges_rewards_package)
			SocialEx.Instance.ChallengesReloaded += new DataLoadedEventHandler(ChallengesReloaded);
		// Backdating by 60 seconds makes the first active Update redraw the time label at once
		// instead of after a minute.
		last_set_label_text_time = Time.time - 60;
	}
	
	public virtual void OnDestroy()
	{
		// The SocialEx.Instance check skips unsubscribing when no SocialEx object exists.
		if(gui_challenges_rewards_package && SocialEx.Instance)
			SocialEx.Instance.ChallengesReloaded -= new DataLoadedEventHandler(ChallengesReloaded);
	}
	
	public virtual void OnClick()
	{
		// The first click on a new event marks it seen, both on the object and in EventManager,
		// then lowers the notification count.
		if(m_achievement && m_achievement.isNew){
			m_achievement.isNew = false;
			EventManager.Instance.SetEventAsOld(m_achievement.GetIdentifier());
			if(GuiEvents.s_instance) GuiEvents.s_instance.UpdateNotifyNumber();
			UpdateGui();
		}
		// The selection is passed to GuiEvents before the final refresh.
		if(GuiEvents.s_instance)
			GuiEvents.s_instance.OnSelectItem(this);
		UpdateGui();
	}
	
	/// <summary>
	/// Set once the not-running state is drawn, so that branch of Update runs once per bound event.
	/// SetAchievement clears it.
	/// </summary>
	private bool event_finished_right_away = false;
	/// <summary>
	/// Time.time of the last time-label redraw. It is only refreshed when time_label exists, so
	/// without a label the slider is recomputed every frame.
	/// </summary>
	private float last_set_label_text_time;

	public virtual void Update ()
	{
		// always_on is constant true, so the test below is simply whether the event is active.
		bool always_on = true;
		if (m_achievement != null)
		{
			DateTime date = InternetTime.UTCNow;
			// isActive is recomputed every frame: validFrom is inclusive and validTo is exclusive.
			m_achievement.isActive = m_achievement.validFrom <= date && date < m_achievement.validTo;
			if (m_achievement.isActive == always_on) {
				// раз в минуту перепроставляем времязаглушки. проверять/устанавливать вполне достаточная частота. событий меняющих состояние часов с такой точностью быть не может
				if (Time.time - last_set_label_text_time >= 60f)
				{
					//	прогресс бар
					if (time_slider)
					{
						time_slider.gameObject.SetActive (true);
						// The slider shows the fraction of time elapsed. Example: 4 days into a
						// 10-day event gives 0.4. A zero-length event gives 0.
						double total_time = (m_achievement.validTo - m_achievement.validFrom).TotalSeconds;
						double lost_time = (date - m_achievement.validFrom).TotalSeconds;
						time_slider.value = (total_time > 0) ? (float)(lost_time / total_time) : 0f;
					}
					//	лейбл с временем
					if (time_label) {
						string label_text = string.Empty;
						// TimeSpan.Days truncates, so 1 day 23 hours left gives 1 and the singular
						// day string.
						int days_left = (m_achievement.validTo - date).Days;
						if (time_label_tween == null) time_label_tween = (TweenAlpha)time_label.GetComponent(typeof(TweenAlpha));
						if ( days_left >= 1) {
							if ( time_label_tween && time_label_tween.enabled ) time_label_tween.enabled = false;
							time_label.text = days_left + " " + (days_left != 1 ? Localization.Get ("SID_Days") : Localization.Get ("SID_Day"));
						} else {
							// Adding one minute rounds the clock up. Example: 0:30:20 left gives 0
							// hours and 31 minutes, shown as "00:31".
							int hours_left = (m_achievement.validTo.AddMinutes(1) - date).Hours;
							int minutes_left = (m_achievement.validTo.AddMinutes(1) - date).Minutes;
							double total_seconds_left = (m_achievement.validTo - date).TotalSeconds;
							if (time_label_tween != null) {
								// Under 300 seconds left the tween is enabled and animates the
								// label's alpha. It is turned off again when a day or more remains
								// or the event ends.
								if (total_seconds_left < 300) {
									if ( !time_label_tween.enabled ) time_label_tween.enabled = true;
								}
							}
							// Both parts are zero-padded to two digits. Example: 7 hours 5 minutes
							// becomes "07:05".
							time_label.text = string.Format ("{0}:{1}",
			                                                 (hours_left >= 10) ? hours_left.ToString() : ("0" + hours_left.ToString()),
															 (minutes_left >= 10) ? minutes_left.ToString() : ("0" + minutes_left.ToString()));
						}
						last_set_label_text_time = Time.time;
					}
				}
			}
			else if(!event_finished_right_away)
			{
				// Reached whenever the event is not active, both before validFrom and after
				// validTo. In both cases the slider is full and the label shows the finished text.
				if(time_slider)
				{
					time_slider.gameObject.SetActive (true);
					time_slider.value = 1f;
				}
				if (time_label)
				{
					time_label.text = Localization.Get("SID_Finished");
					if( time_label_tween ) {
						time_label_tween.ResetToBeginning();
						time_label_tween.enabled = false;
						time_label_tween = null;
					}
				}
				// The buttons follow the dates: an event found not running offers no take part.
				UpdateGui ();
				event_finished_right_away = true;
			}
		}
	}
	
	public virtual void OnShowLeaderboards()
	{
		if ((m_achievement != null) && (GuiMainMenu.s_instance != null)) {
			// Opens the friends page and passes it the event identifier. DontRequireReceiver
			// avoids an error if the page has no handler for it.
			var gui_menu_page = GuiMainMenu.FindMenuPage( eGuiMenuPageType.GMP_FRIENDS );
			if (gui_menu_page) {
				GuiMainMenu.ActivateMenuPage (eGuiMenuPageType.GMP_FRIENDS);
				gui_menu_page.SendMessage ("OnShowLeaderboardsForEventId", m_achievement.GetIdentifier (), SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void Main ()
	{
	}

	/// <summary>
	/// Expects a non-null achievement, because it calls GetRewardsPackage straight away. It resets
	/// the rank to unknown and re-arms the not-running redraw, but does not call UpdateGui itself.
	/// </summary>
	public virtual void SetAchievement (AchievementEx _achievement)
	{
		m_achievement = _achievement;
		if (gui_rewards_package && m_achievement.GetRewardsPackage() != null) {
			gui_rewards_package.SetAchievement (m_achievement);
			gui_rewards_package.SetRewardsPackage (m_achievement.GetRewardsPackage ());
		}
		if (gui_leaderboards_rewards_package && m_achievement.GetTopPlayersRewardsPackage () != null)
			gui_leaderboards_rewards_package.SetRewardsPackage (m_achievement.GetTopPlayersRewardsPackage ());
		
		m_player_position = -1;
		event_finished_right_away = false;
	}

	/// <summary>
	/// Callback given to EventManager.GetScorePosition. Clearing m_position_loading ends the wait
	/// loop in GetRankCR.
	/// </summary>
	public virtual void GetScorePositionCB (int pos)
	{
		m_player_position = pos;
		m_position_loading = false;
	}

	public virtual void OnRankDetailSelected ()
	{
		if (GuiEvents.s_instance != null && m_achievement != null)
			GuiEvents.s_instance.UpdatePlayerScorePosition (m_achievement.GetIdentifier ());
	}

	public virtual void StartGetRank ()
	{
		StartCoroutine_Auto(GetRankCR());
	}

	public virtual IEnumerator GetRankCR ()
	{
		// If a load is already running, the coroutine ends without doing anything.
		if (GuiMainMenu.s_instance != null && m_achievement != null && !m_position_loading)
		{
			var event_name = m_achievement.GetIdentifier ();
			
			// Only queries when the rank is unknown. A stored position, including -2, is reused
			// until SetAchievement or SetPlayerScorePosition changes it.
			if (m_player_position == -1)
			{
				//	дождаться соц.данных
				if (waiting_panel)
					waiting_panel.SetActive (true);
				//	ожидаем лидерборд только если подключен к интернету
				if (ConnectionChecker.Connected)
				{
					m_position_loading = true;
					Debug.Log("GuiEventDetails.GetRankCR() !!!!!!");
					
					// Polls once per frame until SocialEx exists and reports its player data
					// prepared.
					while (SocialEx.Instance == null || !SocialEx.Instance.PlayerDataPrepared)
						yield return null;
					
					// The saved score is keyed by the event identifier. A score of 0 means nothing
					// to rank, so -2 is set without a query.
					var score = ScorePrefs.GetInt (event_name, 0);
					if (score > 0)
						EventManager.Instance.GetScorePosition (score, event_name, GetScorePositionCB);
					else {
						m_player_position = -2;
						m_position_loading = false;
					}

					// Waits for GetScorePositionCB. When offline this step is skipped, the
					// position stays -1 and the label shows "...".
					while (m_position_loading)
						yield return null;
				}
				if (waiting_panel)
					waiting_panel.gameObject.SetActive (false);
			}
			
			// The bottom panel is told the position even when it is still -1 or -2.
			if( GuiMainMenu.s_instance ) GuiMainMenu.s_instance.UpdateBottomPanelTabPlayerScorePosition (m_player_position, event_name);

			yield return null;
		}
	}

	public virtual void SetPlayerScorePosition (int _player_score_position)
	{
		m_player_position = _player_score_position;
	}

	public virtual void UpdateRankGui ()
	{
		// Positions below 0 are passed to the package as 10000, and position 0 is raised to 1.
		if (gui_leaderboards_rewards_package != null)
			gui_leaderboards_rewards_package.UpdateGui (m_player_position >= 0 ? Mathf.Max (1, m_player_position) : 10000);

		if (gui_rank_label != null)
			gui_rank_label.text = Localization.Get ("SID_Score_Position") + ": [ffdb4e]" + (m_player_position >= 0 ? Mathf.Max(m_player_position, 1).ToString() : (m_player_position == -1 ? "..." : "-")) + "[-]";
	}

	public virtual void OnParticipate ()
	{
		if (!m_achievement)
			return;
		// Swaps to the play button at once, marks the event as joined, then launches it through
		// OnPlayEvent.
		if (participate_button)
			participate_button.gameObject.SetActive (false);
		if (play_button)
			play_button.gameObject.SetActive (true);
		m_achievement.SetParticipating (true);
		OnPlayEvent ();
	}

	public virtual void CancelNickName ()
	{
	}

	public virtual void OnMenuPageActivated ()
	{
		if( GuiMainMenu.s_instance != null)
			GuiMainMenu.s_instance.SetNextButtonText ("NEXT");
		UpdateGui ();
	}

	public virtual void OnNextButtonClick ()
	{
		if (!m_achievement)
			return;
	
		if (GuiMainMenu.s_instance == null)
			return;
		
		// While the event runs, Next plays it. Afterwards Next is disabled and the reward is
		// claimed. The top-player reward is claimed only when a rank of 0 or above is known.
		if (m_achievement.isActive)
			OnPlayEvent ();
		else {
			GuiMainMenu.s_instance.EnableNextButton (false);
			m_achievement.ClaimReward ();
			if (m_player_position >= 0)
				m_achievement.ClaimTopPlayersReward (m_player_position);
		}
	}
	
	public virtual void OnPlayEvent ()
	{
		if (!m_achievement)
			return;

		if (GuiMainMenu.s_instance == null)
			return;
		
		if (!m_achievement.GetParticipating ())
			m_achievement.SetParticipating (true);
		
		// Order: mark this as the event being played, clear its stats and the global score and
		// distance, build the mission from the event, then open plane selection.
		Achievements.s_event_playing = m_achievement;
		m_achievement.ClearStats ();
		globals.ClearScoreAndDistance ();
		GuiMainMenu.PrepareMissionFromEvent (m_achievement);
		GuiMainMenu.ActivateMenuPage (eGuiMenuPageType.GMP_PLANE_SELECTION);
	}

	public virtual void OnShowDetails()
	{
		if (!m_achievement)
			return;
		
		if (GuiMainMenu.s_instance == null)
			return;
		
		// Loads this event into the GuiEventDetails on the shared details page before activating
		// that page. Nothing happens if the page or component is missing.
		GuiMenuPage gui_menu_page = GuiMainMenu.FindMenuPage( eGuiMenuPageType.GMP_EVENT_DETAILS );
		if (gui_menu_page) {
			GuiEventDetails gui_event_details = (GuiEventDetails)gui_menu_page.GetComponent(typeof(GuiEventDetails));
			if(gui_event_details){
				gui_event_details.SetAchievement(m_achievement);
				GuiMainMenu.ActivateMenuPage( eGuiMenuPageType.GMP_EVENT_DETAILS );
			}
		}
	}

	public virtual void OnClaimReward()
	{
		if (!m_achievement)
			return;
		// Claiming from a list entry only opens the details page, where Next does the actual
		// claim.
		OnShowDetails ();
	}

	public virtual AchievementEx GetAchievement()
    {
        return m_achievement;
    }

	public virtual void UpdateGui()
	{
		// Backdating forces the next Update to redraw the time slider and label.
		last_set_label_text_time = Time.time - 60;
		
		// Uses this component's own GuiEvents reference if set, otherwise the global instance.
		GuiEvents cur_gui_ref = gui_events != null ? gui_events : GuiEvents.s_instance;
		
		int progress = 0;
		
		if (m_achievement)
		{
			// Outside the main menu, the current in-mission progress is used instead of the stored
			// progress.
			progress = Missions.IsMainMenuLoaded() ? m_achievement.GetAchievementProgress() : m_achievement.GetCurrentAchievementProgress ();
			
			if (name_label) name_label.text = m_achievement.GetLocalizedName();
			if (description_label) description_label.text = m_achievement.GetLocalizedText1();
			if (icon_ui_texture && cur_gui_ref != null)
			{
				Texture icon = cur_gui_ref.GetEventIcon (m_achievement.enemy_type);
				icon_ui_texture.gameObject.SetActive (icon != null);
				icon_ui_texture.mainTexture = icon;
			}
			// Hidden first; it is shown again only if an airplane icon is found.
			if (icon_cornered) icon_cornered.gameObject.SetActive (false);
			if (icon_cornered && cur_gui_ref != null)
			{
				Texture icon = null;
				if (m_achievement.airplane_type != PlayerPlaneType.PPT_NONE)
					icon = cur_gui_ref.GetAirplaneIcon (m_achievement.airplane_type);
				// With icon_cornered_with_parent, the parent object is toggled instead of the
				// texture's own object.
				if (icon_cornered_with_parent && icon_cornered.transform.parent) {
					var gui_event_icon_cornered = icon_cornered.transform.parent.gameObject;
					gui_event_icon_cornered.SetActive(icon != null);
				} else icon_cornered.gameObject.SetActive (icon != null);
				icon_cornered.mainTexture = icon;
			}
			// The weapon sprite is also hidden first and shown only when some sprite is found.
			if (icon_weapon_ui_sprite) icon_weapon_ui_sprite.gameObject.SetActive (false);
			if (icon_weapon_ui_sprite && cur_gui_ref != null && m_achievement.weapon_type != eSpecialWeaponType.SW_NONE)
			{
				UISprite icon = null;
				//	для страниц с флагом формации бокового вооружения попробуем вытянуть корректный спрайт
				if (m_achievement.airplane_type != PlayerPlaneType.PPT_NONE &&
				    player_controller.s_instance != null &&
				    (m_achievement.HasEventFlag(EventFlag.EF_SIDE_PLANES_1) || m_achievement.HasEventFlag(EventFlag.EF_SIDE_PLANES_2) || 
				     m_achievement.HasEventFlag(EventFlag.EF_SIDE_PLANES_3) || m_achievement.HasEventFlag(EventFlag.EF_SIDE_PLANES_4) ||
				     m_achievement.HasEventFlag(EventFlag.EF_SIDE_PLANES_5)))
				{
					var player = player_controller.s_instance.GetPlayerPlaneModel(m_achievement.airplane_type);
					if (player && player.side_planes != null && player.side_planes.Length > 0 && player.side_planes[0])
						icon = player.side_planes[0].GetSidePlanesFormationUISprite (m_achievement.HasEventFlag (EventFlag.EF_FORMATION_2) ? 1 : 0);
				}
				//	или вытянем спрайт стандартной пушки
				if (!icon)
				{
					// Falls back to the standard special-weapon sprite when no formation sprite
					// was found.
					PlayerSpecialWeapon weapdata = PlayerInventory.s_instance.GetWeapon (m_achievement.weapon_type);
					if (weapdata)
						icon = weapdata.GetUISprite ();
				}
				if (icon) {
					// Copies the atlas and sprite name onto this widget rather than reusing the
					// source sprite object.
					icon_weapon_ui_sprite.atlas = icon.atlas;
					icon_weapon_ui_sprite.spriteName = icon.spriteName;
					icon_weapon_ui_sprite.gameObject.SetActive (true);
				}
			}
			//	для определённых типов страниц иконка самолёта не отображается, а только специальная иконка
			if (show_one_icon_only && icon_ui_texture != null && cur_gui_ref != null)
			{
				// The flags are tested in order, so a later match overrides an earlier one: speed
				// beats cycle without gunner, which beats cycle.
				Texture event_flag_icon = null;
				
				//	событие-цикл
				if(m_achievement.HasEventFlag(EventFlag.EF_CYCLE))
					event_flag_icon = cur_gui_ref.GetEventFlagIcon( EventFlag.EF_CYCLE );
				//	событие-цикл (без верхнего стрелка)
				if(m_achievement.HasEventFlag(EventFlag.EF_CYCLE_NO_TAIL_GUNNER))
					event_flag_icon = cur_gui_ref.GetEventFlagIcon( EventFlag.EF_CYCLE_NO_TAIL_GUNNER );
				//	событие-ускорение
				if(m_achievement.HasEventFlag(EventFlag.EF_SPEED_ICON))
					event_flag_icon = cur_gui_ref.GetEventFlagIcon( EventFlag.EF_SPEED_ICON );
				
				if (event_flag_icon) {
					icon_ui_texture.gameObject.SetActive (true);
					icon_ui_texture.mainTexture = event_flag_icon;
					if (icon_weapon_ui_sprite)
						icon_weapon_ui_sprite.gameObject.SetActive (false);
				}

				// For PLAYER_HIT events with a visible texture, the weapon sprite is dropped.
				if (m_achievement.enemy_type == eEnemyType.PLAYER_HIT && icon_ui_texture.gameObject.active && icon_weapon_ui_sprite)
					icon_weapon_ui_sprite.gameObject.SetActive (false);
			}
			// If the weapon sprite is still visible, the texture is hidden, so with
			// show_one_icon_only at most one of the two is shown.
			if (show_one_icon_only && icon_weapon_ui_sprite && icon_weapon_ui_sprite.gameObject.active && icon_ui_texture)
				icon_ui_texture.gameObject.SetActive (false);
			
			if (gui_rewards_package) {
				gui_rewards_package.UpdateGui (progress);
			}
			
			if (gui_leaderboards_rewards_package != null || gui_rank_label != null)
				UpdateRankGui ();
			
			// Rebuilds the challenge rewards on every refresh, not only when SocialEx reloads
			// them.
			if (gui_challenges_rewards_package)
				ChallengesReloaded ();

			if (!event_panel)
			{	//	для ивентов, показываем island_ui_texture только при текущей версии
				// When CompareVersions of the game version against the event's minVersion returns
				// true, the island texture is shown. Otherwise the first mission part's texture
				// may be cloned.
				if (GameDataWrapper.CompareVersions(GlobalEx.gameVersion, m_achievement.minVersion))
				{
					if( island_ui_texture) NGUITools.SetActive( island_ui_texture.gameObject, true);
				}
				else if (GuiMainMenu.s_instance != null && m_achievement.mission_part_list != null && m_achievement.mission_part_list.Length > 0 &&
					     !m_achievement.HasEventFlag (EventFlag.EF_STATIC))
				{	//	для страниц с условиями острова и множества вариантов иконок копируем тектстуру с острова в качестве иконки
					GuiMissionItem gui_mission_item;
					var mission_part_ref = m_achievement.mission_part_list [0].mission_part;
					gui_mission_item = GuiMainMenu.s_instance.GetGuiMissionItem (mission_part_ref.mission_id, mission_part_ref.mission_part, eDifficulty.EASY);
					if (gui_mission_item != null && gui_mission_item.mission_texture_root != null && copied_island_textures_root == null)
					{
						GameObject copy = (GameObject)GameObject.Instantiate (gui_mission_item.mission_texture_root);
						// Parents the clone to this object at zero offset and unit scale, so it
						// sits where the icon would be.
						copy.transform.parent = this.transform;
						copy.transform.localPosition = Vector3.zero;
						copy.transform.localScale = Vector3.one;
						copied_island_textures_root = copy;
					}
				}
			}
			if (new_event_anim)
				NGUITools.SetActive (new_event_anim, !m_achievement.played && Missions.IsEventsPlayingUnlocked ());
		}
		else //	просто сбросим вывод
		{
			if (name_label)	name_label.text = " ";
			if (description_label) description_label.text = " ";
		}
		
		// The survival labels are filled whether or not an event is bound.
		if( survival_distance_label) survival_distance_label.text = CloudPrefsWrapper.GetInt( "s_max_distance_survival", 0) + " M";
		if( survival_score_label) survival_score_label.text = Localization.Get("SID_Achieved_Score") + ": [ffdb4e]" + ScorePrefs.GetInt(ScoreTypes.ST_TOTAL, 0).ToString() + "[-]";
		
		if (progress_slider && m_achievement != null) {
			float result = m_achievement.GetProgressBarValue (progress);
			(progress_slider).value = result;
			if( progress_slider.foregroundWidget ) {
				// The bar's foreground is fully transparent at zero progress and fully opaque
				// otherwise.
				float alpha_val = (result != 0) ? 1f: 0f;

				var color = progress_slider.foregroundWidget.color;
				color.a = alpha_val;
				progress_slider.foregroundWidget.color = color;
			}
		}

		// Active and not joined shows participate. Active and joined shows play. Not active shows
		// claim.
		if (participate_button && m_achievement)
			participate_button.gameObject.SetActive (m_achievement.isActive && !m_achievement.GetParticipating ());
		if (play_button && m_achievement)
			play_button.gameObject.SetActive (m_achievement.isActive && m_achievement.GetParticipating ());
		if (claim_reward_button && m_achievement)
			claim_reward_button.gameObject.SetActive (!m_achievement.isActive);
	}

	public virtual void ChallengesReloaded ()
	{
		if (!gui_challenges_rewards_package)
			return;
		
		if (m_achievement) {
			// Only AT_EVENT achievements look up challenges by their own identifier.
			if (m_achievement.achievement_type == eAchievementType.AT_EVENT)
				SetChallenges (SocialEx.Instance.GetEventChallenges (m_achievement.GetIdentifier ()));
			else
				SetChallenges (SocialEx.Instance.GetEventChallenges (""));
		}else
			SetChallenges (new List<ChallengeDBO> ());
	}

	private void SetChallenges (List<ChallengeDBO> challenges)
	{
		if (!gui_challenges_rewards_package)
			return;
		
		List<RewardWithPhoto> rewards_with_photo_list = new List<RewardWithPhoto> ();
		
		int i=0;
		// Takes the first three challenges that have a SenderPlayerInfo and skips the rest.
		// Example: [none, A, none, B, C, D] yields A, B and C.
		for (; challenges.Count>i && challenges[i].SenderPlayerInfo==null; ++i) {}
		if (challenges.Count > i)
		{
			AddChallengeReward (rewards_with_photo_list, challenges[i]);
			i=i+1;
			
			for (; challenges.Count>i && challenges[i].SenderPlayerInfo==null; ++i) {}
			if (challenges.Count > i)
			{
				AddChallengeReward (rewards_with_photo_list, challenges[i]);
				i=i+1;
				
				for (; challenges.Count>i && challenges[i].SenderPlayerInfo==null; ++i) {}
				if (challenges.Count > i)
				{
					AddChallengeReward (rewards_with_photo_list, challenges[i]);
				}
			}
		}
		
		// Sorted so that lower sender scores come first.
		if (rewards_with_photo_list.Count > 1)
			rewards_with_photo_list.Sort (ChallengeRewardOrderComparer);
		
		gui_challenges_rewards_package.SetAchievement (m_achievement);
		gui_challenges_rewards_package.CreateRewardsPackageWithPhotos (rewards_with_photo_list);
		gui_challenges_rewards_package.UpdateGui (m_achievement? m_achievement.GetAchievementProgress() : 0);
	}
	
	/// <summary>
	/// Returns only the sign of the difference, ordering by condition ascending. Example: A=500 and
	/// B=300 give diff -200, which returns 1, so A goes after B.
	/// </summary>
	public static int ChallengeRewardOrderComparer (RewardWithPhoto trA, RewardWithPhoto trB) {
		int diff = trB.reward.condition - trA.reward.condition;
		return (diff < 0) ? 1 : ((diff == 0) ? 0 : -1);
	}

	private void AddChallengeReward (List<RewardWithPhoto> _rewards_with_photo_list, ChallengeDBO _challenge_dbo)
	{
		// Each challenge becomes a fixed 100-coin reward. Its condition is the sender's score and
		// it shows the sender's photo.
		RewardWithPhoto reward_with_photo = new RewardWithPhoto ();
		reward_with_photo.reward = new Reward ();
		reward_with_photo.reward.reward_type = RewardType.RT_COINS;
		reward_with_photo.reward.reward = 100;
		reward_with_photo.reward.condition = _challenge_dbo.SenderScore;
		reward_with_photo.player_photo = _challenge_dbo.SenderPlayerInfo.Photo;
		
		_rewards_with_photo_list.Add (reward_with_photo);
	}
}
