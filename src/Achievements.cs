using UnityEngine;
using System;
using System.Collections.Generic;
using VelvoNia.Objects;
using VelvoNia.Wrappers;

/// <summary>
/// The achievement lists. The global and mission achievements are the Achievement components under
/// this object (scene data: one with a mission_id is a mission achievement, the others are global);
/// the events come from the server's records through the EventsList (s_instance), whose children
/// they are; s_event_playing is the event being played. A root object that stays across level
/// loads; the first instance wins, as with Missions.
/// </summary>
[Serializable]
public class Achievements : MonoBehaviour
{
	/// <summary>
	/// The events list: it downloads the records and makes the events (CreateEventsListFromDB).
	/// </summary>
	[NonSerialized]
	public static EventsList s_instance = null;
	[NonSerialized]
	public static AchievementEx s_event_playing = null;
	[NonSerialized]
	public static Achievement[] s_global_achievements = null;

	/// <summary>
	/// The events made from the records, sorted by identifier. A property: the EventsList builds
	/// them at any time (on its download, and again when GuiEvents asks), and the screens read them
	/// right after.
	/// </summary>
	public static AchievementEx[] s_events_achievements
	{
		get
		{
			UpdateEventsAchievements();
			return s_events;
		}
	}

	[NonSerialized]
	private static Achievements s_achievements = null;
	[NonSerialized]
	private static Achievement[] s_mission_achievements = null;
	[NonSerialized]
	private static AchievementEx[] s_events = null;
	// The EventsList's events as they were when s_events was made from them.
	[NonSerialized]
	private static List<AchievementEx> s_events_source = new List<AchievementEx>();

	public virtual void Awake()
	{
		if (s_achievements)
		{
			Destroy(gameObject);
			return;
		}

		s_achievements = this;
		DontDestroyOnLoad(transform.root.gameObject);

		s_instance = gameObject.GetComponentInChildren(typeof(EventsList)) as EventsList;
		if (!s_instance)
		{
			GameObject events_go = new GameObject("Events");
			events_go.transform.parent = transform;
			s_instance = events_go.AddComponent(typeof(EventsList)) as EventsList;
		}

		List<Achievement> global_list = new List<Achievement>();
		List<Achievement> mission_list = new List<Achievement>();
		Component[] components = gameObject.GetComponentsInChildren(typeof(Achievement), true);
		for (int i = 0; i < components.Length; i++)
		{
			Achievement achievement = components[i] as Achievement;
			if (achievement.achievement_type == eAchievementType.AT_EVENT || achievement.transform.IsChildOf(s_instance.transform))
				continue;

			if (achievement.mission_id != MissionId.NONE)
			{
				achievement.achievement_type = eAchievementType.AT_MISSION;
				mission_list.Add(achievement);
			}
			else
			{
				achievement.achievement_type = eAchievementType.AT_GLOBAL;
				global_list.Add(achievement);
			}
		}

		global_list.Sort(new AchievementComparer());
		mission_list.Sort(new AchievementComparer());
		s_global_achievements = global_list.ToArray();
		s_mission_achievements = mission_list.ToArray();

		LoadAchievements();
		UpdateAchNotifNumber();
		EventManager.EventsReloaded += OnEventsReloaded;
	}

	/// <summary>
	/// The events list downloads the records as it wakes; when the events manager's list changed
	/// since (the network came back, another account), it downloads them again.
	/// </summary>
	private static void OnEventsReloaded(bool _changed)
	{
		if (_changed && s_instance)
			s_instance.DownloadEventsListFromDB();
	}

	public virtual void OnDestroy()
	{
		if (s_achievements != this)
			return;

		EventManager.EventsReloaded -= OnEventsReloaded;

		s_achievements = null;
		s_instance = null;
		s_event_playing = null;
		s_global_achievements = null;
		s_mission_achievements = null;
		s_events = null;
		s_events_source.Clear();
	}

	/// <summary>
	/// Reads the saved state of every achievement (done and claimed flags, progress, claimed
	/// rewards); the global ones take their progress from the global stats.
	/// </summary>
	public static void LoadAchievements()
	{
		LoadState(s_global_achievements);
		LoadState(s_mission_achievements);
		LoadState(s_events);
	}

	private static void LoadState(Achievement[] _achievements)
	{
		if (_achievements == null)
			return;

		for (int i = 0; i < _achievements.Length; i++)
		{
			if (_achievements[i])
				_achievements[i].LoadState();
		}
	}

