using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The scenes as the start registers them (Start.Scenes.RegisterAll) and the level-loading path
	/// through them: the start stops at the package check; behind it, the boot loader brings up the
	/// main menu and the player data, a story mission goes through the loading screen and the level
	/// back to the menu (victory, game over). FlightTests plays the levels.
	/// </summary>
	public class LevelLoadingTests : GameTest
	{
		private static string MissionScene()
		{
			return Missions.GetMissionInfo(MissionId.BERLIN_2).scene_filename;
		}

		/// <summary>
		/// From the main page to the map, the first story mission, the plane selection, and on to
		/// the loading screen.
		/// </summary>
		private static void StartStoryMission()
		{
			OpenPlaneSelection();
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);
			Click("GuiMainMenu/next_button", 0);
		}

		/// <summary>
		/// In the level, the HUD's plane selection is up; its play button starts the flight.
		/// </summary>
		private static void StartFlight()
		{
			Engine.Run(8);
			Assert.Equal(MissionScene(), Application.loadedLevelName);
			Assert.True(player_controller.s_paused);
			Click("gui_plane_selection/play_button");
			Assert.False(player_controller.s_paused);
		}

		[Fact]
		public void TheStartStopsAtThePackageCheck()
		{
			Assert.Equal(0, Start.Program.Main(new[] { "20" }));

			Assert.True(Engine.IsQuitRequested);
			Assert.Contains("Error #159", Engine.Log);
			Assert.Equal(Start.Scenes.BootSceneName, Application.loadedLevelName);
			// The boot scene's objects woke and started; the menu never came.
			Assert.True(BillingSystem.s_instance != null);
			Assert.True(Missions.s_instance != null);
			Assert.True(TextsLibrary.s_instance != null);
			Assert.True(VelvoNia.Helpers.ConnectionChecker.Instance != null);
			Assert.True(gui_loading_main_menu.s_instance != null);
			Assert.True(GuiMainMenu.s_instance == null);
			AssertNoException();
			// The game-data check that the missions started on the first frame is answered on the
			// next one; its static state outlives the engine's reset.
			Frames(2);
		}

		[Fact]
		public void BootLoadsTheMenuThenThePlayerData()
		{
			Boot();

			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.True(GuiMainMenu.s_instance != null);
			Assert.True(GlobalPlayerData.s_instance != null);
			Assert.True(globals.s_instance != null);
			Assert.True(gui_settings.s_instance != null);
			Assert.True(gui_main_menu.s_initialized);
			Assert.True(gui_loading_main_menu.s_instance == null);
			Assert.False(globals.s_inside_loading_level);
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			Assert.Contains(Engine.Log, l => l.Contains(Start.Scenes.PlayerDataSceneName()) && l.Contains("(additive)"));
			// The player and its inventory (the weapons of every plane, the side planes and their
			// two wingmen's cannons) are there, put away while the menu is up.
			Assert.True(player_controller.s_instance != null);
			Assert.False(player_controller.s_instance.gameObject.activeSelf);
			Assert.Equal(23, PlayerInventory.s_instance.m_weapons_all.Length);
			AssertNoException();
		}

		[Fact]
		public void StoryMissionGoesThroughTheLoadingScreenAndVictoryBackToTheMenu()
		{
			Boot();
			StartStoryMission();
			Engine.Step();
			Assert.EndsWith("Loading_Screen", Application.loadedLevelName);
			Assert.False(Missions.IsMainMenuLoaded());
			StartFlight();
			Assert.False(globals.s_inside_loading_level);
			Assert.True(gui_loading_screen.s_music_go != null);
			Assert.True(GuiHud.s_instance.gameObject.activeInHierarchy);
			// The level's quality preset reached its render settings.
			Assert.True(RenderSettingsMy.s_instance.GetQualityInfo() != null);
			float camera_z = camera_movement.s_camera_pos.z;
			Engine.Run(30);
			Assert.True(camera_movement.s_camera_pos.z > camera_z);

			globals.s_player_score = 1234;
			GameObject.Find("mission_victory").SendMessage("OnRunEvent");
			Assert.True(globals.IsInsideMissionVictory());
			Engine.Run(400);

			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.Contains(Engine.Log, l => l.Contains("'" + GuiEmptyScene.s_empty_scene_name + "'"));
			Assert.True(GuiMainMenu.s_instance != null);
			Assert.Equal(eGuiMenuPageType.GMP_ARCADE_VICTORY, GuiMenuPage.s_active_page_type);
			Assert.Equal(GameFinishedReason.GFR_NONE, globals.s_game_finished_reason);
			Assert.False(globals.IsInsideMissionVictory());
			Assert.Equal(1f, Time.timeScale);
			Assert.True(EnemyManager.s_instance == null);
			Assert.True(gui_loading_screen.s_music_go == null);
			Assert.False(GuiHud.s_instance.gameObject.activeInHierarchy);

			// The score of the run, with the points of the victory's bonuses that the player picked up.
			int best = Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).GetScore();
			Assert.True(best >= 1234);
			Assert.Equal(1, Missions.GetUnlockedMissionPartIx());
			Assert.Equal(MissionId.BERLIN_2, Missions.s_mission_id);
			Assert.Equal(2, Missions.s_mission_part);

			// The part won again with a lower score keeps its best.
			Click("GuiMainMenu/back_button");
			Click("GMP_MAIN_MENU/play_button", 8);
			Click("GMP_ARCADE_MAP/BERLIN_2_1");
			Click("map_panel/play_button");
			Click("GuiMainMenu/next_button", 0);
			StartFlight();
			Assert.Equal(best, GuiVictory.last_high_score);
			globals.s_player_score = 1;
			GameObject.Find("mission_victory").SendMessage("OnRunEvent");
			Engine.Run(400);
			Assert.Equal(eGuiMenuPageType.GMP_ARCADE_VICTORY, GuiMenuPage.s_active_page_type);
			Assert.True(globals.GetPlayerScore() < best);
			Assert.Equal(best, Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).GetScore());
			AssertNoException();
		}

		[Fact]
		public void GameOverReturnsToTheGameOverPageOnce()
		{
			Boot();
			StartStoryMission();
			StartFlight();

			Time.timeScale = 0;
			globals.GameFinished(GameFinishedReason.GFR_GAME_OVER);
			Assert.True(globals.s_inside_loading_level);
			// The revive page calls again while its timer is out; that is ignored.
			globals.GameFinished(GameFinishedReason.GFR_EXIT);
			Assert.Equal(GameFinishedReason.GFR_GAME_OVER, globals.s_game_finished_reason);
			Engine.Run(10);

			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.Equal(eGuiMenuPageType.GMP_GAME_OVER, GuiMenuPage.s_active_page_type);
			Assert.Equal(1f, Time.timeScale);
			Assert.Equal(0, Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).GetScore());
			AssertNoException();
		}

		[Fact]
		public void ThePauseMenuStopsTheWorldAndExitsToTheMainMenu()
		{
			Boot();
			StartStoryMission();
			StartFlight();

			Click("HUD/Camera/pause_button", 3);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(player_controller.s_paused);
			Assert.True(GuiHud.s_instance.gui_pause_menu.gameObject.activeInHierarchy);
			Click("gui_pause_menu/resume_button");
			Assert.Equal(1f, Time.timeScale);
			Assert.False(player_controller.s_paused);
			Assert.False(GuiHud.s_instance.gui_pause_menu.gameObject.activeInHierarchy);

			// The pause key, once the plane selection has faded out (half a second).
			Engine.Run(15);
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
			Engine.Run(3);
			Assert.Equal(0f, Time.timeScale);
			Assert.True(GuiHud.s_instance.gui_pause_menu.gameObject.activeInHierarchy);
			float camera_z = camera_movement.s_camera_pos.z;
			Engine.Run(10);
			Assert.Equal(camera_z, camera_movement.s_camera_pos.z);
			Click("gui_pause_menu/exit_button", 10);
			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			Assert.Equal(1f, Time.timeScale);
			// The first mission asked for the menu's tutorial: its first hint is up until the main
			// page is left.
			Assert.True(GameObject.Find("GuiMainMenu/tutorial/hint_0") != null);
			Assert.True(GuiMainMenu.IsMenuTutorialActive());
			Click("GMP_MAIN_MENU/shop_button");
			Assert.False(GuiMainMenu.IsMenuTutorialActive());
			AssertNoException();
		}
	}
}
