using System;
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// What each scene that the game's code loads holds, registered with the engine stand-in's scene
	/// registry under the name the code loads it by. Each scene is made of the game's own classes,
	/// joined the way their code finds each other (public fields, names, children, layers). The
	/// names come from the game's fields (Missions.s_main_menu_scene_name, the mission table,
	/// GuiEmptyScene.s_empty_scene_name); the player data and loading screen scenes, which the code
	/// names only by literals, by the prefix that they share with the credits scene of the table.
	/// </summary>
	public static partial class Scenes
	{
		/// <summary>
		/// The first scene (index 0); no code loads it by name.
		/// </summary>
		public const string BootSceneName = "Boot";

		/// <summary>
		/// The player's layer: the player's planes and weapons are on it (weapons, bullet).
		/// </summary>
		public const int PlayerLayer = 10;

		public static string ScenePrefix()
		{
			string credits = Missions.GetMissionInfo(MissionId.CREDITS).scene_filename;
			return credits.Substring(0, credits.Length - "Credits".Length);
		}

		public static string PlayerDataSceneName()
		{
			return ScenePrefix() + "Global_Player_Data";
		}

		public static string LoadingScreenSceneName()
		{
			return ScenePrefix() + "Loading_Screen";
		}

		/// <summary>
		/// Registers every scene: index 0 the boot scene, 1 the main menu (globals.LoadLevelMy(1)),
		/// then the player data, the loading screen, the empty scene, the mission scenes in the
		/// order of the mission table and last the credits.
		/// </summary>
		public static void RegisterAll()
		{
			SceneRegistry.Register(BootSceneName, BuildBoot);
			SceneRegistry.Register(Missions.s_main_menu_scene_name, BuildMainMenu);
			SceneRegistry.Register(PlayerDataSceneName(), BuildPlayerData);
			SceneRegistry.Register(LoadingScreenSceneName(), BuildLoadingScreen);
			SceneRegistry.Register(GuiEmptyScene.s_empty_scene_name, BuildEmptyScene);
			MissionInfo credits = null;
			HashSet<string> done = new HashSet<string>();
			foreach (MissionInfo info in Missions.s_mission_info_list)
			{
				if (info.mission_id == MissionId.CREDITS)
				{
					credits = info;
					continue;
				}
				if (!done.Add(info.scene_filename))
					continue;
				MissionInfo level = info;
				SceneRegistry.Register(info.scene_filename, () => BuildMissionLevel(level));
			}
			if (credits != null)
				SceneRegistry.Register(credits.scene_filename, BuildCredits);
		}

		/// <summary>
		/// The empty scene holds nothing.
		/// </summary>
		public static void BuildEmptyScene()
		{
		}
	}
}
