using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;

/// <summary>
/// One per scene (main menu and every mission), placed where the player starts. Holds the game's
/// global state as statics and runs the level's start: it brings the persistent player data into
/// the scene, starts the players and leads the finished game back to the main menu.
/// </summary>
[Serializable]
public class globals : MonoBehaviour
{
	/// <summary>
	/// Per-level tuning, copied into the statics of the same name when the level wakes.
	/// </summary>
	public int plane_fall_down_freq = 3;
	public int plane_fall_building_part_cnt = 1;
	public int house_bonus_freq = 5;
	public int plane_selection_count = 1;
	public bool plane_selection_ingame_allowed = false;
	public bool endless_score_visible = false;

	[NonSerialized]
	public static globals s_instance;

	// game and mode
	/// <summary>
	/// (int)eGameMode: 0 arcade, 1 survival, 2 campaign (played as arcade).
	/// </summary>
	[NonSerialized]
	public static int s_game_mode;
	/// <summary>
	/// 0 flying the plane, 1 tail gunner; set by the level's controllers.
	/// </summary>
	[NonSerialized]
	public static int s_gameplay_type;
	/// <summary>
	/// (int)eDifficulty; values past HARD count again from EASY (GetDifficultyModulo).
	/// </summary>
	[NonSerialized]
	public static int s_difficulty;
	[NonSerialized]
	public static bool s_tutorial;
	[NonSerialized]
	public static GameFinishedReason s_game_finished_reason = GameFinishedReason.GFR_NONE;

	// score
	[NonSerialized]
	public static ObscuredInt s_player_score;
	[NonSerialized]
	public static ObscuredInt s_score_arcade_sum;
	[NonSerialized]
	public static ObscuredInt s_traveled_distance;
	[NonSerialized]
	public static bool s_endless_score_visible;

	// loading
	[NonSerialized]
	public static bool s_inside_loading_level;
	[NonSerialized]
	public static bool s_load_check_point;
	[NonSerialized]
	public static bool s_loading_static_player_data;
	/// <summary>
	/// A loader stores the real time at which it starts loading; LevelLoaded turns it into the
	/// seconds the load took. s_level_init_time does the same from LevelLoaded to the players'
	/// start, as AnimationSceneRoot does with the static batching time.
	/// </summary>
	[NonSerialized]
	public static float s_level_loading_time;
	[NonSerialized]
	public static float s_level_init_time;
	[NonSerialized]
	public static float s_level_static_batching_time;
	[NonSerialized]
	public static int s_level_static_batching_count;
	[NonSerialized]
	public static bool s_aplication_quit;

	// gameplay tuning of the running level
	[NonSerialized]
	public static float s_game_time_scale = 1.0f;
	[NonSerialized]
	public static int s_plane_fall_down_cnt;
	[NonSerialized]
	public static int s_plane_fall_down_freq = 3;
	[NonSerialized]
	public static int s_plane_fall_building_part_cnt = 1;
	[NonSerialized]
	public static int s_house_bonus_cnt;
	[NonSerialized]
	public static int s_house_bonus_freq = 5;
	[NonSerialized]
	public static int s_plane_selection_count = 1;
	[NonSerialized]
	public static bool s_plane_selection_ingame_allowed;
	// The weapon shop's slots show (GuiShopWeaponSlot); an event run hides them unless the event
	// shows the shop.
	[NonSerialized]
	public static bool s_shop_visible = true;
	[NonSerialized]
	public static bool s_max_weapons_upgrade;

	// build and device flags; this build is none of the special versions
	[NonSerialized]
	public static bool s_chinese_version;
	[NonSerialized]
	public static bool s_apple_demo;
	[NonSerialized]
	public static bool s_sony_xperia;
	[NonSerialized]
	public static bool s_nvidia_shield;
	[NonSerialized]
	public static bool s_android_tv;
	[NonSerialized]
	public static bool s_credits_in_mainmenu = true;
	/// <summary>
	/// Store page of the full version; this build has no separate full version, so it is empty.
	/// </summary>
	[NonSerialized]
	public static string s_aa2_full_version_link = string.Empty;

