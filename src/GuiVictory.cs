using System;
using UnityEngine;

/// <summary>
/// A result page of the main menu: arcade victory, game over, survival result and event result.
/// The main menu opens it after a run (see GuiMainMenu.Start) and hands it the mission that was
/// played; it shows the mission's achievements (the GuiAchievementItem children), none for an
/// event. Its own music (GetMusic) carries on as the menu's.
/// </summary>
[Serializable]
public class GuiVictory : MonoBehaviour
{
	// The best score of the mission before the run, set when the mission is loaded.
	[NonSerialized]
	public static int last_high_score = 0;
	// The event the last run played, set when the run finished.
	[NonSerialized]
	public static AchievementEx s_played_event = null;

	public AudioSource music = null;
	// Where the menu starts this page's music.
	public float music_seek = 0;

	private GuiAchievementItem[] m_gui_achievement_items = null;
	private bool m_has_mission_info = false;
	private MissionPart m_mission_part = new MissionPart();
	private eGameMode m_game_mode = eGameMode.GM_ARCADE;

	public virtual void Awake()
	{
		FindAchievementItems();
	}

	private void FindAchievementItems()
	{
		if (m_gui_achievement_items == null)
			m_gui_achievement_items = gameObject.GetComponentsInChildren<GuiAchievementItem>(true);
	}

	public virtual AudioSource GetMusic()
	{
		return music ? music : (AudioSource)GetComponent(typeof(AudioSource));
	}

	public virtual void SetMissionInfo(MissionId _mission_id, int _mission_part, eDifficulty _difficulty, eGameMode _game_mode)
	{
		m_has_mission_info = true;
		m_mission_part.SetMissionPart(_mission_id, _mission_part, _difficulty);
		m_game_mode = _game_mode;
		UpdateGui();
	}

	public virtual void OnMenuPageActivated()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		FindAchievementItems();
		// An event's result has no mission info and shows no mission achievements.
		ShowAchievements(m_has_mission_info ? Achievements.GetAchievementsForMission(m_mission_part.mission_id, m_mission_part.mission_part, m_mission_part.difficulty, m_game_mode) : null);
	}

	private void ShowAchievements(Achievement[] _achievements)
	{
		for (int i = 0; i < m_gui_achievement_items.Length; ++i)
		{
			if (!m_gui_achievement_items[i])
				continue;
			m_gui_achievement_items[i].SetAchievement(_achievements != null && i < _achievements.Length ? _achievements[i] : null);
			m_gui_achievement_items[i].UpdateGui();
		}
	}
}
