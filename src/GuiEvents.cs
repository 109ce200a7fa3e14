/*
 * Drives the events menu. Each frame it shows the offline or waiting panel, and once events are
 * prepared it builds one GUI item per event achievement. It refreshes those items when the event
 * list or the scores reload. The reload callbacks only set flags, and Update does the actual
 * rebuild or score refresh through UpdateEvents. Finished events in the old list are checked one
 * at a time for a top-player reward, and the score-position callback only sets fields that the
 * next Update turns into an ObscuredPrefs write and the reward page. Built mission items are
 * shared through a static array, which the selection methods search by event identifier.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using VelvoNia;
using VelvoNia.Objects;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;
using VelvoNia.UIParts;
using Boo.Lang.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;


[Serializable]
public class GuiEvents : MonoBehaviour
{
	
	/// <summary>
	/// Lookup tables scanned in order by the Get*Icon methods; the first entry whose key matches
	/// wins, and no match returns null.
	/// </summary>
	public EventIcon[] event_icons = null;
	public RewardIcon[] reward_icons = null;
	public AirplaneIcon[] airplane_icons = null;
	public EventFlagIcon[] event_flag_icons = null;
	
	public GameObject mission_item_template = null;
	public GameObject mission_item_static_template = null;
	public GuiEventDetails survival_gui_event_details = null;
	
	/// <summary>
	/// Items made by the last island build, or null when none were made; selection, score refresh
	/// and rank requests find an event's item here by identifier.
	/// </summary>
	[NonSerialized]
	public static GuiMissionItem[] s_gui_mission_items = null;
	/// <summary>
	/// Set only by the instance whose main_instance is true, and cleared by its OnDestroy or by
	/// ClearStaticData.
	/// </summary>
	[NonSerialized]
	public static GuiEvents s_instance = null;
	
	/// <summary>
	/// The GuiEventDetails found among this object's children at Awake. It is the clone source for
	/// detail items and also shows the event picked in OnSelectMissionItemEvent.
	/// </summary>
	private GuiEventDetails m_gui_event_detail_template = null;
	private GuiEventDetails m_selected_event = null;
	private List<GuiEventDetails> m_gui_event_detail_items = new List<GuiEventDetails>();
	
	public InternetErrorGUI internetErrorPage;
	public UIPanel waitingPanel;
	
	public UISprite newEventsNotify;
	public UISprite changedEventsNotify;
	public UILabel newEventsCounter;
	
	public UIButton eventsButton;
	public UILabel events_label;
	
	/// <summary>
	/// x is the horizontal gap between dynamic islands and y is the raise given to every
	/// odd-numbered island, so the islands zigzag.
	/// </summary>
	public Vector2 m_islands_distance = new Vector2(500.0f, 150.0f);
	public int m_island_first_offset = 200;
	
	public bool main_instance = true;
	
	/// <summary>
	/// Identifier of the item that was selected when the event list changed, kept so the rebuilt
	/// list can reselect it; empty means nothing to restore.
	/// </summary>
	private string last_selected_event_id = string.Empty;
	private bool m_selecting_event = false;
	
	[NonSerialized]
	public static bool s_select_last_played_event = false;
	
	private bool m_events_loaded = false;
	private bool m_events_reloaded = false;
	private bool m_score_reloaded = false;
	
	/// <summary>
	/// True while a reward check waits for its score position, so UpdateEvents starts no second
	/// check in the meantime.
	/// </summary>
	private bool m_checking_old_event = false;
	private bool m_open_event_reward_page = false;
	
	/// <summary>
	/// Filled by the score-position callback and consumed by the next Update, which saves the
	/// position and resets all three fields.
	/// </summary>
	private bool save_claimed_reward_to_obscuredprefs = false;
	private string event_id_to_save = string.Empty;
	private int position_to_save = 0;
	
	
	
	public virtual void Awake()
	{
		if (main_instance)
			s_instance = this;
		
		m_gui_event_detail_template = gameObject.GetComponentInChildren<GuiEventDetails>();
		// Only a secondary instance hides its child detail template; the main instance keeps it
		// visible to show the selected event.
		if (m_gui_event_detail_template && !main_instance)
			m_gui_event_detail_template.gameObject.SetActive(false);
		
		// OnDestroy removes each of these handlers again; the events are static, so a handler left
		// behind would keep calling into a destroyed component.
		EventManager.EventsReloaded += OnEventsReloaded;
		ScorePrefs.ScoreDataReloaded += OnScorePrefsReloaded;
		if (newEventsNotify)
			NGUITools.SetActive(newEventsNotify.gameObject, false);
		ChallengeManager.OnCenterOnMap += SelectEventWithChallengeTab;
	}
	
	public virtual void OnDestroy()
	{
		ChallengeManager.OnCenterOnMap -= SelectEventWithChallengeTab;
		EventManager.EventsReloaded -= OnEventsReloaded;
		ScorePrefs.ScoreDataReloaded -= OnScorePrefsReloaded;
		// The static reference is cleared only if it still points here, so destroying a secondary
		// instance leaves the main one registered.
		if (s_instance == this)
			s_instance = null;
	}
	
	public virtual bool EventsLoaded() { return m_events_loaded; }
	
	public virtual void Update()
	{
		// A missing connection checker counts as offline. The waiting panel is shown only while
		// connected and events are not yet prepared.
		if(ConnectionChecker.Instance == null || !ConnectionChecker.Connected)
		{
			if(waitingPanel)
				waitingPanel.gameObject.SetActive(false);
			if(internetErrorPage)
				internetErrorPage.gameObject.SetActive(true);
		}
		else if(EventManager.Instance == null || !EventManager.Instance.EventsPrepared)
		{
			if(waitingPanel)
				waitingPanel.gameObject.SetActive(true);
		}
		else if(waitingPanel)
			waitingPanel.gameObject.SetActive(false);
		
		// The saved position goes under a key built from the event id. UpdateEvents treats any
		// nonzero stored value as already handled and drops that event from the old list.
		if(save_claimed_reward_to_obscuredprefs)
		{
			ObscuredPrefs.SetInt("ev_reward_collected" + "_" + event_id_to_save, position_to_save);
			
			event_id_to_save = string.Empty;
			position_to_save = 0;
			save_claimed_reward_to_obscuredprefs = false;
		}
		
		// On the frame that opens the reward page, the event update is skipped.
		if(m_open_event_reward_page)
		{
			GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_EVENT_REWARD);
			m_open_event_reward_page = false;
		}
		else UpdateEvents();
	}
	
	public virtual void UpdateEvents()
	{
		if(EventManager.Instance)
		{
			// A score reload that arrives before the list is built is discarded, so the first
			// build runs instead of a score refresh on items that do not exist yet.
			if(!m_events_loaded && m_score_reloaded)
				m_score_reloaded = false;
			
			// Old events are checked only on the main menu page with a player present, and never
			// while another check is pending.
			if(EventManager.Instance.EventsPrepared && GlobalEx.player != null && !m_checking_old_event && GuiMenuPage.s_active_page_type == eGuiMenuPageType.GMP_MAIN_MENU)
			{
				if(EventManager.old_list.Count > 0)
				{
					EventDBO _event = EventManager.old_list[0];
					if(ObscuredPrefs.GetInt("ev_reward_collected" + "_" + _event.ID, 0) == 0)
					{
						// A nonempty event_id_to_save means a position is still waiting for Update
						// to store it, so the same event is not checked twice.
						if(event_id_to_save == string.Empty)
							CheckPlayerRewards(_event);
					}
					else
						EventManager.old_list.RemoveAt(0);
				}
			}
			
			// A changed event list destroys the old detail clones but keeps the template. It then
			// clears m_events_loaded, so the block below rebuilds in this same call.
			if(m_events_reloaded)
			{
				foreach (GuiEventDetails item in m_gui_event_detail_items)
				{
					if(item != null && item != m_gui_event_detail_template)
						Destroy(item.gameObject);
				}
				m_gui_event_detail_items.Clear();
				m_events_loaded = false;
				m_events_reloaded = false;
			}
			
			if(!m_events_loaded && EventManager.Instance.EventsPrepared)
			{
				// The achievement list is recreated from the event data before any GUI item is
				// built from it.
				Achievements.s_instance.CreateEventsListFromDB();
				CreateEventListAndGuiItems();
				m_events_loaded = true;
			}
			
			if (m_score_reloaded && EventManager.Instance.EventsPrepared)
			{
				Achievements.s_instance.CreateEventsListFromDB();
				UpdateScoresInEventList();
				m_score_reloaded = false;
			}
		}
	}
	
	public virtual void CheckPlayerRewards(EventDBO _event)
	{
		// Cleared again in the position callback, or directly when the event has no top-player
		// rewards.
		m_checking_old_event = true;
		Reward reward = null;
		
		AchievementEx played_achievement = AchievementEx.CreateEventFromDBO(_event);
		if(played_achievement && played_achievement.rewards_top_players != null && played_achievement.rewards_top_players.rewards_list != null)
		{
			played_achievement.LoadState();
			
			EventManager.Instance.GetScorePosition(
				ScorePrefs.GetInt(_event.ID, 0),
				_event.ID,
				(position)=>{
			// Picks the reward with the smallest condition that is still at least the position.
			// With conditions 10, 3 and 1 and position 2, both 10 and 3 qualify and the top-3
			// reward wins; with position 5 only 10 qualifies.
			for(int i = 0; i < played_achievement.rewards_top_players.rewards_list.Length; i++)
			{
				if(played_achievement.rewards_top_players.rewards_list[i].condition >= position)
				{
					if(reward == null || reward.condition > played_achievement.rewards_top_players.rewards_list[i].condition)
						reward = played_achievement.rewards_top_players.rewards_list[i];
				}
			}
			
			// Without a rank reward or any achieved reward value, the position is still saved so
			// the event is not checked again, but no reward page opens.
			if(reward != null || played_achievement.AllAchievedRewardsValue() > 0)
			{
				GuiEventRewardPage.s_reward = reward;
				GuiEventRewardPage.s_position = position;
				GuiEventRewardPage.s_achievement = played_achievement;
				m_open_event_reward_page = true;
				event_id_to_save = _event.ID;
				position_to_save = position;
				save_claimed_reward_to_obscuredprefs = true;
			}
			else
			{
				event_id_to_save = _event.ID;
				position_to_save = position;
				save_claimed_reward_to_obscuredprefs = true;
			}
			m_checking_old_event = false;
			});
		}
		else
		{
			// Events without top-player rewards leave the old list without anything being saved.
			EventManager.old_list.Remove(_event);
			m_checking_old_event = false;
		}
	}
	
	public virtual void OnEventsReloaded(bool changed)
	{
		// Only a real change schedules a rebuild, and the current event selection is remembered
		// for it; the badge is refreshed either way.
		if(changed)
		{
			if(GuiMissionItem.GetSelected() && GuiMissionItem.GetSelected().GetEvent())
				last_selected_event_id = GuiMissionItem.GetSelected().GetEvent().GetIdentifier();
			m_events_reloaded = true;
		}
		UpdateNotifyNumber();
	}
	
	public virtual void UpdateNotifyNumber()
	{
		int count = 0;
		// Unplayed events are counted only once event playing is unlocked; otherwise the count
		// stays 0.
		if(Missions.IsEventsPlayingUnlocked())
		{
			for(int i = 0; i < EventManager.EventsToShow.Count; i++)
			{
				if(!EventManager.EventsToShow[i].played)
					count++;
			}
		}
		// The system notification count is clamped to 0 or 1, while the badge label shows the full
		// count.
		NotificationsWrapper.Instance.SetNotificationsCount(GameNotificationType.LocalCustom, count <= 0 ? 0 : 1);
		
		if(newEventsNotify)
		{
			if(newEventsCounter)
				newEventsCounter.text = count.ToString();
			NGUITools.SetActive(newEventsNotify.gameObject, count > 0);
		}
		
		if(events_label)
		{
			// For example, one event gives "1 Event", three give "3 Events", and none or a null
			// list gives "Events".
			int events_count = Achievements.s_events_achievements == null ? 0 : Achievements.s_events_achievements.Length;
			if(events_count != 0)
				events_label.text = events_count.ToString() + (events_count > 1 ? " Events" : " Event");
			else
				events_label.text = "Events";
		}
	}
	
	public virtual void SetAllEventsAsOld()
	{
	}
	
	public virtual void OnScorePrefsReloaded() { m_score_reloaded = true; }
	
	public virtual void CreateEventListAndGuiItems()
	{
		if(Achievements.s_events_achievements != null && Achievements.s_events_achievements.Length > 0)
		{
			int i = 0;
			// With a mission item template, events become map islands; otherwise detail panels are
			// cloned from the child template, but only when none exist yet.
			if(mission_item_template)
			{
				mission_item_template.SetActive(false);
				if(mission_item_static_template)
					mission_item_static_template.SetActive(false);
				
				// Each build replaces the whole root of generated items, so items from an earlier
				// build are not left beside the new ones.
				Transform island_root_trans = mission_item_template.transform.parent.Find("_Dynamic_Event_Items_Root");
				if(island_root_trans != null) Destroy(island_root_trans.gameObject);
				
				GameObject new_root_game_object = new GameObject("_Dynamic_Event_Items_Root");
				Transform new_root_transform = new_root_game_object.transform;
				new_root_transform.parent = mission_item_template.transform.parent;
				new_root_transform.localPosition = Vector3.zero;
				new_root_transform.localRotation = Quaternion.identity;
				new_root_transform.localScale = Vector3.one;
				
				List<GuiMissionItem> gui_mission_items = new List<GuiMissionItem>();
				
				// An event selection is dropped because its item is about to be replaced.
				if(GuiMissionItem.GetSelected() && GuiMissionItem.GetSelected().GetEvent())
					GuiMissionItem.SetSelectedMission(null);
				
				int dynamically_loaded_islands_count = 0;
				for(i = 0; i < Achievements.s_events_achievements.Length; i++)
				{
					AchievementEx item = (AchievementEx) Achievements.s_events_achievements[i];
					
					GameObject instantiated_object = null;
					
					// A static event is placed beside the easy mission item of its first mission
					// part, offset by (75, 150) locally. If that item is not found, no object is
					// made for the event. If the static template, the main menu or the parts list
					// is missing, the event falls through to a dynamic island.
					if(item.HasEventFlag(EventFlag.EF_STATIC) && mission_item_static_template != null && GuiMainMenu.s_instance != null
					   && item.mission_part_list != null && item.mission_part_list.Length > 0)
					{
						MissionPart mission_part = item.mission_part_list[0].mission_part;
						GuiMissionItem static_template_item = GuiMainMenu.s_instance.GetGuiMissionItem(mission_part.mission_id, mission_part.mission_part, eDifficulty.EASY);
						if(static_template_item)
						{
							instantiated_object = Instantiate(mission_item_static_template.gameObject, mission_item_static_template.transform.position, mission_item_static_template.transform.rotation) as GameObject;
							instantiated_object.transform.parent = new_root_transform;
							instantiated_object.transform.localScale = mission_item_static_template.transform.localScale;
							instantiated_object.transform.position = static_template_item.transform.position;
							instantiated_object.transform.localPosition = instantiated_object.transform.localPosition + new Vector3(75.0f, 150.0f, 0.0f);
						}
					}
					else
					{
						instantiated_object = Instantiate(mission_item_template.gameObject, mission_item_template.transform.position, mission_item_template.transform.rotation) as GameObject;
						instantiated_object.transform.parent = new_root_transform;
						instantiated_object.transform.localScale = mission_item_template.transform.localScale;
						
						// With the defaults (500, 150) and an offset of 200, island 0 moves x by
						// -200 with no raise, island 1 moves by -700 and up 150, and island 2
						// moves by -1200 with no raise. Only dynamic islands advance the count.
						instantiated_object.transform.localPosition = new Vector3(instantiated_object.transform.localPosition.x - (dynamically_loaded_islands_count * m_islands_distance.x + m_island_first_offset),
							instantiated_object.transform.localPosition.y + m_islands_distance.y * (dynamically_loaded_islands_count % 2),
							instantiated_object.transform.localPosition.z);
						
						dynamically_loaded_islands_count++;
					}
					if(instantiated_object != null)
					{
						instantiated_object.SetActive(true);
						instantiated_object.name = item.GetIdentifier();
						
						GuiMissionItem mission_item = instantiated_object.GetComponent(typeof(GuiMissionItem)) as GuiMissionItem;
						if(mission_item)
						{
							// Restores the remembered selection on the first matching item and
							// clears the id, so no later item takes it.
							if(!string.IsNullOrEmpty(last_selected_event_id) && item.GetIdentifier() == last_selected_event_id)
							{
								last_selected_event_id = string.Empty;
								mission_item.selected_before_reload = true;
								GuiMissionItem.SetSelectedMission(mission_item);
							}
							mission_item.SetChallenges(SocialEx.Instance.GetEventChallenges(item.GetIdentifier()));
							mission_item.SetEvent(item);
							mission_item.UpdateGui();
							
							gui_mission_items.Add(mission_item);
						}
						
						GuiEventDetails gui_event_details = instantiated_object.GetComponent(typeof(GuiEventDetails)) as GuiEventDetails;
						if(gui_event_details)
						{
							gui_event_details.SetAchievement(item);
							gui_event_details.UpdateGui();
						}
					}
				}
				
				// If the remembered event is gone, the survival mission item is selected instead
				// through SelectEvent with an empty id.
				if(!string.IsNullOrEmpty(last_selected_event_id))
				{
					SelectEvent(string.Empty);
					last_selected_event_id = string.Empty;
				}
				
				// An empty build stores null rather than an empty array, which is what the other
				// users of the array test for.
				s_gui_mission_items = gui_mission_items.Count <= 0 ? null : gui_mission_items.ToArray();
				gui_mission_items.Clear();
				gui_mission_items = null;
			}
			else if(m_gui_event_detail_template && m_gui_event_detail_items.Count == 0)
			{
				for(i = 0; i < Achievements.s_events_achievements.Length; i++)
				{
					GameObject instantiated_object = Instantiate(m_gui_event_detail_template.gameObject, m_gui_event_detail_template.transform.position, m_gui_event_detail_template.transform.rotation) as GameObject;
					// Clones sit beside the template under the same parent, and the template
					// itself stays out of the list.
					instantiated_object.transform.parent = m_gui_event_detail_template.transform.parent;
					instantiated_object.transform.localScale = m_gui_event_detail_template.transform.localScale;
					
					GuiEventDetails gui_event_details = instantiated_object.GetComponent(typeof(GuiEventDetails)) as GuiEventDetails;
					gui_event_details.SetAchievement((AchievementEx)Achievements.s_events_achievements[i]);
					gui_event_details.UpdateGui();
					m_gui_event_detail_items.Add(gui_event_details);
				}
				UpdateGui();
			}
		}
		UpdateNotifyNumber();
	}
	
	public virtual void UpdateScoresInEventList()
	{
		Logger.LogInfo("Achievements.s_events_achievements.Count: " + (Achievements.s_events_achievements == null ? 0 : Achievements.s_events_achievements.Length));
		// Updates the existing items in place, matched by identifier, instead of rebuilding;
		// nothing happens until an island build has stored items.
		if(Achievements.s_events_achievements != null && Achievements.s_events_achievements.Length > 0 && s_gui_mission_items != null)
		{
			// The current selection is marked as selected before reload unless m_selecting_event
			// is set; that flag is cleared either way.
			if(GuiMissionItem.GetSelected() && !m_selecting_event)
				GuiMissionItem.GetSelected().selected_before_reload = true;
			
			m_selecting_event = false;
			
			for(int i = 0; i < Achievements.s_events_achievements.Length; i++)
			{
				for(int j = 0; j < s_gui_mission_items.Length; j++)
				{
					if(s_gui_mission_items[j].GetEvent() && s_gui_mission_items[j].GetEvent().GetIdentifier()
					   == Achievements.s_events_achievements[i].GetIdentifier())
					{
						s_gui_mission_items[j].SetEvent((AchievementEx) Achievements.s_events_achievements[i]);
						s_gui_mission_items[j].UpdateGui();
						
						GuiEventDetails gui_event_details = s_gui_mission_items[j].GetComponent(typeof(GuiEventDetails)) as GuiEventDetails;
						if(gui_event_details)
						{
							gui_event_details.SetAchievement((AchievementEx)Achievements.s_events_achievements[i]);
							gui_event_details.UpdateGui();
						}
						// Each achievement updates only the first item with its identifier.
						break;
					}
				}
			}
		}
	}
	
	public virtual void SelectEventWithChallengeTab(string _event_id)
	{
		SelectEvent(_event_id);
	}
	
	/// <summary>
	/// Selection goes through the item's OnClick so it follows the same path as a tap. An empty id
	/// selects the survival mission item instead of an event.
	/// </summary>
	public virtual void SelectEvent(string _event_id)
	{
		Logger.LogInfo("SelectEvent(" + _event_id + ")");
		if(!string.IsNullOrEmpty(_event_id))
		{
			// Before any island build, a nonempty id selects nothing.
			if(s_gui_mission_items == null)
				return;
			for(int i = 0; i < s_gui_mission_items.Length; i++)
			{
				if(s_gui_mission_items[i] && s_gui_mission_items[i].GetEvent() && s_gui_mission_items[i].GetEvent().GetIdentifier() == _event_id)
				{
					s_gui_mission_items[i].gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
					break;
				}
			}
		}
		else
		{
			GuiMissionItem _mission_item = GuiMainMenu.s_instance.GetMissionItem((int)MissionId.SURVIVAL_JAPAN_1);
			if(_mission_item)
				_mission_item.gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	public static void ClearStaticData()
	{
		GuiEvents.s_instance = null;
	}
	
	public virtual void OnMenuPageActivated()
	{
		UpdateGui();
	}
	
	public virtual void OnSelectItem(GuiEventDetails _event_details)
	{
		m_selected_event = _event_details;
		UpdateGui();
	}
	
	public virtual void OnSelectMissionItemEvent(AchievementEx _event)
	{
		// A null event only clears the playing event. Otherwise the event is shown in the template
		// and joined, it becomes the playing event, and its stats and the global score are reset
		// before the mission is prepared from it.
		if(_event == null)
		{
			Achievements.s_event_playing = null;
		}
		else
		{
			m_gui_event_detail_template.SetAchievement(_event);
			m_gui_event_detail_template.UpdateGui();
			
			if(!_event.GetParticipating())
				_event.SetParticipating(true);
			Achievements.s_event_playing = _event;
			_event.ClearStats();
			globals.ClearScoreAndDistance();
			GuiMainMenu.PrepareMissionFromEvent(_event);
		}
	}
	
	public virtual void OnSelectedSurvivalMission(MissionId _mission_id)
	{
		if(!survival_gui_event_details)
			return;
		// Uses the first achievement for the survival mission's first part on easy, only if its
		// exact type is AchievementEx; otherwise the panel is cleared.
		Achievement[] achievements = Achievements.GetAchievementsForMission(_mission_id, 1, eDifficulty.EASY, eGameMode.GM_SURVIVE);
		if(achievements != null && achievements.Length > 0 && achievements[0].GetType() == typeof(AchievementEx))
			survival_gui_event_details.SetAchievement(achievements[0] as AchievementEx);
		else
			survival_gui_event_details.SetAchievement(null);
		
		survival_gui_event_details.UpdateGui();
	}
	
	public virtual void UpdateGui()
	{
		if(GuiMainMenu.s_instance != null && gameObject.active)
		{
			if(m_selected_event != null)
			{
				// This method only ever turns the next button off, when the selected event's
				// achievement is inactive.
				if(m_selected_event.GetAchievement() != null && !m_selected_event.GetAchievement().isActive)
					GuiMainMenu.s_instance.EnableNextButtonOnMap(false);
			}
		}
		
		for(int i = 0; i < m_gui_event_detail_items.Count; i++)
			m_gui_event_detail_items[i].UpdateGui();
		
		// Sent to every component under this object; objects without a Reposition method are
		// skipped.
		gameObject.BroadcastMessage("Reposition", null, SendMessageOptions.DontRequireReceiver);
	}
	
	public virtual void OnNextButtonClick()
	{
		if(m_selected_event)
			m_selected_event.OnPlayEvent();
	}
	
	public virtual Texture GetEventIcon(eEnemyType _enemy_type)
	{
		if(event_icons != null)
		{
			for(int i = 0; i < event_icons.Length; i++)
			{
				if(event_icons[i].enemy_type == _enemy_type)
					return event_icons[i].icon;
			}
		}
		return null;
	}
	
	public virtual Texture GetAirplaneIcon(PlayerPlaneType _airplane_type)
	{
		if(airplane_icons != null)
		{
			for(int i = 0; i < airplane_icons.Length; i++)
			{
				if(airplane_icons[i].airplane_type == _airplane_type)
					return airplane_icons[i].icon;
			}
		}
		return null;
	}
	
	public virtual Texture GetRewardIcon(int _reward_type)
	{
		if(reward_icons != null)
		{
			for(int i = 0; i < reward_icons.Length; i++)
			{
				// Reward types are compared as ints because the caller passes an int.
				if((int)reward_icons[i].reward_type == _reward_type)
					return reward_icons[i].icon;
			}
		}
		return null;
	}
	
	public virtual Texture GetEventFlagIcon(EventFlag _event_flag)
	{
		if(event_flag_icons != null)
		{
			for(int i = 0; i < event_flag_icons.Length; i++)
			{
				if(event_flag_icons[i].event_flag == _event_flag)
					return event_flag_icons[i].icon;
			}
		}
		return null;
	}
	
	public virtual void OnSelectNewestEvent()
	{
		if(s_gui_mission_items != null && s_gui_mission_items.Length > 0)
		{
			AchievementEx newest_event = null;
			
			int i;
			// Stays -1 when the selected details are not one of the items, so the search below
			// starts at index 0.
			int current_event_item = -1;
			for(i = 0; i < s_gui_mission_items.Length; i++)
			{
				if(m_selected_event != null && m_selected_event.gameObject == s_gui_mission_items[i].gameObject)
				{
					current_event_item = i;
					break;
				}
			}
			
			for(i = 0; i < s_gui_mission_items.Length; i++)
			{
				// Searches forward from the item after the current one and wraps around; with 4
				// items and index 1 current, it checks 2, 3, 0 and then 1.
				int item_index = (current_event_item + 1 + i) % s_gui_mission_items.Length;
				if(!s_gui_mission_items[item_index].GetEvent().played)
				{
					newest_event = s_gui_mission_items[item_index].GetEvent();
					break;
				}
			}
			
			// With every event played, it falls back to survival if that was last played, then to
			// the last played event if it still exists, and then to the first item.
			if(newest_event)
				SelectEvent(newest_event.GetIdentifier());
			else if(Missions.s_last_played_type == LastPlayedType.LPT_SURVIVAL)
				SelectEvent(string.Empty);
			else
			{
				EventDBO event_dbo = EventManager.Instance.GetEvent(Missions.s_last_played_event_id);
				if(event_dbo != null)
					SelectEvent(Missions.s_last_played_event_id);
				else if(s_gui_mission_items[0].GetEvent())
					SelectEvent(s_gui_mission_items[0].GetEvent().GetIdentifier());
			}
		}
	}
	
	public virtual void OnEnable()
	{
		// The last played event is reselected only when the static flag was set before this object
		// was enabled.
		if(s_select_last_played_event)
			StartCoroutine_Auto(SelectLastPlayedEvent());
	}
	
	public virtual IEnumerator SelectLastPlayedEvent()
	{
		// Without items the flag stays set, so a later enable tries again. Otherwise the flag is
		// cleared, one frame passes, and the click goes to the last played event's item.
		if(s_gui_mission_items == null)
			yield break;
		
		s_select_last_played_event = false;
		yield return null;
		
		for(int i = 0; i < s_gui_mission_items.Length; i++)
		{
			if(s_gui_mission_items[i] && s_gui_mission_items[i].GetEvent() && s_gui_mission_items[i].GetEvent().GetIdentifier() == Missions.s_last_played_event_id)
			{
				s_gui_mission_items[i].gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				break;
			}
		}
	}
	
	/// <summary>
	/// Starts a rank request on the details of the item for this event; an empty id or no built
	/// items does nothing.
	/// </summary>
	public virtual void UpdatePlayerScorePosition(string _event_id)
	{
		if(s_gui_mission_items == null)
			return;
		if(string.IsNullOrEmpty(_event_id))
			return;
		for(int i = 0; i < s_gui_mission_items.Length; i++)
		{
			if(s_gui_mission_items[i] && s_gui_mission_items[i].GetEvent() && s_gui_mission_items[i].GetEvent().GetIdentifier() == _event_id)
			{
				GuiEventDetails gui_event_details = s_gui_mission_items[i].GetComponent(typeof(GuiEventDetails)) as GuiEventDetails;
				if(gui_event_details != null)
					gui_event_details.StartGetRank();
				break;
			}
		}
	}
}
