using UnityEngine;
using System;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia.Wrappers;

/// <summary>
/// What the player did, counted per eEnemyType: kills (also per special weapon in use, see
/// s_weapon_type), spawns, bombs and the player's own stats (hits, coins, pickups...). SCORE and
/// DISTANCE hold the amount itself rather than a count. Three kinds live side by side: the level's
/// stats (cleared when a level starts, kept with a checkpoint), the global stats (all games, kept in
/// the cloud prefs) and an event's own stats (a component that AchievementEx adds to its object).
/// Each recorded stat is checked against the achievements that count it, through the achievement's
/// own CheckAchievement; one that completes is finalized and saved there.
/// </summary>
[Serializable]
public class Stats : MonoBehaviour
{
	/// <summary>
	/// The special weapon doing the damage right now; SW_NONE for the main cannon.
	/// </summary>
	[NonSerialized]
	public static eSpecialWeaponType s_weapon_type = eSpecialWeaponType.SW_NONE;

	[NonSerialized]
	private static Stats s_level_stats = null;
	[NonSerialized]
	private static Stats s_global_stats = null;
	// The score and distance as last recorded (see RecordStat).
	[NonSerialized]
	private static int[] s_recorded_amounts = new int[GetEnemyTypeCount()];

	[NonSerialized]
	public int bombs_count = 0;

	// Indexed by (int)eEnemyType.
	private int[] m_values = null;
	private int[] m_spawned = null;
	// Kills made with a special weapon, by weapon.
	private Dictionary<eSpecialWeaponType, int[]> m_weapon_kills = null;

	private string m_save_state_sufix = "stats";
	// Global stats follow the player's account; level and event stats stay on the device.
	private bool m_cloud_prefs = false;

	public virtual void Awake()
	{
		if (m_values == null)
			InitStatsArrays();
	}

	#region the level's and the global stats

	/// <summary>
	/// Both live on one object kept across level loads, made on first use.
	/// </summary>
	private static GameObject GetStatsObject()
	{
		GameObject go = s_global_stats ? s_global_stats.gameObject : ( s_level_stats ? s_level_stats.gameObject : null );
		if (!go)
		{
			go = new GameObject("_Stats");
			DontDestroyOnLoad(go);
		}
		return go;
	}

	public static Stats GetLevelStats()
	{
		if (!s_level_stats)
		{
			s_level_stats = GetStatsObject().AddComponent(typeof(Stats)) as Stats;
			s_level_stats.InitStatsArrays();
			s_level_stats.SetSaveStateSufix("level_stats");
		}
		return s_level_stats;
	}

	/// <summary>
	/// Read from the cloud prefs when first made; PlayerInventory.CloudPrefsReloaded reads them
	/// again when the account's values come down.
	/// </summary>
	public static Stats GetGlobalStats()
	{
		if (!s_global_stats)
		{
			s_global_stats = GetStatsObject().AddComponent(typeof(Stats)) as Stats;
			s_global_stats.InitStatsArrays();
			s_global_stats.SetSaveStateSufix("global_stats");
			s_global_stats.m_cloud_prefs = true;
			s_global_stats.LoadStats();
		}
		return s_global_stats;
	}

	#endregion

	#region recording (gameplay calls these)

	/// <summary>
	/// A kill (or a counted pickup, or a second of flight): counted for the level, the total and
	/// the event being played, with the special weapon in use.
	/// </summary>
	public static void StatsEnemyKilled(eEnemyType _enemy_type)
	{
		RecordStat(_enemy_type, true);
	}

	/// <summary>
	/// A stat of the player's own (hit taken, coins, score, health pickup, mission goal...).
	/// </summary>
	public static void AddStats(eEnemyType _enemy_type)
	{
		RecordStat(_enemy_type, false);
	}

	public static void StatsEnemySpawned(eEnemyType _enemy_type)
	{
		if (_enemy_type == eEnemyType.NONE)
			return;

		GetLevelStats().StatsEnemySpawnedInternal(_enemy_type);
		GetGlobalStats().StatsEnemySpawnedInternal(_enemy_type);

		if (Achievements.s_event_playing)
			Achievements.s_event_playing.StatsEnemySpawned(_enemy_type);
	}