	/// <summary>
	/// Debug: the global and mission achievements start again - not done, reward not claimed, and
	/// the global stats cleared. Rewards already collected stay collected.
	/// </summary>
	public static void ClearAllAchievements()
	{
		Stats global_stats = Stats.GetGlobalStats();
		global_stats.ClearStats();
		global_stats.SaveStats();

		ClearAchievements(s_global_achievements);
		ClearAchievements(s_mission_achievements);

		LoadAchievements();
		UpdateAchNotifNumber();
	}

	private static void ClearAchievements(Achievement[] _achievements)
	{
		if (_achievements == null)
			return;

		for (int i = 0; i < _achievements.Length; i++)
		{
			if (!_achievements[i])
				continue;
			_achievements[i].done = false;
			_achievements[i].done_for_victory = false;
			_achievements[i].percentage = 0;
			// Saves the cleared done flag with the claim.
			_achievements[i].debugClearRewardClaim();
		}
	}

	/// <summary>
	/// The badge of the achievements screen: how many rewards of the global achievements have been
	/// reached and wait to be collected.
	/// </summary>
	public static void UpdateAchNotifNumber()
	{
		int count = 0;

		if (s_global_achievements != null)
		{
			for (int i = 0; i < s_global_achievements.Length; i++)
			{
				AchievementEx achievement = s_global_achievements[i] as AchievementEx;
				if (achievement)
					count += achievement.GetDoneNotClaimedRewardsCount();
			}
		}

		NotificationsWrapper.Instance.SetNotificationsCount(GameNotificationType.NewAchievement, count);
	}

	/// <summary>
	/// The achievements of one mission part, difficulty and mode, in name order; empty when it has
	/// none, null without an Achievements object.
	/// </summary>
	public static Achievement[] GetAchievementsForMission(MissionId _mission_id, int _mission_part, eDifficulty _difficulty, eGameMode _game_mode)
	{
		if (s_mission_achievements == null)
			return null;

		List<Achievement> list = new List<Achievement>();
		for (int i = 0; i < s_mission_achievements.Length; i++)
		{
			Achievement achievement = s_mission_achievements[i];
			if (achievement && achievement.IsMissionEqualTo(_mission_id, _mission_part, _difficulty, _game_mode))
				list.Add(achievement);
		}

		return list.ToArray();
	}

	#region the event being played

	public static bool HasPlayingEventFlag(EventFlag _event_flag)
	{
		return s_event_playing && s_event_playing.HasEventFlag(_event_flag);
	}

	/// <summary>
	/// The event being played must be flown with its own plane.
	/// </summary>
	public static bool EventAirplaneSpecific()
	{
		return s_event_playing && s_event_playing.airplane_type != PlayerPlaneType.PPT_NONE;
	}

	/// <summary>
	/// The event's version of the mission part being played (its settings applied), or null.
	/// </summary>
	public static MissionPartData GetPlayingEventMissionPartData()
	{
		if (!s_event_playing)
			return null;

		return s_event_playing.GetMissionPartData(Missions.s_mission_id, Missions.s_mission_part, globals.s_difficulty);
	}

	#endregion

	/// <summary>
	/// Makes s_events from the EventsList's events when these changed. Each build of the records
	/// adds one object per event (EventsList.Update and GuiEvents both build): the first object of
	/// an event is kept, with its loaded state and the stats of a run, and later copies are removed.
	/// A rebuild reads the kept events' state again, as the scores may have come down anew.
	/// </summary>
	private static void UpdateEventsAchievements()
	{
		if (!s_instance)
		{
			s_events = null;
			s_events_source.Clear();
			return;
		}

		List<AchievementEx> events = s_instance.m_events;
		if (s_events != null && SameEvents(events, s_events_source))
			return;

		List<AchievementEx> kept = new List<AchievementEx>();
		Dictionary<string, AchievementEx> by_identifier = new Dictionary<string, AchievementEx>();
		for (int i = 0; i < events.Count; i++)
		{
			AchievementEx event_achievement = events[i];
			if (!event_achievement)
				continue;

			string identifier = event_achievement.GetIdentifier();
			if (by_identifier.ContainsKey(identifier))
			{
				Destroy(event_achievement.gameObject);
				continue;
			}

			by_identifier[identifier] = event_achievement;
			kept.Add(event_achievement);
		}

		events.Clear();
		events.AddRange(kept);

		for (int i = 0; i < kept.Count; i++)
			kept[i].LoadState();

		kept.Sort(new AchievementComparer());
		s_events = kept.ToArray();
		s_events_source = new List<AchievementEx>(events);
	}

	private static bool SameEvents(List<AchievementEx> _a, List<AchievementEx> _b)
	{
		if (_a.Count != _b.Count)
			return false;

		for (int i = 0; i < _a.Count; i++)
		{
			if (!ReferenceEquals(_a[i], _b[i]))
				return false;
		}

		return true;
	}
}
