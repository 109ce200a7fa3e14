/*
 * A selectable mission or event tile on the map menu. It decides whether its mission part, or its
 * attached event, is unlocked, and recolors its label, lock overlays, plane icon and achievement
 * stars to match. One static reference records the selected tile across all instances. UpdateGui
 * marks the tile as last played when it matches that selection or, if nothing is selected, the
 * last-played record in Missions. Update turns that mark into a click one frame later, once events
 * have loaded. OnClick takes an event path or a mission path, enables or disables the map's next
 * button and shows the matching locked-info message.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class GuiMissionItem : MonoBehaviour
{
	/// <summary>
	/// mission_id, mission_part and difficulty together identify the mission part: the Missions and
	/// Achievements lookups and IsMissionInfoEqualTo all use all three.
	/// </summary>
	public MissionId mission_id = MissionId.BERLIN_1;

	public int mission_part = 1;

	public eDifficulty difficulty = eDifficulty.EASY;

	public UILabel mission_name_ui_label;

	public GameObject mission_locked_ui_root;

	public GameObject mission_locked_2_ui_root;

	public UISprite mission_selection_ui_sprite;

	public UISprite mission_ui_sprite;

	public GameObject airplane_ui_root;

	public UITexture airplane_ui_texture;

	public GameObject mission_texture_root;

	public UISprite ach_star_1;

	public UISprite ach_star_2;

	public UISprite ach_star_3;

	public UITexture challenge_1;

	public UITexture challenge_2;

	public UITexture challenge_3;

	/// <summary>
	/// Found only in Awake and only when no star sprites are assigned, so child achievements and
	/// the three stars are alternative displays.
	/// </summary>
	private GuiAchievementsForMission m_gui_achievements_for_mission;

	private bool m_boss_fight;

	/// <summary>
	/// When set, the tile stands for an event: its unlock state, name and click handling come from
	/// this object instead of Missions.
	/// </summary>
	private AchievementEx m_event;

	/// <summary>
	/// Set by UpdateGui or SelectMissionItem; Update turns it into update_next_frame and clears it
	/// after the click.
	/// </summary>
	private bool m_is_last_played;

	/// <summary>
	/// Shared by every tile, so at most one tile counts as selected at a time.
	/// </summary>
	[NonSerialized]
	private static GuiMissionItem s_selected_mission;

	private bool update_next_frame;

	/// <summary>
	/// Reset in Start; while it stays false, Update calls ChallengesReloaded on every frame the
	/// tile is active.
	/// </summary>
	private bool challengers_photos_loaded;

	private bool update_bottom_panel;

	/// <summary>
	/// Set when UpdateGui runs on an inactive tile, so the refresh repeats from Update until the
	/// tile is active.
	/// </summary>
	private bool updateGuiLater;

	/// <summary>
	/// Chooses which of the two click paths Update uses when it restores the selection; cleared
	/// after that one use.
	/// </summary>
	[NonSerialized]
	public bool selected_before_reload;

	public virtual void Awake()
	{
		if (!ach_star_1)
		{
			m_gui_achievements_for_mission = gameObject.GetComponentInChildren<GuiAchievementsForMission>();
			if (m_gui_achievements_for_mission)
			{
				m_gui_achievements_for_mission.SetMissionInfo(mission_id, mission_part, difficulty);
			}
		}
	}

	public virtual void Start()
	{
		challengers_photos_loaded = false;
		// Subscribes for later reloads and calls the handler once now, so current challenges are
		// applied without waiting for an event; OnDestroy removes the subscription.
		VelvoNia.SocialEx.Instance.ChallengesReloaded += ChallengesReloaded;
		ChallengesReloaded();
	}

	public virtual void OnDestroy()
	{
		// Unity's overloaded bool test skips the unsubscribe when the SocialEx instance has
		// already been destroyed during teardown.
		if (VelvoNia.SocialEx.Instance)
		{
			VelvoNia.SocialEx.Instance.ChallengesReloaded -= ChallengesReloaded;
		}
		// Clears the shared selection so no other tile compares against a destroyed object.
		if (s_selected_mission == this)
		{
			SetSelectedMission(null);
		}
	}

	public virtual void ChallengesReloaded()
	{
	}

	public virtual void SetChallenges(System.Collections.Generic.List<VelvoNia.Objects.ChallengeDBO> challenges)
	{
	}

	public virtual void OnEnable()
	{
		// The overlays show when the event is not unlocked or when CompareVersions returns true
		// for the game version against the event's minVersion. UpdateGui treats exactly this case
		// as locked.
		if (m_event && mission_locked_ui_root)
		{
			mission_locked_ui_root.SetActive(m_event != null && (!m_event.IsUnlocked() || VelvoNia.Wrappers.GameDataWrapper.CompareVersions(VelvoNia.GlobalEx.gameVersion, m_event.minVersion)));
		}
		if (m_event && mission_locked_2_ui_root)
		{
			mission_locked_2_ui_root.SetActive(m_event != null && (!m_event.IsUnlocked() || VelvoNia.Wrappers.GameDataWrapper.CompareVersions(VelvoNia.GlobalEx.gameVersion, m_event.minVersion)));
		}
	}

	public virtual void Update()
	{
		// An inactive tile drops any pending bottom-panel request, so it does not fire when the
		// tile is shown again.
		if (!gameObject.activeInHierarchy)
		{
			update_bottom_panel = false;
		}
		if (update_bottom_panel && GuiMainMenu.s_instance)
		{
			if (m_event)
			{
				GuiMainMenu.s_instance.SelectBottomPanelTab(0);
			}
			else
			{
				GuiMainMenu.s_instance.SelectBottomPanelTab(0);
			}
			update_bottom_panel = false;
		}
		// Runs one frame after the check further down sets update_next_frame. If the tile was
		// selected before a reload, OnClick runs directly and toggles are told to switch on.
		// Otherwise an OnClick message goes to every component on the object, and the bottom-panel
		// switch is requested. All three flags are cleared, so this happens only once.
		if (gameObject.activeInHierarchy && update_next_frame)
		{
			VelvoNia.Helpers.Logger.LogInfo(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("selecting............. ", name), " selected_before_reload == "), selected_before_reload));
			if (selected_before_reload)
			{
				OnClick();
				gameObject.SendMessage("OnToggleSetTrue", null, SendMessageOptions.DontRequireReceiver);
			}
			else
			{
				gameObject.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
				update_bottom_panel = true;
			}
			m_is_last_played = false;
			update_next_frame = false;
			selected_before_reload = false;
		}
		// Only when no tile is selected or this one is, and only after GuiEvents reports its
		// events loaded. Because this comes after the block above, the click lands on the next
		// frame.
		if (m_is_last_played && (!s_selected_mission || s_selected_mission == this) && GuiEvents.s_instance.EventsLoaded())
		{
			update_next_frame = true;
		}
		if (updateGuiLater)
		{
			UpdateGui();
		}
		if (gameObject.activeInHierarchy && !challengers_photos_loaded)
		{
			ChallengesReloaded();
		}
	}

	public virtual void UpdateGui()
	{
		// Computed before the active check. For an event, unlocked but with CompareVersions true
		// against minVersion, the tile is still treated as locked.
		bool isUnlocked = ((!m_event) ? Missions.IsMissionPartUnlocked(mission_id, mission_part, (int)difficulty) : (m_event.IsUnlocked() && !VelvoNia.Wrappers.GameDataWrapper.CompareVersions(VelvoNia.GlobalEx.gameVersion, m_event.minVersion)));
		if (!gameObject.activeInHierarchy)
		{
			updateGuiLater = true;
			return;
		}
		updateGuiLater = false;
		if (mission_name_ui_label)
		{
			if (m_event)
			{
				mission_name_ui_label.text = m_event.GetLocalizedName();
			}
			else if (mission_id == MissionId.SURVIVAL_JAPAN_1)
			{
				mission_name_ui_label.text = Localization.Get("SID_Survival");
			}
			else
			{
				// Shows a one-based position: a part index of 0 displays "1".
				mission_name_ui_label.text = (Missions.GetMissionPartIx(mission_id, mission_part, (int)difficulty) + 1).ToString();
			}
		}
		if (mission_locked_ui_root)
		{
			mission_locked_ui_root.SetActive(!isUnlocked);
		}
		if (mission_locked_2_ui_root)
		{
			mission_locked_2_ui_root.SetActive(!isUnlocked);
		}
		if (airplane_ui_root)
		{
			airplane_ui_root.SetActive(isUnlocked);
		}
		if (airplane_ui_texture && GuiMainMenu.s_instance && GuiMainMenu.s_instance.mission_select_airplane_icon && GuiMainMenu.s_instance.mission_select_locked_icon)
		{
			airplane_ui_texture.mainTexture = (isUnlocked ? GuiMainMenu.s_instance.mission_select_airplane_icon : GuiMainMenu.s_instance.mission_select_locked_icon);
			airplane_ui_texture.color = ((m_boss_fight && isUnlocked) ? GuiMainMenu.s_instance.mission_select_boss_color : Color.white);
		}
		if (mission_ui_sprite)
		{
			if (isUnlocked)
			{
				bool survival = (m_event && m_event.game_mode == eGameMode.GM_SURVIVE) || mission_id == MissionId.SURVIVAL_JAPAN_1;
				// Survival tiles, from a survival event or the survival mission, get an orange
				// tint (green 80/256 = 0.3125).
				mission_ui_sprite.color = (survival ? new Color(1f, 80f / 256f, 0f, 1f) : Color.white);
			}
			else
			{
				mission_ui_sprite.color = Color.black;
			}
		}
		if (mission_selection_ui_sprite)
		{
			// Each channel is set in turn, so alpha is kept: the sprite becomes white when
			// unlocked and black when locked.
			Color colorR = mission_selection_ui_sprite.color;
			colorR.r = (isUnlocked ? 1f : 0f);
			mission_selection_ui_sprite.color = colorR;
			Color colorG = mission_selection_ui_sprite.color;
			colorG.g = (isUnlocked ? 1f : 0f);
			mission_selection_ui_sprite.color = colorG;
			Color colorB = mission_selection_ui_sprite.color;
			colorB.b = (isUnlocked ? 1f : 0f);
			mission_selection_ui_sprite.color = colorB;
		}
		m_is_last_played = false;
		// The shared selection takes precedence. Only when none exists is the last-played record
		// checked, according to its type.
		bool isSelected = false;
		if (s_selected_mission)
		{
			isSelected = s_selected_mission == this;
		}
		else if (Missions.s_last_played_type == LastPlayedType.LPT_EVENT)
		{
			if (m_event && m_event.GetIdentifier() == Missions.s_last_played_event_id)
			{
				isSelected = true;
			}
		}
		else if (Missions.s_last_played_type == LastPlayedType.LPT_SURVIVAL)
		{
			if (Missions.s_last_played_survival.mission_id == mission_id && Missions.s_last_played_survival.mission_part == mission_part)
			{
				isSelected = true;
			}
		}
		else if (Missions.s_last_played_type == LastPlayedType.LPT_ARCADE && IsMissionInfoEqualTo(Missions.s_mission_id, Missions.s_mission_part, globals.GetDifficultyModulo()))
		{
			isSelected = true;
		}
		// Only an active tile is marked, which keeps Update from clicking hidden tiles.
		if (gameObject.activeInHierarchy && isSelected)
		{
			m_is_last_played = true;
		}
		if (m_gui_achievements_for_mission)
		{
			m_gui_achievements_for_mission.UpdateGui();
		}
		// Stars are optional, and all three must be assigned before any is touched.
		if (!ach_star_1 || !ach_star_2 || !ach_star_3)
		{
			return;
		}
		// Reset to black first, so stars from an earlier refresh don't stay lit.
		ach_star_1.color = Color.black;
		ach_star_2.color = Color.black;
		ach_star_3.color = Color.black;
		Achievement[] achievementsForMission = Achievements.GetAchievementsForMission(mission_id, mission_part, difficulty, eGameMode.GM_ARCADE);
		if (achievementsForMission == null)
		{
			return;
		}
		// Stars map to the first three achievements by index, and any further ones are ignored.
		// For example, done flags [false, true, true] light stars 2 and 3.
		int i = 0;
		while (i < UnityScript.Lang.Extensions.get_length(achievementsForMission))
		{
			if (achievementsForMission[i].done)
			{
				if (i == 0)
				{
					ach_star_1.color = Color.white;
				}
				else if (i == 1)
				{
					ach_star_2.color = Color.white;
				}
				else if (i == 2)
				{
					ach_star_3.color = Color.white;
				}
			}
			i++;
		}
	}

	/// <summary>
	/// True only when mission, part and difficulty all match.
	/// </summary>
	public virtual bool IsMissionInfoEqualTo(MissionId _mission_id, int _mission_part, eDifficulty _difficulty)
	{
		if (mission_id == _mission_id)
		{
			if (mission_part == _mission_part)
			{
				return difficulty == _difficulty;
			}
			return false;
		}
		return false;
	}

	public virtual bool IsMissionInfoEqualTo(MissionPart _mission_identifier)
	{
		if (mission_id == _mission_identifier.mission_id)
		{
			if (mission_part == _mission_identifier.mission_part)
			{
				return difficulty == _mission_identifier.difficulty;
			}
			return false;
		}
		return false;
	}

	public virtual void OnChallengerPhotoClick()
	{
		OnClick();
	}

	public virtual void OnClick()
	{
		// Event path: the selection, GuiEvents, the shared name label and the plane icon update
		// first. The version check then takes precedence over the unlock check, and the plane-lock
		// check comes last. Returns before the mission path.
		if (m_event)
		{
			SetSelectedMission(this);
			if (GuiEvents.s_instance)
			{
				GuiEvents.s_instance.OnSelectMissionItemEvent(m_event);
			}
			if (GuiMainMenu.s_instance.gui_achievements_for_mission && GuiMainMenu.s_instance.gui_achievements_for_mission.mission_name_label)
			{
				GuiMainMenu.s_instance.gui_achievements_for_mission.mission_name_label.text = m_event.GetLocalizedName();
			}
			if (GuiMainMenu.s_instance)
			{
				GuiMainMenu.s_instance.UpdatePlaneIcon();
			}
			UpdateGui();
			print(RuntimeServices.op_Addition("Selected Event ", m_event.short_name));
			if (VelvoNia.Wrappers.GameDataWrapper.CompareVersions(VelvoNia.GlobalEx.gameVersion, m_event.minVersion))
			{
				GuiMainMenu.s_instance.EnableNextButtonOnMap(false);
				OnHigherVersionEventClicked();
			}
			else if (m_event.IsUnlocked())
			{
				// An unlocked event enables the next button only when the event is active.
				GuiMainMenu.s_instance.EnableNextButtonOnMap(m_event.isActive);
				if (m_event.IsPlaneUnlocked())
				{
					GuiMissionInfoPage.HideInfoStatic();
				}
				else
				{
					OnEventPlaneLockClicked();
				}
			}
			else
			{
				GuiMainMenu.s_instance.EnableNextButtonOnMap(false);
				OnEventLockClicked();
			}
			return;
		}
		// Mission path: also registers with GuiMainMenu and passes null to GuiEvents, clearing any
		// event selection there.
		SetSelectedMission(this);
		print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Selected Mission ", mission_id.ToString()), "-"), mission_part.ToString()), "  "), difficulty.ToString()));
		GuiMainMenu.SetSelectedMission(this);
		if (GuiEvents.s_instance)
		{
			GuiEvents.s_instance.OnSelectMissionItemEvent(null);
			if (mission_id == MissionId.SURVIVAL_JAPAN_1)
			{
				GuiEvents.s_instance.OnSelectedSurvivalMission(mission_id);
			}
		}
		if (Missions.IsMissionPartUnlocked(mission_id, mission_part, (int)difficulty))
		{
			GuiMainMenu.s_instance.EnableNextButtonOnMap(true);
			GuiMissionInfoPage.HideInfoStatic();
		}
		else
		{
			GuiMainMenu.s_instance.EnableNextButtonOnMap(false);
			OnLockedLevelClicked();
		}
	}

	public virtual void SetBossFight(bool _boss_fight)
	{
		m_boss_fight = _boss_fight;
	}

	public virtual bool GetBossFight()
	{
		return m_boss_fight;
	}

	/// <summary>
	/// Returns 0 when Missions has no data for this part.
	/// </summary>
	public virtual int GetEnergyCost()
	{
		MissionPartData missionPartData = Missions.GetMissionPartData(mission_id, mission_part, (int)difficulty);
		if (!missionPartData)
		{
			return 0;
		}
		return missionPartData.energy_cost;
	}

	public virtual void SetEvent(AchievementEx _event)
	{
		m_event = _event;
	}

	public virtual AchievementEx GetEvent()
	{
		return m_event;
	}

	/// <summary>
	/// Marks the tile as last played so Update clicks it once events have loaded.
	/// </summary>
	public virtual void SelectMissionItem()
	{
		m_is_last_played = true;
		SetSelectedMission(this);
	}

	public virtual void OnLockedLevelClicked()
	{
		if (mission_id == MissionId.SURVIVAL_JAPAN_1)
		{
			GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Survival"), Localization.Get("SID_Locked_Survival_Info"), MessagePageType.MPT_OK);
		}
		else
		{
			GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Mission"), Localization.Get("SID_Locked_Mission_Info"), MessagePageType.MPT_OK);
		}
	}

	public virtual void OnEventLockClicked()
	{
		// The survival tile, or events not yet unlocked at all, gets the generic first-mission
		// message instead of a specific mission number.
		if (mission_id == MissionId.SURVIVAL_JAPAN_1 || !Missions.IsEventsPlayingUnlocked())
		{
			GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Event"), Localization.Get("SID_Locked_Event_First_Mission_Info"), MessagePageType.MPT_OK);
			return;
		}
		// -1 means no first mission part, in which case the message gets a blank " " instead of
		// "#" plus the index.
		int missionPartIx = -1;
		MissionPartData missionPartData = ((!(m_event != null)) ? null : m_event.GetFirstMissionPartData());
		if (missionPartData)
		{
			missionPartIx = Missions.GetMissionPartIx(missionPartData.mission_part);
		}
		GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Event"), string.Format(Localization.Get("SID_Locked_Event_Some_Mission_Info"), (missionPartIx != -1) ? RuntimeServices.op_Addition("#", missionPartIx.ToString()) : " "), MessagePageType.MPT_OK);
	}

	public virtual void OnEventPlaneLockClicked()
	{
		// The airplane-lock message appears only while the main menu page is active.
		if (GuiMenuPage.s_active_page_type != eGuiMenuPageType.GMP_MAIN_MENU)
		{
			return;
		}
		// Stays " " when there is no event, player controller or matching plane model.
		string text = " ";
		if (m_event && player_controller.s_instance)
		{
			PlayerPlaneModel playerPlaneModel = player_controller.s_instance.GetPlayerPlaneModel(m_event.airplane_type);
			if (playerPlaneModel)
			{
				text = playerPlaneModel.plane_name;
			}
		}
		GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Airplane"), string.Format(Localization.Get("SID_Locked_Airplane_Info"), text), MessagePageType.MPT_OK);
	}

	public virtual void OnFullVersionEventLockClicked()
	{
		GuiMissionInfoPage.ShowInfoStatic(Localization.Get("Event locked"), Localization.Get("This event is locked in free version.\nBuy full version to play."), MessagePageType.MPT_BUY);
	}

	public virtual void OnHigherVersionEventClicked()
	{
		GuiMissionInfoPage.ShowInfoStatic(Localization.Get("SID_Locked_Event_Update"), Localization.Get("SID_Locked_Event_Update_Info"), MessagePageType.MPT_UPDATE);
	}

	/// <summary>
	/// Replaces the shared selection; other tiles only see the change on their next UpdateGui.
	/// </summary>
	public static void SetSelectedMission(GuiMissionItem _mission)
	{
		s_selected_mission = _mission;
	}

	public static GuiMissionItem GetSelected()
	{
		return s_selected_mission;
	}
}