	public static void StatsBombDropped()
	{
		GetLevelStats().bombs_count++;
		GetGlobalStats().bombs_count++;
	}

	/// <summary>
	/// Checks every achievement (the ones that only resolve at a mission victory too, when inside
	/// one), then stores the global stats and the played event's best progress. Called when a game
	/// ends and when it is paused.
	/// </summary>
	public static void SaveGlobalStats()
	{
		CheckAchievements(eEnemyType.NONE);

		GetGlobalStats().SaveStats();

		if (Achievements.s_event_playing)
			Achievements.s_event_playing.SaveState();
	}

	private static void RecordStat(eEnemyType _enemy_type, bool _with_weapon)
	{
		if (_enemy_type == eEnemyType.NONE)
			return;

		Stats level_stats = GetLevelStats();
		Stats global_stats = GetGlobalStats();

		if (IsAmountStat(_enemy_type))
		{
			// The total grows by what was gained since the last record; an amount that went down
			// was cleared for a new game (or set back to a checkpoint) and counts from there.
			int amount = GetCurrentAmount(_enemy_type);
			int recorded = s_recorded_amounts[(int)_enemy_type];
			int gained = amount >= recorded ? amount - recorded : amount;
			s_recorded_amounts[(int)_enemy_type] = amount;
			level_stats.CountStat(_enemy_type, false);
			if (gained > 0)
				global_stats.m_values[(int)_enemy_type] += gained;
		}
		else
		{
			level_stats.CountStat(_enemy_type, _with_weapon);
			global_stats.CountStat(_enemy_type, _with_weapon);
		}

		// The event counts it itself (only while its plane is flown); that check reads the active
		// plane, so it needs the player.
		AchievementEx event_playing = Achievements.s_event_playing;
		if (event_playing && ( event_playing.airplane_type == PlayerPlaneType.PPT_NONE || player_controller.s_instance && player_controller.s_instance.GetActivePlaneModel() ))
			event_playing.StatsEnemyKilled(_enemy_type);

		CheckAchievements(_enemy_type);
	}

	#endregion

	#region achievements

	/// <summary>
	/// Global achievements against the global stats; the achievements of the mission being played
	/// against the level's stats (not in the main menu, and not while an event is played: events
	/// have goals of their own). NONE checks them all.
	/// </summary>
	private static void CheckAchievements(eEnemyType _enemy_type)
	{
		Achievement[] global_achievements = Achievements.s_global_achievements;
		if (global_achievements != null)
		{
			Stats global_stats = GetGlobalStats();
			for (int i = 0; i < global_achievements.Length; i++)
				CheckAchievement(global_achievements[i], global_stats, _enemy_type);
		}

		if (!Missions.IsMainMenuLoaded() && !Achievements.s_event_playing)
		{
			Achievement[] mission_achievements = Achievements.GetAchievementsForMission(Missions.s_mission_id, Missions.s_mission_part, globals.GetDifficultyModulo(), (eGameMode)globals.s_game_mode);
			if (mission_achievements != null)
			{
				Stats level_stats = GetLevelStats();
				for (int i = 0; i < mission_achievements.Length; i++)
					CheckAchievement(mission_achievements[i], level_stats, _enemy_type);
			}
		}
	}

	private static void CheckAchievement(Achievement _achievement, Stats _stats, eEnemyType _enemy_type)
	{
		if (!_achievement || _achievement.done)
			return;
		if (_enemy_type != eEnemyType.NONE && _achievement.enemy_type != _enemy_type)
			return;

		eAchievementCalcType calc_type = _achievement.calc_type;
		// A goal of zero is no goal for a count or a percentage (a maximum of zero is: no hits).
		if (( calc_type == eAchievementCalcType.AC_NORMAL || calc_type == eAchievementCalcType.AC_PERCENTAGE ) && _achievement.GetConditionCount() <= 0)
			return;
		// The share of a level's enemies is only known at its end.
		if (calc_type == eAchievementCalcType.AC_PERCENTAGE && !globals.IsInsideMissionVictory())
			return;

		_achievement.CheckAchievement(_stats.GetAchievementValue(_achievement), _stats.GetSpawned(_achievement.enemy_type));

		if (_achievement.done)
			_achievement.FinalizeCompletedAchievementAndSave();
	}

