using System;
using UnityEngine;
using VelvoNia.Helpers;

/// <summary>
/// A result page of the main menu: arcade victory, game over, survival result and event result.
/// The main menu opens it after a run (see GuiMainMenu.Start) and hands it the mission that was
/// played; it shows the run's score against the high score from before the run, the coins and gems
/// collected, the kills, the distance flown in survival, the mission's achievements (the
/// GuiAchievementItem children) and, after an arcade victory, that the next mission part is open
/// (the menu unlocks it through MissionPart.ArcadeUnlockAndPrepareForLoading). For an event the
/// event's name, progress and rewards are shown. Its own music (GetMusic) carries on as the menu's.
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

	public UILabel score_label = null;
	public UILabel high_score_label = null;
	public GameObject new_high_score_root = null;
	public UILabel mission_name_label = null;
	public UILabel difficulty_label = null;
	public UILabel coins_label = null;
	public UILabel gems_label = null;
	public UILabel kill_percentage_label = null;
	public UILabel distance_label = null;
	public GameObject next_mission_root = null;
	public UILabel event_name_label = null;
	public GuiRewardsPackage gui_rewards_package = null;

	private GuiAchievementItem[] m_gui_achievement_items = null;
	private bool m_has_mission_info = false;
	private MissionPart m_mission_part = new MissionPart();
	private eGameMode m_game_mode = eGameMode.GM_ARCADE;
	private GameFinishedReason m_finished_reason = GameFinishedReason.GFR_NONE;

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
		// The menu clears the reason once its result page is up; the page keeps it.
		m_finished_reason = globals.s_game_finished_reason;
		UpdateGui();
	}

	public virtual void OnMenuPageActivated()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		FindAchievementItems();
		int score = globals.GetPlayerScore();
		bool show_event = !m_has_mission_info && s_played_event != null;

		if (score_label)
			score_label.text = score.ToString();
		if (high_score_label)
			high_score_label.text = Mathf.Max(score, last_high_score).ToString();
		if (new_high_score_root)
			new_high_score_root.SetActive(score > last_high_score);
		if (coins_label)
			coins_label.text = PlayerInventory.s_game_collected_coins.ToString();
		if (gems_label)
			gems_label.text = PlayerInventory.s_game_collected_gems.ToString();
		if (kill_percentage_label && Stats.GetLevelStats() != null)
			kill_percentage_label.text = Stats.GetLevelStats().GetKillPercentage() + " %";
		if (distance_label)
			distance_label.text = globals.GetTraveledDistance() + " M";

		if (show_event)
		{
			ShowEvent();
		}
		else
		{
			if (mission_name_label)
			{
				if (m_game_mode == eGameMode.GM_ARCADE)
					mission_name_label.text = Localization.Get("SID_Mission") + " #" + (Missions.GetMissionPartIx(m_mission_part) + 1);
				else
					mission_name_label.text = Localization.Get("Survival");
			}
			if (difficulty_label)
				difficulty_label.text = globals.GetDifficultyText();
			if (event_name_label)
				event_name_label.text = " ";
			if (next_mission_root)
				next_mission_root.SetActive(GetNextMissionPart() != null);
			ShowAchievements(m_has_mission_info ? Achievements.GetAchievementsForMission(m_mission_part.mission_id, m_mission_part.mission_part, m_mission_part.difficulty, m_game_mode) : null);
		}
	}

	/// <summary>
	/// The part an arcade victory opens: none after a game over, in survival, or after the last
	/// campaign mission.
	/// </summary>
	public virtual MissionPartData GetNextMissionPart()
	{
		if (!m_has_mission_info || m_game_mode != eGameMode.GM_ARCADE || m_finished_reason != GameFinishedReason.GFR_ARCADE_VICTORY)
			return null;
		if (m_mission_part.IsEqualTo(Missions.s_last_campaign_mission))
			return null;
		return Missions.GetNextMissionPart(m_mission_part);
	}

	private void ShowEvent()
	{
		int progress = s_played_event.GetAchievementProgress();
		if (event_name_label)
			event_name_label.text = s_played_event.GetLocalizedName();
		if (mission_name_label)
			mission_name_label.text = s_played_event.GetLocalizedName();
		if (high_score_label)
			high_score_label.text = Mathf.Max(ScorePrefs.GetInt(s_played_event.GetIdentifier(), 0), globals.GetPlayerScore()).ToString();
		if (next_mission_root)
			next_mission_root.SetActive(false);
		if (gui_rewards_package && s_played_event.GetRewardsPackage() != null)
		{
			gui_rewards_package.SetAchievement(s_played_event);
			gui_rewards_package.SetRewardsPackage(s_played_event.GetRewardsPackage());
			gui_rewards_package.UpdateGui(progress);
		}
		ShowAchievements(null);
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