	// debug switches; nothing sets them
	[NonSerialized]
	public static bool s_debug;
	[NonSerialized]
	public static bool s_debug_resolve_triggers_on_start;
	[NonSerialized]
	public static bool s_debug_show_plane_select_always;
	[NonSerialized]
	public static bool s_mip_map_bias_enabled_in_editor;

	[NonSerialized]
	private static bool s_inside_mission_victory;
	private List<ActiveEnemyInfo> m_enemies = new List<ActiveEnemyInfo>();
	private int m_enemies_frame = -1;
	private bool m_measure_init = false;

	public virtual void Awake()
	{
		s_instance = this;
		m_measure_init = s_inside_loading_level;
		LevelLoaded();

		s_plane_fall_down_freq = plane_fall_down_freq;
		s_plane_fall_down_cnt = plane_fall_down_freq;
		s_plane_fall_building_part_cnt = plane_fall_building_part_cnt;
		s_house_bonus_freq = house_bonus_freq;
		s_house_bonus_cnt = house_bonus_freq;
		s_plane_selection_count = plane_selection_count;
		s_plane_selection_ingame_allowed = plane_selection_ingame_allowed;
		s_endless_score_visible = endless_score_visible;

		// The persistent player data is loaded once, by the boot loader; a later scene takes it in.
		if (GlobalPlayerData.s_instance != null && !GlobalPlayerData.s_global_player_data_scene_initializing)
			GlobalPlayerData.s_instance.InitAlreadyLoaded();
	}