	/// <summary>
	/// What the achievement counts: the count (with its special weapon, if it names one; an event's
	/// weapon is only the one it hands out), or for AC_PERCENTAGE the share of the spawned enemies
	/// of its type that were killed, 0..100.
	/// </summary>
	public virtual int GetAchievementProgress(Achievement _achievement)
	{
		if (!_achievement)
			return 0;

		int value = GetAchievementValue(_achievement);

		if (_achievement.calc_type == eAchievementCalcType.AC_PERCENTAGE)
		{
			int spawned = GetSpawned(_achievement.enemy_type);
			return spawned > 0 ? Mathf.Min(100, 100 * value / spawned) : 0;
		}

		return value;
	}

	private int GetAchievementValue(Achievement _achievement)
	{
		if (_achievement.weapon_type != eSpecialWeaponType.SW_NONE && _achievement.achievement_type != eAchievementType.AT_EVENT)
		{
			int[] kills;
			if (m_weapon_kills != null && m_weapon_kills.TryGetValue(_achievement.weapon_type, out kills))
				return kills[(int)_achievement.enemy_type];
			return 0;
		}

		return GetValue(_achievement.enemy_type);
	}

	#endregion

	#region one set of stats

	public virtual void InitStatsArrays()
	{
		int count = GetEnemyTypeCount();
		m_values = new int[count];
		m_spawned = new int[count];
		m_weapon_kills = new Dictionary<eSpecialWeaponType, int[]>();
		bombs_count = 0;
	}

	/// <summary>
	/// Names the saved keys: "stats_" + sufix + "_" + the stat's name.
	/// </summary>
	public virtual void SetSaveStateSufix(string _sufix)
	{
		m_save_state_sufix = _sufix;
	}

	public virtual void StatsEnemyKilledInternal(eEnemyType _enemy_type)
	{
		CountStat(_enemy_type, true);
	}

	public virtual void StatsEnemySpawnedInternal(eEnemyType _enemy_type)
	{
		if (m_spawned == null)
			InitStatsArrays();

		m_spawned[(int)_enemy_type]++;
	}

	private void CountStat(eEnemyType _enemy_type, bool _with_weapon)
	{
		if (m_values == null)
			InitStatsArrays();

		int ix = (int)_enemy_type;

		if (IsAmountStat(_enemy_type))
		{
			m_values[ix] = GetCurrentAmount(_enemy_type);
			return;
		}

		m_values[ix]++;

		if (_with_weapon && s_weapon_type != eSpecialWeaponType.SW_NONE)
		{
			int[] kills;
			if (!m_weapon_kills.TryGetValue(s_weapon_type, out kills))
			{
				kills = new int[m_values.Length];
				m_weapon_kills[s_weapon_type] = kills;
			}
			kills[ix]++;
		}
	}

	public virtual int GetValue(eEnemyType _enemy_type)
	{
		return m_values != null ? m_values[(int)_enemy_type] : 0;
	}

	private int GetSpawned(eEnemyType _enemy_type)
	{
		return m_spawned != null ? m_spawned[(int)_enemy_type] : 0;
	}

	/// <summary>
	/// The share of the spawned enemies that were killed, 0..100, over the types that spawn (kills
	/// of what never spawns, such as buildings, do not count).
	/// </summary>
	public virtual int GetKillPercentage()
	{
		if (m_values == null)
			return 0;

		int spawned = 0;
		int killed = 0;
		for (int i = 0; i < m_spawned.Length; i++)
		{
			if (m_spawned[i] > 0)
			{
				spawned += m_spawned[i];
				killed += Mathf.Min(m_values[i], m_spawned[i]);
			}
		}

		return spawned > 0 ? 100 * killed / spawned : 0;
	}

