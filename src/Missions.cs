/*
 * Keeps the mission catalogue and per-part progress in one persistent MonoBehaviour, with most
 * state held in static fields. Awake makes the first instance a singleton that survives scene
 * loads. It also gathers the active MissionPartData children into s_mission_part_list, sorted by
 * object name, and unlock checks compare positions in that sorted list. Start and the game-data,
 * reconnect and cloud-reload events refresh those parts. Static helpers map mission ids to scenes,
 * load levels, record the last played mission and keep scores and the arcade score sum. Until the
 * part list is loaded, index lookups return -1 and data lookups return null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using UnityEngine;
using CodeStage.AntiCheat.Detectors;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using VelvoNia.Helpers;
using Boo.Lang.Runtime;

[System.Serializable]
public class Missions : MonoBehaviour
{
	/// <summary>
	/// Inspector switch for UpdateFromGameData: when true, the local part data is uploaded as game
	/// data instead of being overwritten by it.
	/// </summary>
	public bool UploadData;
	/// <summary>
	/// Parts sorted by MissionsOrderComparer; an index into this array is the progression order
	/// used by the unlock checks.
	/// </summary>
	static public MissionPartData[] s_mission_part_list;
	static public Missions s_instance;

	/// <summary>
	/// Mission and part number that LoadPreparedMission and LoadMissionByID use to pick the scene;
	/// part numbers start at 1.
	/// </summary>
	static public MissionId s_mission_id = MissionId.BERLIN_2;
	static public int s_mission_part = 1;

	// arcade campaign
	static public LastPlayedMissionPart s_unlocked_arcade = new LastPlayedMissionPart("unlocked");
	static public LastPlayedMissionPart s_last_played_arcade   = new LastPlayedMissionPart("arcade");

	// survival endless
	static public LastPlayedMissionPart s_last_played_survival = new LastPlayedMissionPart("survival");

	/// <summary>
	/// "none" is the default when no event was stored; it is also what LoadLastPlayedMissionPart
	/// falls back to.
	/// </summary>
	static public string s_last_played_event_id = "none";
	static public string s_last_played_event_name = string.Empty;

	/// <summary>
	/// Target of UnlockAllMissionsDebug: the part, with difficulty 0, that the unlocked marker is
	/// moved to.
	/// </summary>
	static public MissionPart s_last_campaign_mission = new MissionPart(MissionId.JAPAN_1, 2, 0);
	static public LastPlayedType s_last_played_type = LastPlayedType.LPT_ARCADE;
	static public bool s_played_tutorial = true;
	static public bool s_played_first_mission = false;
	static public int s_survival_mission_energy_cost = 2;
	static public bool s_main_menu_loaded = false;
	static public string s_main_menu_scene_name = "AA2_Menu_China";
	static public bool s_mission_score_fixed = false;

	/// <summary>
	/// Array position matters: GetMissionName and GetMissionID index into it directly, and
	/// GetMissionOrder derives an order from the position.
	/// </summary>
	static public MissionInfo[] s_mission_info_list =
	{
		new MissionInfo("Berlin 2",   "Rain",           "berlin_2",   "berlin_2",  MissionId.BERLIN_2,                     "AirAttack_2_Berlin_2-3",                "AirAttack_2_Berlin_2"),
		new MissionInfo("Berlin 4",   "City",           "berlin_4",   "berlin_4",  MissionId.BERLIN_4,                     "AirAttack_2_Berlin_4-4_b17_mission",    "AirAttack_2_Berlin_4"),
		new MissionInfo("Berlin 3",   "Night",          "berlin_3",   "berlin_3",  MissionId.BERLIN_3,                     "AirAttack_2_Berlin_3-3",                "AirAttack_2_Berlin_3"),
		new MissionInfo("Berlin 3",   "Under Sea",	    "berlin_3",   "none",      MissionId.BERLIN_3_UNDERGROUND,         "AirAttack_2_Berlin_3_Underground",      "AirAttack_2_Berlin_3_Underground"),
		new MissionInfo("Berlin 1",   "Ufo",            "berlin_1",   "berlin_1",  MissionId.BERLIN_1,                     "AirAttack_2_Berlin_1-3",                "AirAttack_2_Berlin_1"),
		new MissionInfo("Berlin 4",   "Underground",    "berlin_4",   "none",      MissionId.BERLIN_4_UNDERGROUND,         "AirAttack_2_Berlin_4_Underground",      "AirAttack_2_Berlin_4_Underground"),
		new MissionInfo("Alps 1",     "Tower",          "alps_1",     "alps_1",    MissionId.ALPS_1,                       "AirAttack_2_Alps_1-2",                  "AirAttack_2_Alps_1"),
		new MissionInfo("Alps 2",     "Crater",         "alps_2",     "alps_2",    MissionId.ALPS_2,                       "AirAttack_2_Alps_2-2",                  "AirAttack_2_Alps_2"),
		new MissionInfo("Normandy 1", "D-Day",          "normandy_1", "normandy_1",MissionId.NORMANDY_1,                   "AirAttack_2_Normandy_1_3",              "AirAttack_2_Normandy_1"),
		new MissionInfo("Normandy 2", "Lighthouse",     "normandy_2", "normandy_2",MissionId.NORMANDY_2,                   "AirAttack_2_Normandy_2_3",              "AirAttack_2_Normandy_2"),
		new MissionInfo("Japan 1",    "Robots",         "japan_1",    "japan_1",   MissionId.JAPAN_1,                      "AirAttack_2_Japan_1_3"   ,              "AirAttack_2_Japan_1"),
		new MissionInfo("Japan 2",    "Tokyo",          "japan_2",    "japan_2",   MissionId.JAPAN_2,                      "AirAttack_2_Japan_2_1"   ,              "AirAttack_2_Japan_2"),
		new MissionInfo("Japan 2 S",  "Survival Test",  "japan_s1",   "japan_2",   MissionId.SURVIVAL_JAPAN_1,             "AirAttack_2_Japan_2_1"   ,              "AirAttack_2_Japan_2"),
		new MissionInfo("Berlin 4 S", "Survival Test",  "berlin_4",   "berlin_4",  MissionId.SURVIVAL_BERLIN_4,            "AirAttack_2_Berlin_4-4_b17_mission",    "AirAttack_2_Berlin_4"),

		new MissionInfo("AA1 Green 1",  "AA1 Green 1",    "green_1",     "green fox load",  MissionId.AA1_GREEN_1,      "AirStrike_green_1",      "AirStrike_green_1"),
		new MissionInfo("AA1 Green 2",  "AA1 Green 2",    "green_2",     "green fox load",  MissionId.AA1_GREEN_2,      "AirStrike_green_2",      "AirStrike_green_2"),
		new MissionInfo("AA1 Siberia 1","AA1 Siberia 1",  "siberia_1",   "white storm load",MissionId.AA1_SIBERIA_1,    "AirStrike_siberia_1",    "AirStrike_siberia_1"),
		new MissionInfo("AA1 Siberia 2","AA1 Siberia 2",  "siberia_2",   "white storm load",MissionId.AA1_SIBERIA_2,    "AirStrike_siberia_2",    "AirStrike_siberia_2"),
		new MissionInfo("AA1 Egypt 1",  "AA1 Egypt 1",    "egypt_1",     "dark sand load",  MissionId.AA1_EGYPT_1,      "AirStrike_egypt_1",      "AirStrike_egypt_1"),
		new MissionInfo("AA1 Egypt 2",  "AA1 Egypt 2",    "egypt_2",     "dark sand load",  MissionId.AA1_EGYPT_2,      "AirStrike_egypt_2",      "AirStrike_egypt_2"),
		new MissionInfo("AA1 Sea 1",    "AA1 Sea 1",      "sea_1",       "red sea load",    MissionId.AA1_SEA_1,        "AirStrike_sea_1",        "AirStrike_sea_1"),
		new MissionInfo("AA1 Sea 2",    "AA1 Sea 2",      "sea_2",       "red sea load",    MissionId.AA1_SEA_2,        "AirStrike_sea_2",        "AirStrike_sea_2"),
		new MissionInfo("AA1 Normandy 1","AA1 Normandy 1","normandy_1",  "normandy load",   MissionId.AA1_NORMANDY_1,   "AirStrike_normandia",   "AirStrike_normandia"),
		new MissionInfo("AA1 Normandy 2","AA1 Normandy 2","normandy_2",  "normandy load",   MissionId.AA1_NORMANDY_2,   "AirStrike_normandia_3", "AirStrike_normandia_3"),
        
        new MissionInfo("Berlin 3",   "Submarine",	    "berlin_3",   "berlin_3",  MissionId.LOADING_TEST_1,               "AirAttack_2_Berlin_3_Submarine",        "AirAttack_2_Berlin_3_Submarine"),
        new MissionInfo("Japan 2",    "Bonus Mission",	"japan_2",    "japan_2",   MissionId.LOADING_TEST_2,               "AirAttack_2_Japan_2_Bonus_Mission",     "AirAttack_2_Japan_2_Bonus_Mission"),

		new MissionInfo("Credits"	,		 "Credits",   " ",   " ",     MissionId.CREDITS,        "AirAttack_2_x_Credits"  ,  "AirAttack_2_x_Credits"  )
	};

	/// <summary>
	/// Upper score limits per mission and part that FixMissionsScore applies once to stored scores
	/// at difficulty 0.
	/// </summary>
	static public FixScoreInfo[] s_fix_score_info_list =
	{
		new FixScoreInfo(MissionId.BERLIN_2,   1, 22830),
		new FixScoreInfo(MissionId.BERLIN_2,   2, 27420),
		new FixScoreInfo(MissionId.BERLIN_2,   3, 22560),

		new FixScoreInfo(MissionId.BERLIN_4,   1, 20150),
		new FixScoreInfo(MissionId.BERLIN_4,   2, 20340),
		new FixScoreInfo(MissionId.BERLIN_4,   3,  5310),

		new FixScoreInfo(MissionId.BERLIN_3,   1, 17000),
		new FixScoreInfo(MissionId.BERLIN_3,   2, 12370),
		new FixScoreInfo(MissionId.BERLIN_3,   3,  4980),

		new FixScoreInfo(MissionId.BERLIN_1,   1, 11250),
		new FixScoreInfo(MissionId.BERLIN_1,   2, 14570),
		new FixScoreInfo(MissionId.BERLIN_1,   3, 17230),

		new FixScoreInfo(MissionId.ALPS_1,     1,  8130),
		new FixScoreInfo(MissionId.ALPS_1,     2,  5480),

		new FixScoreInfo(MissionId.ALPS_2,     1,  7330),
		new FixScoreInfo(MissionId.ALPS_2,     2,  5780),

		new FixScoreInfo(MissionId.NORMANDY_1, 1,  5660),
		new FixScoreInfo(MissionId.NORMANDY_1, 2, 11020),

		new FixScoreInfo(MissionId.NORMANDY_2, 1,  6300),
		new FixScoreInfo(MissionId.NORMANDY_2, 2, 17210),

		new FixScoreInfo(MissionId.JAPAN_1,    1,  5000),
		new FixScoreInfo(MissionId.JAPAN_1,    2,  9210)
	};

	public void Awake()
	{
		// A second copy, such as one from a reloaded scene, destroys itself so the static state
		// keeps one owner.
		if (s_instance)
		{
			Destroy(gameObject);
		}
		else
		{
			s_instance = this;
			DontDestroyOnLoad(gameObject);
			ReloadMissionsPartData();
		}
	}

	public void ReloadMissionsPartData()
	{
		// Passing false leaves inactive children out, so disabling a child removes that part from
		// progression.
		s_mission_part_list = gameObject.GetComponentsInChildren<MissionPartData>(false);
		if (s_mission_part_list != null)
		{
			List<MissionPartData> temp_list = new List<MissionPartData>(s_mission_part_list);
			// Sorting by object name, case-insensitively, fixes each part's index, so renaming a
			// child object can change which parts count as unlocked.
			temp_list.Sort(MissionsOrderComparer);
			s_mission_part_list = temp_list.ToArray();
			temp_list = null;

			for (int i = 0; i < s_mission_part_list.Length; i++)
			{
				s_mission_part_list[i].LoadState();
			}
			// The sum and the one-time score cap both need every part's loaded state, so they run
			// after the loop.
			CalcArcadeScoreSum();
			FixMissionsScore();
		}
	}

	public void FixMissionsScore()
	{
		// The flag is read from cloud prefs, so the capping pass runs at most until it succeeds
		// once per account.
		s_mission_score_fixed = VelvoNia.Wrappers.CloudPrefsWrapper.GetBool("s_mission_score_fixed", false);
		if (!s_mission_score_fixed)
		{
			bool any_playing_done = false;
			bool any_score_changed = false;
			for (int i = 0; i < s_mission_part_list.Length; i++)
			{
				if (s_mission_part_list[i].GetScore() > 0)
				{
					any_playing_done = true;
					for (var j = 0; j < s_fix_score_info_list.Length; j++)
					{
						// Only entries stored at difficulty 0 are matched; the first matching cap
						// entry ends the inner search. For example, a BERLIN_4 part 3 score of
						// 6000 becomes 5310 and is saved.
						if (s_mission_part_list[i].mission_part.IsEqualTo(s_fix_score_info_list[j].mission_id, s_fix_score_info_list[j].mission_part, 0))
						{
							if (s_mission_part_list[i].GetScore() > s_fix_score_info_list[j].max_score)
							{
								s_mission_part_list[i].SetScore(s_fix_score_info_list[j].max_score);
								s_mission_part_list[i].SaveState();
								any_score_changed = true;
							}
							break;
						}
					}
				}
			}
			// The arcade sum is recalculated before it is written, so the stored TOTAL_SCORE
			// matches the capped part scores.
			if(any_score_changed)
			{
				CalcArcadeScoreSum();
				ScorePrefs.SetInt(VelvoNia.Helpers.ScoreTypes.TOTAL_SCORE.ToString(), globals.GetScoreArcadeSum(), true);
				ScorePrefs.SaveItemsOnDevice();
			}
			// The done flag is only set once some part has a score, so a profile with no play yet
			// is checked again on the next reload.
			if(any_playing_done)
			{
				s_mission_score_fixed = true;
				VelvoNia.Wrappers.CloudPrefsWrapper.SetBool("s_mission_score_fixed", s_mission_score_fixed);
			}
		}
	}
	
	public void Start()
	{
		// Local game data is applied immediately. A version check is only started if no download
		// is already running, and any later update arrives through GameDataUpdated.
		GameDataWrapper.LoadItemsFromDevice();
		if (!GameDataWrapper.DataLoading)
			StartCoroutine(GameDataWrapper.CheckVersionAndUpdateCR(false));
		UpdateFromGameData();

		GameDataWrapper.GameDataUpdated 			+= UpdateFromGameData;
		VelvoNia.Helpers.ConnectionChecker.InternetReconnected     += OnInternetReconnect;
		CloudPrefsWrapper.CloudDataReloaded			+= CloudPrefsReloaded;
	}

	/// <summary>
	/// These handlers are static events, so they are removed here to stop them calling into a
	/// destroyed object.
	/// </summary>
	public void OnDestroy()
	{
		GameDataWrapper.GameDataUpdated 			-= UpdateFromGameData;
		VelvoNia.Helpers.ConnectionChecker.InternetReconnected		-= OnInternetReconnect;
		CloudPrefsWrapper.CloudDataReloaded			-= CloudPrefsReloaded;
	}

	public void OnInternetReconnect()
	{
		GameDataWrapper.LoadItemsFromDevice();
		// On reconnect, a download is retried only if none is running and none has finished yet.
		if (!GameDataWrapper.DataLoading && !GameDataWrapper.DataDownloaded)
			StartCoroutine(GameDataWrapper.CheckVersionAndUpdateCR(false));
		UpdateFromGameData();
	}

	public void CloudPrefsReloaded()
	{
        // Last-played records load before the part list reloads; the validation inside
        // LoadLastPlayedMissionPart therefore checks against the list as it was before this
        // reload.
        LoadLastPlayedMissionPart();
        ReloadMissionsPartData();
        VelvoNia.Helpers.Logger.LogInfo("CloudPrefsReloaded ....................... CloudPrefsReloaded ............... CloudPrefsReloaded");
        // Reselects in the menu whatever kind of play was last saved; for events, it only
        // reselects when the current selection is not already that event.
        if (s_last_played_type == LastPlayedType.LPT_ARCADE)
        {
            GuiMainMenu.s_instance.SelectLastPlayedCampaign();
        }
        else if (s_last_played_type == LastPlayedType.LPT_SURVIVAL)
        {
            GuiEvents.s_instance.SelectEvent(string.Empty);//used for survival too
        }
        else if (!GuiMissionItem.GetSelected() || !GuiMissionItem.GetSelected().GetEvent() || ((Achievement)GuiMissionItem.GetSelected().GetEvent()).GetIdentifier() != s_last_played_event_id)
        {
            GuiEvents.s_instance.SelectEvent(s_last_played_event_id);
        }
	}

	public void UpdateFromGameData()
	{
		if (UploadData)
		{
			int i = 0; 
			
			for(; i < s_mission_part_list.Length; i++)
			{
				GameDataItem item = new GameDataItem();
				// Order is 1-based, following the sorted part list. Every part is saved under the
				// same fixed key.
				item.Order = (i+1);
				s_mission_part_list[i].Serialize(item);
				GameDataWrapper.SaveItem("Missions_Android_19_10",item);
			}
			
			//PlayerInventory upload
			if(PlayerInventory.s_instance != null)
				PlayerInventory.s_instance.UploadGameData();

			if (player_controller.s_instance != null)
				player_controller.s_instance.UploadGameData();
		}
		else
		{
			for (var i = 0; i < s_mission_part_list.Length; i++)
			{
				// Each part looks up its game-data item by its own identifier. A missing item is
				// only logged and leaves that part's values as they were.
				GameDataItem item = GameDataWrapper.GetItem(s_mission_part_list[i].mission_part.GetIdentifier());
				
				if (item == null)
					VelvoNia.Helpers.Logger.LogInfo(s_mission_part_list[i].mission_part.GetIdentifier() + " ... item is null");
				else
					s_mission_part_list[i].Deserialize(item);
			}
			if (PlayerInventory.s_instance != null)
				PlayerInventory.s_instance.UpdateFromGameData();

			if (player_controller.s_instance != null)
				player_controller.s_instance.UpdateFromGameData();

			if (BillingSystem.s_instance != null)
				BillingSystem.s_instance.UpdateFromGameData();

			// The current energy cost is passed as the default, so it stays unchanged when the key
			// is absent.
			s_survival_mission_energy_cost = GameDataWrapper.DeserializeKey("s_survival_mission_energy_cost", s_survival_mission_energy_cost);

			AdsUtils.UpdateFromGameData();
		}
	}

	/// <summary>
	/// Case-insensitive ordinal comparison of object names; this sets the progression order of
	/// s_mission_part_list.
	/// </summary>
	static public int MissionsOrderComparer(MissionPartData trA, MissionPartData trB)
	{
		return string.Compare(trA.gameObject.name, trB.gameObject.name, StringComparison.OrdinalIgnoreCase);
	}

	/// <summary>
	/// Linear search by id; returns null for an id not in s_mission_info_list.
	/// </summary>
	static public MissionInfo GetMissionInfo(MissionId _mission_id)
	{
		for (var i = 0; i < s_mission_info_list.Length; i++)
			if (s_mission_info_list[i].mission_id == _mission_id)
				return s_mission_info_list[i];

		return null;
	}

	/// <summary>
	/// Indexes s_mission_info_list directly, so _mission_ix must lie inside the array or an
	/// IndexOutOfRangeException is thrown.
	/// </summary>
	static public string GetMissionName(int _mission_ix)
	{
		return s_mission_info_list[_mission_ix].mission_name + " - " + s_mission_info_list[_mission_ix].mission_name_2;
	}

	static public MissionId GetMissionID(int _mission_ix)
	{
		return s_mission_info_list[_mission_ix].mission_id;
	}

	static public void LoadPreparedMission()
	{
		LoadMissionByID(s_mission_id);
	}

	static public void LoadPreparedMission(bool _has_loading_screen)
	{
		LoadMissionByID(s_mission_id, _has_loading_screen);
	}

	static public void LoadMissionByID(MissionId _mission_id)
	{
		LoadMissionByID(_mission_id, true);
	}

	/// <summary>
	/// Does nothing while another level load is in progress, or when the id is unknown.
	/// </summary>
	static public void LoadMissionByID(MissionId _mission_id, bool _has_loading_screen)
	{
		if (globals.s_inside_loading_level)
			return;

		MissionInfo mission_info = GetMissionInfo(_mission_id);
		if (mission_info == null)
			return;
		ObscuredPrefs.SetInt("last_league", VelvoNia.SocialEx.GetPlayerLeague());
		// Tries a scene named after the part first, then the mission's whole scene. If neither can
		// be loaded, it returns without loading anything.
		string scene_name = mission_info.scene_filename_part + "_Part_" + s_mission_part;
		if (!Application.CanStreamedLevelBeLoaded(scene_name))
			scene_name = mission_info.scene_filename;
		if (!Application.CanStreamedLevelBeLoaded(scene_name))
			return;
		if (_has_loading_screen)
		{
			// Loads the shared loading-screen scene instead of the mission scene, and leaves
			// s_inside_loading_level unset.
			Application.LoadLevel("AirAttack_2_x_Loading_Screen");
		}
		else
		{
			// Direct loads set the busy flag first, so repeated calls during the load are ignored.
			globals.s_inside_loading_level = true;
			Application.LoadLevel(scene_name);
		}
	}

	/// <summary>
	/// Combines the catalogue position and the part number. For example, BERLIN_4 at position 1,
	/// part 3, gives 13, and JAPAN_1 at position 10, part 2, gives 102. An unknown id gives 0.
	/// </summary>
	static public int GetMissionOrder(MissionId _mission_id, int _mission_part)
	{
		for (int i = 0; i < s_mission_info_list.Length; i++)
			if (s_mission_info_list[i].mission_id == _mission_id)
				return i * 10 + _mission_part;
		return 0;
	}

	/// <summary>
	/// Game mode, part and difficulty are stored before loading, because LoadMissionByID reads
	/// s_mission_part. This path always uses the loading screen.
	/// </summary>
	static public void LoadMission(MissionId _mission_id, int _mission_part, eDifficulty _difficulty, eGameMode _game_mode)
	{
		gui_airplane.Deactivate();
		globals.s_game_mode   = (int)_game_mode;
		s_mission_part        = _mission_part;
		globals.s_difficulty  = (int)_difficulty;
		s_mission_id          = _mission_id;
		LoadMissionByID(_mission_id);
	}

	static public void LoadMainMenu()
	{
		LoadMainMenu(true);
	}

	/// <summary>
	/// The flag is set before the load starts. By default the menu is reached through an empty
	/// scene first.
	/// </summary>
	static public void LoadMainMenu(bool _with_empty_scene)
	{
		s_main_menu_loaded = true;
		if (_with_empty_scene)
		{
			GuiEmptyScene.LoadEmptySceneThenLevel(s_main_menu_scene_name);
		}
		else
		{
			Application.LoadLevel(s_main_menu_scene_name);
		}
	}

	static public bool IsMainMenuLoaded()
	{
		return s_main_menu_loaded;
	}

	/// <summary>
	/// Priority is a running event first, then arcade, then survival. Only the record for that kind
	/// of play is updated, but both the arcade and survival records are saved each time.
	/// </summary>
	static public void SaveLastPlayedMissionPart()
	{
		if (Achievements.s_event_playing != null)
		{
			s_last_played_event_id   = Achievements.s_event_playing.GetIdentifier();
			CloudPrefsWrapper.SetString("last_played_event_id", s_last_played_event_id);
			s_last_played_event_name = Achievements.s_event_playing.GetLocalizedName();
			s_last_played_type = LastPlayedType.LPT_EVENT;
		}
		else if (globals.IsArcade())
		{
			s_last_played_arcade.SetMissionPart(s_mission_id, s_mission_part, globals.GetDifficultyModulo());
			s_last_played_type = LastPlayedType.LPT_ARCADE;
		}
		else
		{
			s_last_played_survival.SetMissionPart(s_mission_id, s_mission_part, globals.GetDifficultyModulo());
			s_last_played_type = LastPlayedType.LPT_SURVIVAL;
		}
		CloudPrefsWrapper.SetInt("last_played_type", (int)s_last_played_type);

		s_last_played_arcade.SaveState();
		s_last_played_survival.SaveState();
	}

	static public void LoadLastPlayedMissionPart()
	{
		// With nothing stored, the type defaults to arcade and the event id to "none".
		s_last_played_type = (LastPlayedType)CloudPrefsWrapper.GetInt("last_played_type", (int)LastPlayedType.LPT_ARCADE);
		s_last_played_event_id = CloudPrefsWrapper.GetString("last_played_event_id", "none");

		s_last_played_arcade.LoadState();
		// A stored arcade part that is no longer in the loaded part list is reset to BERLIN_2 part
		// 1 on EASY. This check is skipped while the list is not loaded yet.
		if (s_mission_part_list != null && GetMissionPartIx(s_last_played_arcade.mission_id, s_last_played_arcade.mission_part, (int)s_last_played_arcade.difficulty) == -1)
		{
			s_last_played_arcade.mission_id = MissionId.BERLIN_2;
			s_last_played_arcade.mission_part = 1;
			s_last_played_arcade.difficulty = eDifficulty.EASY;
		}

		// The survival and unlocked records are given these values before LoadState runs.
		s_last_played_survival.mission_id = MissionId.SURVIVAL_JAPAN_1;
		s_last_played_survival.mission_part = 1;
		s_last_played_survival.difficulty = eDifficulty.EASY;
		s_last_played_survival.LoadState();

		s_unlocked_arcade.mission_id = MissionId.BERLIN_2;
		s_unlocked_arcade.mission_part = 1;
		s_unlocked_arcade.difficulty = eDifficulty.EASY;
		s_unlocked_arcade.LoadState();
		if (s_mission_part_list != null && GetMissionPartIx(s_unlocked_arcade.mission_id, s_unlocked_arcade.mission_part, (int)s_unlocked_arcade.difficulty) == -1)
		{
			s_unlocked_arcade.mission_id = MissionId.BERLIN_2;
			s_unlocked_arcade.mission_part = 1;
			s_unlocked_arcade.difficulty = eDifficulty.EASY;
		}
	}

	/// <summary>
	/// Position of the furthest unlocked part in the sorted list, or -1 if it is not found.
	/// </summary>
	static public int GetUnlockedMissionPartIx()
	{
		return GetMissionPartIx(s_unlocked_arcade.mission_id, s_unlocked_arcade.mission_part, (int)s_unlocked_arcade.difficulty);
	}

	static public bool IsSurvivalUnlocked()
	{
		// True only once progress has passed the first part in the sorted list: index 0 gives
		// false, index 1 gives true. Events and in-app purchases use the same test below.
		return (GetUnlockedMissionPartIx() > 0);
	}

	static public bool IsEventsPlayingUnlocked()
	{
		return (GetUnlockedMissionPartIx() > 0);
	}

	static public bool IsIAPUnlocked()
	{
		return (GetUnlockedMissionPartIx() > 0);
	}

	static public bool IsMissionPartUnlocked(MissionId _mission_id, int _mission_part, int _difficulty)
	{
		if (_mission_id == MissionId.SURVIVAL_JAPAN_1)
		{
			if (IsSurvivalUnlocked())
				return true;
		}
		else
		{
			// Compares sorted positions, so every part at or before the unlocked one counts as
			// unlocked. A part that is not in the list gives -1 and so also passes this test.
			if (GetUnlockedMissionPartIx() >= GetMissionPartIx(_mission_id, _mission_part, _difficulty))
				return true;
		}
		return false;
	}

	/// <summary>
	/// Linear search that returns the first match; -1 when not found or when the list is not
	/// loaded.
	/// </summary>
	static public int GetMissionPartIx(MissionId _mission_id, int _mission_part, int _difficulty)
	{
		if (s_mission_part_list != null)
		{
			for (int i = 0; i < s_mission_part_list.Length; i++)
			{
				if (s_mission_part_list[i].mission_part.IsEqualTo(_mission_id, _mission_part, _difficulty))
					return i;
			}
		}
		return -1;
	}

	static public int GetMissionPartIx(MissionPart _mission_part)
	{
		return GetMissionPartIx(_mission_part.mission_id, _mission_part.mission_part, (int)_mission_part.difficulty);
	}

	static public MissionPartData GetMissionPartData(MissionId _mission_id, int _mission_part, int _difficulty)
	{
		if (s_mission_part_list != null)
		{
			for (int i = 0; i < s_mission_part_list.Length; i++)
			{
				if (s_mission_part_list[i].mission_part.IsEqualTo(_mission_id, _mission_part, _difficulty))
					return s_mission_part_list[i];
			}
		}
		return null;
	}

	static public MissionPartData GetLastPlayedMissionPartData()
	{
		return GetMissionPartData(s_last_played_arcade.mission_id, s_last_played_arcade.mission_part, (int)s_last_played_arcade.difficulty);
	}

	/// <summary>
	/// Matches on the part's identifier string, the same key that UpdateFromGameData uses to look
	/// up game data.
	/// </summary>
	static public MissionPartData GetMissionPartData(string _mission_part_id)
	{
		if (s_mission_part_list != null)
		{
			for (int i = 0; i < s_mission_part_list.Length; i++)
			{
				if (s_mission_part_list[i].mission_part.GetIdentifier() == _mission_part_id)
					return s_mission_part_list[i];
			}
		}
		return null;
	}

	static public MissionPartData GetActiveMissionPartData()
	{
		// A part from a running event takes precedence over the current mission, part and
		// difficulty.
		MissionPartData mission_part_data = Achievements.GetPlayingEventMissionPartData();
		if (mission_part_data == null)
			mission_part_data = GetMissionPartData(s_mission_id, s_mission_part, globals.s_difficulty);
		return mission_part_data;
	}

	static public MissionPartData GetNextMissionPart(MissionPart _mission_part)
	{
		if (s_mission_part_list != null)
		{
			// Returns the next entry in sorted order. The loop stops one short, so the last part
			// and unmatched parts give null.
			for (var i = 0; i < s_mission_part_list.Length - 1; i++)
				if (s_mission_part_list[i].mission_part.IsEqualTo(_mission_part))
					return s_mission_part_list[i + 1];
		}
		return null;
	}

	static public void SaveMissionPartScore(int _new_score)
	{
		MissionPartData mission_part_data = GetActiveMissionPartData();
		// Only a higher score replaces the stored one and changes the arcade sum.
		if (mission_part_data && _new_score > mission_part_data.GetScore())
		{
			mission_part_data.SetScore(_new_score);
			mission_part_data.SaveState();
			CalcArcadeScoreSum();
		}
		// Any score save also marks the scores as fixed, so FixMissionsScore will not cap scores
		// after this point.
		if (!s_mission_score_fixed)
		{
			s_mission_score_fixed = true;
			CloudPrefsWrapper.SetBool("s_mission_score_fixed", s_mission_score_fixed);
		}
	}

	static public void CalcArcadeScoreSum()
	{
		if (s_mission_part_list != null)
		{
			int score_sum = 0;
			// Adds up every part at every difficulty; for example, parts holding 5000, 0 and 9210
			// give 14210.
			for (int i = 0; i < s_mission_part_list.Length; i++)
				score_sum += s_mission_part_list[i].GetScore();
			globals.s_score_arcade_sum = score_sum;
		}
	}

	static public void LoadTutorialMission(bool _with_loading_screen)
	{
		globals.s_game_mode = (int)eGameMode.GM_CAMPAIGN;
		globals.s_difficulty = (int)eDifficulty.EASY;
		s_mission_part = 1;
		s_mission_id = MissionId.BERLIN_2;
		globals.s_tutorial = true;
		// The tutorial run is recorded as the last played arcade part before its scene is loaded.
		SaveLastPlayedMissionPart();
		LoadMissionByID(s_mission_id, _with_loading_screen);
	}

	static public void UnlockAllMissionsDebug()
	{
		if (s_mission_part_list != null && s_mission_part_list.Length != 0)
		{
			// Sets the unlocked marker to s_last_campaign_mission, but only if that part exists in
			// the loaded list.
			MissionPartData mission_part_data = GetMissionPartData(s_last_campaign_mission.mission_id, s_last_campaign_mission.mission_part, (int)s_last_campaign_mission.difficulty);
			if (mission_part_data)
			{
				s_unlocked_arcade.SetMissionPart(mission_part_data.mission_part);
				s_unlocked_arcade.SaveState();
			}
		}
	}

	static public int GetSurvivalEnergyCost()
	{
		return s_survival_mission_energy_cost;
	}
}