	/// <summary>
	/// Starts the players in this scene once the player data is there: at boot it comes after the
	/// main menu. A scene without player data starts no player.
	/// </summary>
	public virtual IEnumerator Start()
	{
		while ((GlobalPlayerData.s_instance == null && gui_loading_main_menu.s_instance != null)
			|| (GlobalPlayerData.s_instance != null && GlobalPlayerData.s_global_player_data_scene_initializing))
			yield return null;

		if (GlobalPlayerData.s_instance != null)
		{
			if (player_controller.s_instance)
				player_controller.s_instance.StartInitPlayer();
			if (player_controller.s_instance_player_2 && player_controller.s_instance_player_2.gameObject.activeInHierarchy)
				player_controller.s_instance_player_2.StartInitPlayer();
		}
		if (m_measure_init)
			s_level_init_time = Time.realtimeSinceStartup - s_level_init_time;

		if (Missions.IsMainMenuLoaded())
		{
			// The menu shows no HUD, and the player is hidden a frame later, as on the first load.
			if (GuiHud.s_instance)
				GuiHud.s_instance.gameObject.SetActive(false);
			yield return null;
			if (GlobalPlayerData.s_instance)
				GlobalPlayerData.s_instance.DeactivateStaticPlayer();
		}
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	#region level loading

	/// <summary>
	/// Called by whatever wakes first in a newly loaded level (the loaders call it too, for a scene
	/// without globals); only the first call after a load does anything.
	/// </summary>
	public static void LevelLoaded()
	{
		if (!s_inside_loading_level)
			return;
		s_inside_loading_level = false;
		s_level_loading_time = Time.realtimeSinceStartup - s_level_loading_time;
		s_level_init_time = Time.realtimeSinceStartup;
		s_inside_mission_victory = false;
		s_game_time_scale = 1.0f;
		if (!Missions.IsMainMenuLoaded())
			UpdateMissionTimeScale();
	}

	/// <summary>
	/// Loads a level by its build index (0 the boot loader, 1 the main menu), through the empty
	/// scene so the level left behind is cleared first.
	/// </summary>
	public static void LoadLevelMy(int _level_ix, bool _show_loading)
	{
		if (s_inside_loading_level)
			return;
		if (_show_loading)
			GuiHud.ShowLoading();
		Time.timeScale = 1;
		Missions.s_main_menu_loaded = (_level_ix == 1);
		GuiEmptyScene.LoadEmptySceneThenLevel(_level_ix);
	}

	/// <summary>
	/// Loads the prepared mission (Missions.s_mission_id and s_mission_part) and restores the
	/// state that the last checkpoint saved under the game-mode suffix.
	/// </summary>
	public static void LoadCheckpointAndLevel()
	{
		if (s_inside_loading_level)
			return;
		s_load_check_point = true;
		Time.timeScale = 1;
		Missions.s_main_menu_loaded = false;
		Missions.LoadPreparedMission();
	}

	/// <summary>
	/// Everything a mission started from the menu begins with; score and distance are cleared by
	/// the caller.
	/// </summary>
	public static void OnGameStartedFromMainMenu()
	{
		s_game_finished_reason = GameFinishedReason.GFR_NONE;
		s_inside_mission_victory = false;
		s_load_check_point = false;
		s_tutorial = false;
		s_shop_visible = Achievements.s_event_playing == null || Achievements.HasPlayingEventFlag(EventFlag.EF_SHOP_VISIBLE);
		PlayerInventory.OnGameStarted();
		Analytics.SetMissionInfo(Achievements.s_event_playing != null ? Achievements.s_event_playing.GetIdentifier() : GetMissionName());
	}

	/// <summary>
	/// Ends the running game: stores what it earned, then returns to the main menu, whose Start
	/// opens the result page for the reason (see GuiMainMenu.Start). A second call while the
	/// level is being left does nothing.
	/// </summary>
	public static void GameFinished(GameFinishedReason _reason)
	{
		if (s_inside_loading_level)
			return;
		s_game_finished_reason = _reason;
		bool victory = (_reason == GameFinishedReason.GFR_ARCADE_VICTORY || _reason == GameFinishedReason.GFR_SURVIVAL_VICTORY);
		int score = GetPlayerScore();

		if (Achievements.s_event_playing != null)
		{
			// The event page of the menu shows the event's own progress.
			GuiVictory.s_played_event = Achievements.s_event_playing;
		}
		else if (IsSurvival())
		{
			if (score > ScorePrefs.GetInt(ScoreTypes.SURVIVAL, 0))
				ScorePrefs.SetInt(ScoreTypes.SURVIVAL.ToString(), score);
			CloudPrefsWrapper.SetInt("survival_distance", GetTraveledDistance());
			// The best distance, which the survival pages show beside the run's.
			if (GetTraveledDistance() > CloudPrefsWrapper.GetInt("s_max_distance_survival", 0))
				CloudPrefsWrapper.SetInt("s_max_distance_survival", GetTraveledDistance());
		}
		else if (victory)
		{
			Missions.SaveMissionPartScore(score);
			ScorePrefs.SetInt(ScoreTypes.TOTAL_SCORE.ToString(), GetScoreArcadeSum());
		}

		if (victory)
			Analytics.OnMissionCompleted();
		else
			Analytics.OnMissionFailed(_reason.ToString());
		Analytics.OnGetMissionCoins(PlayerInventory.s_game_collected_coins);
		Analytics.OnGetMissionGems(PlayerInventory.s_game_collected_gems);

		PlayerInventory.AddMissionXP();
		PlayerInventory.SaveCoins();
		// The ammo taken in flight (and the rest of the inventory).
		if (player_controller.s_instance != null)
			player_controller.s_instance.SaveInventoryState();
		Stats.SaveGlobalStats();
		// As the pause menu's exit does: the friends' challenges of the event played (without one,
		// of survival) take the run's result, and the run's scores go to the leaderboards.
		if (IsSurvival() || Achievements.s_event_playing != null)
		{
			int run_score = Achievements.s_event_playing != null ? Achievements.s_event_playing.GetCurrentAchievementProgress() : score;
			string event_id = Achievements.s_event_playing != null ? Achievements.s_event_playing.GetIdentifier() : string.Empty;
			for (int i = ChallengeManager.ActiveChallenges.Count - 1; i >= 0; i--)
			{
				if ((ChallengeManager.ActiveChallenges[i].EventId ?? string.Empty) != event_id)
					continue;
				ChallengeManager.ActiveChallenges[i].Finished = InternetTime.UTCNow;
				ChallengeManager.ActiveChallenges[i].RecipientScore = run_score;
				ChallengeManager.ActiveChallenges[i].RecipSawResult = true;
			}
		}
		ScorePrefs.PostChangedScores();
		CloudPrefsWrapper.SaveItemsOnDevice();

		s_tutorial = false;
		s_load_check_point = false;
		s_inside_mission_victory = false;
		s_shop_visible = true;

		// The next scene must not start frozen or muted by the pause.
		Time.timeScale = 1;
		if (gui_settings.GetMusic())
			gui_settings.GetMusic().Stop();
		gui_settings.SetMusic(null);
		gui_settings.ApplySoundVolume();
		GuiHud.ShowLoading();

		// The last campaign part is followed by the victory screen of the credits, which then go on
		// to the menu; the menu opens the result page as for any other victory.
		MissionInfo credits = Missions.GetMissionInfo(MissionId.CREDITS);
		if (_reason == GameFinishedReason.GFR_ARCADE_VICTORY && Achievements.s_event_playing == null && !PlayerControllerTester.s_instance
			&& Missions.s_mission_id == Missions.s_last_campaign_mission.mission_id && Missions.s_mission_part == Missions.s_last_campaign_mission.mission_part
			&& credits != null && Application.CanStreamedLevelBeLoaded(credits.scene_filename))
		{
			GuiCredits.s_show_victory_screen = true;
			Missions.s_main_menu_loaded = false;
			GuiEmptyScene.LoadEmptySceneThenLevel(credits.scene_filename);
		}
		else
		{
			Missions.LoadMainMenu();
		}
	}

	/// <summary>
	/// Saves what is kept and quits, as the exit page of the menu asks.
	/// </summary>
	public static void GameExitStatic()
	{
		s_aplication_quit = true;
		PlayerInventory.SaveCoins();
		CloudPrefsWrapper.SaveItemsOnDevice();
		PlayerPrefs.Save();
		Analytics.OnGameExit();
		Application.Quit();
	}

	#endregion

	#region mission victory

	/// <summary>
	/// Started by the level's victory event: after bonus_delay the boss bonus is spawned, after
	/// victory_delay (from now) the game is finished as a victory. The player cannot be hurt
	/// meanwhile (IsInsideMissionVictory).
	/// </summary>
	public virtual void MissionVictory(float _bonus_delay, Transform _bonus_transform, bool _spawn_bonus, float _victory_delay)
	{
		if (s_inside_mission_victory)
			return;
		s_inside_mission_victory = true;
		StartCoroutine(MissionVictoryCR(_bonus_delay, _bonus_transform, _spawn_bonus, _victory_delay));
	}

	private IEnumerator MissionVictoryCR(float _bonus_delay, Transform _bonus_transform, bool _spawn_bonus, float _victory_delay)
	{
		float bonus_delay = Mathf.Clamp(_bonus_delay, 0, Mathf.Max(0, _victory_delay));
		if (bonus_delay > 0)
			yield return new WaitForSeconds(bonus_delay);
		if (_spawn_bonus && BonusManager.s_instance)
			BonusManager.s_instance.StartCoroutine(BonusManager.s_instance.SpawnBossBonus(_bonus_transform ? _bonus_transform.gameObject : null));
		if (_victory_delay - bonus_delay > 0)
			yield return new WaitForSeconds(_victory_delay - bonus_delay);
		GameFinished(IsSurvival() ? GameFinishedReason.GFR_SURVIVAL_VICTORY : GameFinishedReason.GFR_ARCADE_VICTORY);
	}

	public static bool IsInsideMissionVictory()
	{
		return s_inside_mission_victory;
	}

	#endregion

	#region modes, difficulty, score

	public static bool IsSurvival()
	{
		return s_game_mode == (int)eGameMode.GM_SURVIVE;
	}

	/// <summary>
	/// Every mode that is not survival is the arcade campaign.
	/// </summary>
	public static bool IsArcade()
	{
		return !IsSurvival();
	}

	/// <summary>
	/// Suffix of the prefs keys kept per game mode (checkpoint, difficulty).
	/// </summary>
	public static string GetGMSufix()
	{
		return IsSurvival() ? "_survival" : "_arcade";
	}

	/// <summary>
	/// Difficulties past HARD repeat from EASY: 3 gives EASY, 5 gives HARD.
	/// </summary>
	public static eDifficulty GetDifficultyModulo()
	{
		int cnt = (int)eDifficulty.HARD + 1;
		return (eDifficulty)(Mathf.Max(0, s_difficulty) % cnt);
	}

	/// <summary>
	/// "Easy", "Medium", "Hard"; each pass beyond HARD adds a "+": 4 gives "Medium+".
	/// </summary>
	public static string GetDifficultyText()
	{
		string text;
		switch (GetDifficultyModulo())
		{
			case eDifficulty.EASY: text = "Easy"; break;
			case eDifficulty.MEDIUM: text = "Medium"; break;
			default: text = "Hard"; break;
		}
		int loops = Mathf.Max(0, s_difficulty) / ((int)eDifficulty.HARD + 1);
		for (int i = 0; i < loops; i++)
			text += "+";
		return text;
	}

	/// <summary>
	/// Name of the prepared mission from the mission table, or empty for an id with no row.
	/// </summary>
	public static string GetMissionName()
	{
		for (int i = 0; i < Missions.s_mission_info_list.Length; i++)
			if (Missions.s_mission_info_list[i].mission_id == Missions.s_mission_id)
				return Missions.GetMissionName(i);
		return string.Empty;
	}

	public static string GetTotalScoreID()
	{
		return ScoreTypes.TOTAL_SCORE.ToString() + GetGMSufix();
	}

	public static int GetPlayerScore()
	{
		return (int)s_player_score;
	}

	public static int GetScoreArcadeSum()
	{
		return (int)s_score_arcade_sum;
	}

	public static int GetTraveledDistance()
	{
		return (int)s_traveled_distance;
	}

	public static void ClearScoreAndDistance()
	{
		s_player_score = 0;
		s_traveled_distance = 0;
	}

	/// <summary>
	/// The distance of the last survival run, kept in the cloud prefs so its result page still has
	/// it after the data is reloaded.
	/// </summary>
	public static void LoadSurvivalDistance()
	{
		if (IsSurvival())
			s_traveled_distance = CloudPrefsWrapper.GetInt("survival_distance", GetTraveledDistance());
	}

	/// <summary>
	/// The mission part sets the game speed: arcade runs at speed_min, survival goes from speed_min
	/// to speed_max as the enemies' health grows. A world running at mission speed follows; a
	/// pause, slow motion or weapon selection keeps its own scale.
	/// </summary>
	public static void UpdateMissionTimeScale()
	{
		float prev_scale = s_game_time_scale;
		float scale = 1.0f;
		MissionPartData mission_part_data = Missions.GetActiveMissionPartData();
		if (mission_part_data)
		{
			float t = 0;
			if (IsSurvival() && DamageManager.s_survival_health_mp_max > DamageManager.s_survival_health_mp_min)
				t = Mathf.Clamp01((DamageManager.s_survival_health_mp - DamageManager.s_survival_health_mp_min) / (DamageManager.s_survival_health_mp_max - DamageManager.s_survival_health_mp_min));
			scale = Mathf.Lerp(mission_part_data.speed_min, mission_part_data.speed_max, t);
		}
		if (scale <= 0)
			scale = 1.0f;
		s_game_time_scale = scale;
		if (scale != prev_scale && Time.timeScale == prev_scale)
			Time.timeScale = scale;
	}

	/// <summary>
	/// Pauses or resumes the world through Time.timeScale, with the player's pause state, music
	/// and sounds. With _ngui the NGUI pause page is the caller's; otherwise the player's pause
	/// menu is shown.
	/// </summary>
	public static void WorldPause(bool _pause, bool _ngui)
	{
		if (player_controller.s_instance)
		{
			player_controller.WorldPause(_pause, _ngui);
		}
		else
		{
			Time.timeScale = _pause ? 0 : s_game_time_scale;
			player_controller.s_paused = _pause;
		}
		if (_pause)
			player_controller.PauseMusicAndSounds();
		else
			player_controller.PlayMusicAndSounds(true);
	}

	#endregion

	#region purchases and shop

	public static bool HasFullGame()
	{
		return Reward.HasPersistentReward(RewardType.RT_FULL_GAME);
	}

	/// <summary>
	/// Coins are halved until double coins are owned.
	/// </summary>
	public static bool HasHalfCoins()
	{
		return !Reward.HasPersistentReward(RewardType.RT_DOUBLE_COINS);
	}

	public static bool HasAds()
	{
		return !Reward.HasPersistentReward(RewardType.RT_NO_ADS);
	}

	/// <summary>
	/// Every mission mode has the shop at its start; the credits have none.
	/// </summary>
	public static bool IsShopAllowed()
	{
		return Missions.s_mission_id != MissionId.CREDITS;
	}

	/// <summary>
	/// Opens this application's store page (the caller records that it was rated).
	/// </summary>
	public static void RateThisApp()
	{
		string package_name = PlatformUtils.GetPackageName();
		if (PlatformUtils.IsAndroid())
			Application.OpenURL("market://details?id=" + package_name);
		else
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + package_name);
	}