	public virtual void ClearStats()
	{
		InitStatsArrays();
	}

	/// <summary>
	/// Writes the stats that are not zero, and zero over the ones stored before.
	/// </summary>
	public virtual void SaveStats()
	{
		if (m_values == null)
			InitStatsArrays();

		string prefix = GetSaveKeyPrefix();

		for (int i = 0; i < m_values.Length; i++)
		{
			string name = ( (eEnemyType)i ).ToString();
			SaveValue(prefix + "_" + name, m_values[i]);
			SaveValue(prefix + "_spawned_" + name, m_spawned[i]);
		}

		foreach (eSpecialWeaponType weapon_type in Enum.GetValues(typeof(eSpecialWeaponType)))
		{
			if (weapon_type == eSpecialWeaponType.SW_NONE)
				continue;

			int[] kills;
			m_weapon_kills.TryGetValue(weapon_type, out kills);
			for (int i = 0; i < m_values.Length; i++)
				SaveValue(prefix + "_" + weapon_type.ToString() + "_" + ( (eEnemyType)i ).ToString(), kills != null ? kills[i] : 0);
		}

		SaveValue(prefix + "_bombs", bombs_count);

		if (m_cloud_prefs)
			CloudPrefsWrapper.SaveItemsOnDevice();
	}

	public virtual void LoadStats()
	{
		InitStatsArrays();

		string prefix = GetSaveKeyPrefix();

		for (int i = 0; i < m_values.Length; i++)
		{
			string name = ( (eEnemyType)i ).ToString();
			m_values[i] = LoadValue(prefix + "_" + name);
			m_spawned[i] = LoadValue(prefix + "_spawned_" + name);
		}

		foreach (eSpecialWeaponType weapon_type in Enum.GetValues(typeof(eSpecialWeaponType)))
		{
			if (weapon_type == eSpecialWeaponType.SW_NONE)
				continue;

			int[] kills = null;
			for (int i = 0; i < m_values.Length; i++)
			{
				int value = LoadValue(prefix + "_" + weapon_type.ToString() + "_" + ( (eEnemyType)i ).ToString());
				if (value != 0)
				{
					if (kills == null)
						kills = new int[m_values.Length];
					kills[i] = value;
				}
			}
			if (kills != null)
				m_weapon_kills[weapon_type] = kills;
		}

		bombs_count = LoadValue(prefix + "_bombs");
	}

	/// <summary>
	/// The level's stats are kept per game mode, as the checkpoint they belong to.
	/// </summary>
	private string GetSaveKeyPrefix()
	{
		return "stats_" + m_save_state_sufix + ( this == s_level_stats ? globals.GetGMSufix() : string.Empty );
	}

	private void SaveValue(string _key, int _value)
	{
		if (m_cloud_prefs)
		{
			if (_value != 0 || CloudPrefsWrapper.HasKey(_key))
				CloudPrefsWrapper.SetInt(_key, _value);
		}
		else if (_value != 0 || ObscuredPrefs.HasKey(_key))
		{
			ObscuredPrefs.SetInt(_key, _value);
		}
	}

	private int LoadValue(string _key)
	{
		return m_cloud_prefs ? CloudPrefsWrapper.GetInt(_key, 0) : ObscuredPrefs.GetInt(_key, 0);
	}

	#endregion

	/// <summary>
	/// SCORE and DISTANCE record the player's score and distance flown as they are now.
	/// </summary>
	private static bool IsAmountStat(eEnemyType _enemy_type)
	{
		return _enemy_type == eEnemyType.SCORE || _enemy_type == eEnemyType.DISTANCE;
	}

	private static int GetCurrentAmount(eEnemyType _enemy_type)
	{
		return _enemy_type == eEnemyType.SCORE ? globals.GetPlayerScore() : globals.GetTraveledDistance();
	}

	private static int GetEnemyTypeCount()
	{
		int max = 0;
		foreach (eEnemyType enemy_type in Enum.GetValues(typeof(eEnemyType)))
			max = Mathf.Max(max, (int)enemy_type);
		return max + 1;
	}
}
