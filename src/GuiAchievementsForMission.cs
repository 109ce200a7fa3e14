/*
 * Shows the arcade-mode achievements and summary labels for one mission part at one difficulty.
 * Rows are collected once in Awake. The mission comes from the inspector fields, from
 * SetMissionInfo, or from the current selection in Missions, either on enable or through
 * OnUpdateFromSelectedMission. UpdateGui binds rows to the fetched achievements by index and fills
 * the score, mission number and recommended plane labels, each only if it is assigned.
 */
using System;

using UnityEngine;

[Serializable]
public class GuiAchievementsForMission : MonoBehaviour
{
	public MissionId	mission_id		= MissionId.NONE;
	public int			mission_part	= 1; // MissionPart
	public eDifficulty	difficulty		= eDifficulty.EASY;

	public UILabel		score_label;
	public UILabel		mission_name_label;
	public UILabel		recommended_plane_label;
	public bool			update_on_enable;
	public bool			set_mission_on_enable;

	public UITexture	mission_ui_texture;

	private GuiAchievementItem[]	m_gui_achievement_items;

	public void Awake()
	{
		m_gui_achievement_items = gameObject.GetComponentsInChildren<GuiAchievementItem>();
	}

	public void OnDestroy()
	{
		if (m_gui_achievement_items != null)
		{
			for (int i = 0; i < m_gui_achievement_items.Length; ++i)
				m_gui_achievement_items[i] = null;
		}
		m_gui_achievement_items = null;
	}
	
	public void OnEnable()
	{
		if (!update_on_enable)
			return;

		// The current selection replaces the fields when no mission is set or when
		// set_mission_on_enable asks for it.
		if (mission_id == MissionId.NONE || set_mission_on_enable)
		{
			mission_id = Missions.s_mission_id;
			mission_part = Missions.s_mission_part;
			difficulty = globals.GetDifficultyModulo();
		}

		UpdateGui();
	}

	public void UpdateGui()
	{
		if (mission_id == MissionId.NONE)
			return;

		if (m_gui_achievement_items == null)
			return;

		Achievement[] achievements = Achievements.GetAchievementsForMission(mission_id, mission_part, difficulty, eGameMode.GM_ARCADE);

		for (int i = 0; i < m_gui_achievement_items.Length; ++i)
		{
			// Rows past the end of the returned array, or every row if no array came back, are
			// given null.
			m_gui_achievement_items [i].SetAchievement (achievements != null && i < achievements.Length ? achievements [i] : null);
			m_gui_achievement_items [i].UpdateGui ();
		}

		MissionPartData part_data = null;

		if (score_label)
		{
			part_data = Missions.GetMissionPartData(mission_id, mission_part, (int)difficulty);
			// The square-bracket codes are NGUI colour markup around the score; a missing part
			// record shows 0.
			score_label.text = Localization.Get("SID_Mission_Score") + ": [ffdb4e]" + (part_data ? part_data.GetScore().ToString() : "0") + "[-]";
		}

		if (mission_name_label)
			mission_name_label.text = Localization.Get("SID_Mission") + " #" + (Missions.GetMissionPartIx(mission_id, mission_part, (int)difficulty) + 1);

		if (recommended_plane_label)
		{
			part_data = Missions.GetMissionPartData(mission_id, mission_part, (int)difficulty);
			// The label is hidden when there is no part data or no recommended plane.
			if (part_data && part_data.recommended_plane != PlayerPlaneType.PPT_NONE)
			{
				recommended_plane_label.gameObject.SetActive(true);
				recommended_plane_label.text = string.Format(Localization.Get("Recommended_X_plane"), Localization.Get(part_data.recommended_plane.ToString()));
			}
			else
			{
				recommended_plane_label.gameObject.SetActive(false);
			}
		}


		GuiMissionItem mit;
		if (mission_ui_texture)
			mit = GuiMainMenu.s_instance.GetGuiMissionItem(mission_id, mission_part, eDifficulty.EASY);
	}

	/// <summary>
	/// Only stores the values; call UpdateGui afterwards to refresh the display.
	/// </summary>
	public void SetMissionInfo(MissionId _mission_id, int _mission_part, eDifficulty _difficulty)
	{
		mission_id = _mission_id;
		mission_part = _mission_part;
		difficulty = _difficulty;
	}

	public void OnUpdateFromSelectedMission()
	{
		mission_id = Missions.s_mission_id;
		mission_part = Missions.s_mission_part;
		difficulty = globals.GetDifficultyModulo();

		UpdateGui();
	}
}