	#endregion

	#region enemies

	/// <summary>
	/// A random active target of the type, not in the hierarchy of _from; null when there is none.
	/// </summary>
	public virtual Transform GetRandomEnemyTransform(eActiveEnemyType _enemy_type, Transform _from)
	{
		List<ActiveEnemyInfo> enemies = GetActiveEnemies();
		int cnt = 0;
		for (int i = 0; i < enemies.Count; i++)
			if (IsTarget(enemies[i], _enemy_type, _from))
				cnt++;
		if (cnt == 0)
			return null;
		int pick = UnityEngine.Random.Range(0, cnt);
		for (int i = 0; i < enemies.Count; i++)
		{
			if (IsTarget(enemies[i], _enemy_type, _from))
			{
				if (pick == 0)
					return enemies[i].m_enemy_go.transform;
				pick--;
			}
		}
		return null;
	}

	/// <summary>
	/// Fills _targets with the active targets of the type within _range of _center (not in its
	/// hierarchy) and returns how many were written, at most _targets.Length.
	/// </summary>
	public virtual int GetEnemiesInRange(eActiveEnemyType _enemy_type, Transform _center, Transform[] _targets, float _range)
	{
		if (_center == null || _targets == null)
			return 0;
		List<ActiveEnemyInfo> enemies = GetActiveEnemies();
		Vector3 center = _center.position;
		float range_sq = _range * _range;
		int cnt = 0;
		for (int i = 0; i < enemies.Count && cnt < _targets.Length; i++)
		{
			if (!IsTarget(enemies[i], _enemy_type, _center))
				continue;
			Transform target = enemies[i].m_enemy_go.transform;
			if ((target.position - center).sqrMagnitude <= range_sq)
				_targets[cnt++] = target;
		}
		for (int i = cnt; i < _targets.Length; i++)
			_targets[i] = null;
		return cnt;
	}

	private static bool IsTarget(ActiveEnemyInfo _info, eActiveEnemyType _enemy_type, Transform _from)
	{
		if (_info.m_enemy_go == null || !_info.m_enemy_go.activeInHierarchy)
			return false;
		if (_from != null && _info.m_enemy_go.transform.root == _from.root)
			return false;
		switch (_enemy_type)
		{
			case eActiveEnemyType.AET_ENEMY_ALL: return !_info.IsPlayerSide();
			case eActiveEnemyType.AET_PLAYER: return _info.IsPlayerSide();
			default: return _info.m_enemy_type == _enemy_type;
		}
	}

	/// <summary>
	/// The players and the units on the active enemy list (ai_controller_spline: enemies and the
	/// player's friends), gathered once a frame.
	/// </summary>
	private List<ActiveEnemyInfo> GetActiveEnemies()
	{
		if (m_enemies_frame == Time.frameCount)
			return m_enemies;
		m_enemies_frame = Time.frameCount;
		m_enemies.Clear();
		AddActiveEnemy(player_controller.s_instance ? player_controller.s_instance.gameObject : null, eActiveEnemyType.AET_PLAYER_AIR);
		AddActiveEnemy(player_controller.s_instance_player_2 ? player_controller.s_instance_player_2.gameObject : null, eActiveEnemyType.AET_PLAYER_AIR);
		List<ActiveEnemyInfo> list = ai_controller_spline.s_active_enemy_list;
		for (int i = 0; i < list.Count; i++)
			if (list[i] != null && list[i].m_enemy_go != null && list[i].m_enemy_go.activeInHierarchy)
				m_enemies.Add(list[i]);
		return m_enemies;
	}

	private void AddActiveEnemy(GameObject _enemy_go, eActiveEnemyType _enemy_type)
	{
		if (_enemy_go == null || !_enemy_go.activeInHierarchy)
			return;
		ActiveEnemyInfo info = new ActiveEnemyInfo();
		info.m_enemy_go = _enemy_go;
		info.m_enemy_type = _enemy_type;
		m_enemies.Add(info);
	}

	#endregion

	#region text drawing (OnGUI screens)

	/// <summary>
	/// Large text with a dark shadow below right.
	/// </summary>
	public static void ShadowText(Rect _rect, string _text, Color _color)
	{
		DrawText(_rect, _text, _color, new Color(0, 0, 0, _color.a), 2, "label", TextAnchor.UpperCenter, true, 1.0f);
	}

	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align)
	{
		ShadowTextSmall(_rect, _text, _color, _align, true, 1.0f);
	}

	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localize)
	{
		ShadowTextSmall(_rect, _text, _color, _align, _localize, 1.0f);
	}

	/// <summary>
	/// Small text aligned in its rect; _localize false for numbers and composed text, _scale
	/// scales the font.
	/// </summary>
	public static void ShadowTextSmall(Rect _rect, string _text, Color _color, eTextAlign _align, bool _localize, float _scale)
	{
		DrawText(_rect, _text, _color, new Color(0, 0, 0, Mathf.Clamp01(_color.a)), 2, "label_small", GetAnchor(_align), _localize, _scale);
	}

	/// <summary>
	/// Small left-aligned list text with a one-pixel shadow.
	/// </summary>
	public static void ShadowTextSmall2(Rect _rect, string _text, Color _color)
	{
		DrawText(_rect, _text, _color, new Color(0, 0, 0, Mathf.Clamp01(_color.a)), 1, "label_small", TextAnchor.UpperLeft, true, 1.0f);
	}

	/// <summary>
	/// Large centred text pressed into the background: a light edge below right.
	/// </summary>
	public static void EmbosedText(Rect _rect, string _text, Color _color, bool _localize)
	{
		DrawText(_rect, _text, _color, new Color(1, 1, 1, 0.5f * Mathf.Clamp01(_color.a)), 1, "label", TextAnchor.UpperCenter, _localize, 1.0f);
	}

	public static void EmbosedTextSmall(Rect _rect, string _text, Color _color, bool _localize)
	{
		DrawText(_rect, _text, _color, new Color(1, 1, 1, 0.5f * Mathf.Clamp01(_color.a)), 1, "label_small", TextAnchor.UpperCenter, _localize, 1.0f);
	}

	private static TextAnchor GetAnchor(eTextAlign _align)
	{
		return _align == eTextAlign.TA_RIGHT ? TextAnchor.UpperRight : TextAnchor.UpperCenter;
	}

	/// <summary>
	/// Draws the edge colour offset by _offset pixels, then the text, with GUI.color restored.
	/// </summary>
	private static void DrawText(Rect _rect, string _text, Color _color, Color _edge_color, int _offset, string _style_name, TextAnchor _anchor, bool _localize, float _scale)
	{
		if (_text == null)
			return;
		if (_localize)
			_text = TextsLibrary.LocalizeText(_text);
		GUIStyle style = new GUIStyle(_style_name);
		style.alignment = _anchor;
		if (_scale != 1.0f && style.fontSize > 0)
			style.fontSize = Mathf.RoundToInt(style.fontSize * _scale);
		Color prev_color = GUI.color;
		GUI.color = _edge_color;
		GUI.Label(new Rect(_rect.x + _offset, _rect.y + _offset, _rect.width, _rect.height), _text, style);
		GUI.color = _color;
		GUI.Label(_rect, _text, style);
		GUI.color = prev_color;
	}

	#endregion
}
