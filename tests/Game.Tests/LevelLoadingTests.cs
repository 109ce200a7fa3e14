using System;
using System.IO;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The level-loading path: the boot loader, the main menu, a story mission through the loading
	/// screen, and back through globals.GameFinished and the empty scene. The scenes are built as
	/// the game's scenes hold them; the scene names come from the game's own fields (the mission
	/// table, Missions.s_main_menu_scene_name, GuiEmptyScene.s_empty_scene_name).
	/// </summary>
	[Collection( "Engine" )]
	public class LevelLoadingTests : IDisposable
	{
		private readonly string m_old_data_dir;
		private readonly string m_data_dir;
		private GameObject m_main_play_button;
		private GameObject m_map_next_button;
		private GuiMissionItem m_mission_item;

		public LevelLoadingTests()
		{
			m_old_data_dir = StandInSettings.DataDir;
			m_data_dir = Path.Combine( Path.GetTempPath(), "level-loading-tests-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( m_data_dir );
			StandInSettings.DataDir = m_data_dir;
			Engine.Reset();
			SceneRegistry.Clear();
			globals.s_inside_loading_level = false;
			globals.s_game_finished_reason = GameFinishedReason.GFR_NONE;
			globals.s_game_mode = 0;
			globals.s_difficulty = 0;
			globals.s_tutorial = false;
			Missions.s_main_menu_loaded = false;
			Missions.s_mission_id = MissionId.BERLIN_2;
			Missions.s_mission_part = 1;
			Time.timeScale = 1;
		}

		public void Dispose()
		{
			Engine.Reset();
			SceneRegistry.Clear();
			StandInSettings.DataDir = m_old_data_dir;
			try
			{
				Directory.Delete( m_data_dir, true );
			}
			catch( IOException )
			{
			}
		}

		private static GameObject Go( string _name, Transform _parent )
		{
			GameObject go = new GameObject( _name );
			if( _parent )
				go.transform.parent = _parent;
			return go;
		}

		/// <summary>
		/// The loading screen and the player data scene are named only by literals in the files
		/// that load them; they share the credits scene's prefix.
		/// </summary>
		private static string ScenePrefix()
		{
			string credits = Missions.GetMissionInfo( MissionId.CREDITS ).scene_filename;
			return credits.Substring( 0, credits.Length - "Credits".Length );
		}

		private static string MissionScene()
		{
			return Missions.GetMissionInfo( MissionId.BERLIN_2 ).scene_filename;
		}

		private void RegisterScenes()
		{
			SceneRegistry.Register( "Boot", () => Go( "boot_loader", null ).AddComponent<gui_loading_main_menu>() );
			SceneRegistry.Register( Missions.s_main_menu_scene_name, BuildMenu );
			SceneRegistry.Register( ScenePrefix() + "Global_Player_Data", BuildPlayerData );
			SceneRegistry.Register( ScenePrefix() + "Loading_Screen", BuildLoadingScreen );
			SceneRegistry.Register( MissionScene(), BuildMission );
			SceneRegistry.Register( GuiEmptyScene.s_empty_scene_name, () => { } );
		}

		private void BuildMenu()
		{
			// Unlock order is the order of the part objects' names.
			GameObject missions = Go( "1_missions", null );
			MissionId[] ids = { MissionId.BERLIN_2, MissionId.BERLIN_2, MissionId.BERLIN_4 };
			int[] parts = { 1, 2, 1 };
			for( int i = 0; i < ids.Length; i++ )
			{
				MissionPartData part_data = Go( "part_0" + i, missions.transform ).AddComponent<MissionPartData>();
				part_data.mission_part = new MissionPart( ids[i], parts[i], 0 );
			}
			missions.AddComponent<Missions>();

			Go( "globals", null ).AddComponent<globals>();
			Go( "social", null ).AddComponent<VelvoNia.SocialEx>();
			GameObject events = Go( "events", null );
			events.SetActive( false );
			events.AddComponent<GuiEvents>().main_instance = true;
			events.SetActive( true );

			GameObject menu = Go( "menu", null );
			GuiMenuPage main_page = Go( "page_main", menu.transform ).AddComponent<GuiMenuPage>();
			main_page.page_type = eGuiMenuPageType.GMP_MAIN_MENU;
			main_page.next_page_type = eGuiMenuPageType.GMP_ARCADE_MAP;
			m_main_play_button = Go( "play", main_page.transform );
			m_main_play_button.AddComponent<GuiMenuButton>().activate_page_type = eGuiMenuPageType.GMP_SPECIAL_NEXT;

			GuiMenuPage map_page = Go( "page_map", menu.transform ).AddComponent<GuiMenuPage>();
			map_page.page_type = eGuiMenuPageType.GMP_ARCADE_MAP;
			map_page.next_page_type = eGuiMenuPageType.GMP_SPECIAL_LOAD_MISSION;
			m_mission_item = Go( "item_berlin_2_1", map_page.transform ).AddComponent<GuiMissionItem>();
			m_mission_item.mission_id = MissionId.BERLIN_2;
			m_mission_item.mission_part = 1;
			m_mission_item.difficulty = eDifficulty.EASY;
			m_map_next_button = Go( "next", map_page.transform );
			m_map_next_button.AddComponent<GuiMenuButton>().activate_page_type = eGuiMenuPageType.GMP_SPECIAL_NEXT;
			map_page.gameObject.SetActive( false );

			eGuiMenuPageType[] result_pages = { eGuiMenuPageType.GMP_ARCADE_VICTORY, eGuiMenuPageType.GMP_GAME_OVER, eGuiMenuPageType.GMP_SURVIVAL_VICTORY };
			for( int i = 0; i < result_pages.Length; i++ )
			{
				GuiMenuPage page = Go( "page_" + result_pages[i], menu.transform ).AddComponent<GuiMenuPage>();
				page.page_type = result_pages[i];
				page.gameObject.AddComponent<GuiVictory>();
				page.gameObject.SetActive( false );
			}

			GuiAchievementsForMission achievements = Go( "achievements_for_mission", menu.transform ).AddComponent<GuiAchievementsForMission>();
			menu.AddComponent<GuiMainMenu>().gui_achievements_for_mission = achievements;
		}

		private static void BuildPlayerData()
		{
			GameObject data = Go( "global_player_data", null );
			data.AddComponent<gui_settings>();
			data.AddComponent<GlobalPlayerData>();
		}

		private static void BuildLoadingScreen()
		{
			// Built inactive, so the fields are set before Awake as in a loaded scene.
			GameObject loading = Go( "loading_screen", null );
			loading.SetActive( false );
			GameObject music = Go( "loading_music", loading.transform );
			music.AddComponent<AudioSource>();
			loading.AddComponent<gui_loading_screen>().music = music;
			loading.SetActive( true );
		}

		private static void BuildMission()
		{
			Go( "globals", null ).AddComponent<globals>();
			EventMissionVictory victory = Go( "mission_victory", null ).AddComponent<EventMissionVictory>();
			victory.bonus_delay = 0.5f;
			victory.spawn_bonus = false;
			victory.victory_delay = 1.0f;
		}

		private void Boot()
		{
			RegisterScenes();
			Application.LoadLevel( 0 );
			Engine.Run( 20 );
		}

		private void PlayStoryMission()
		{
			GuiMainMenu.ActivateMenuPage( eGuiMenuPageType.GMP_MAIN_MENU );
			Engine.Step();
			UICamera.Click( m_main_play_button );
			Engine.Run( 2 );
			UICamera.Click( m_mission_item.gameObject );
			Engine.Run( 2 );
			UICamera.Click( m_map_next_button );
		}

		[Fact]
		public void BootLoadsTheMenuThenThePlayerData()
		{
			Boot();

			Assert.Equal( Missions.s_main_menu_scene_name, Application.loadedLevelName );
			Assert.True( GuiMainMenu.s_instance != null );
			Assert.True( GlobalPlayerData.s_instance != null );
			Assert.True( globals.s_instance != null );
			Assert.True( gui_settings.s_instance != null );
			Assert.True( gui_main_menu.s_initialized );
			Assert.True( gui_loading_main_menu.s_instance == null );
			Assert.False( globals.s_inside_loading_level );
			Assert.Equal( eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type );
			Assert.Contains( Engine.Log, l => l.Contains( ScenePrefix() + "Global_Player_Data" ) && l.Contains( "(additive)" ) );
		}

		[Fact]
		public void StoryMissionGoesThroughTheLoadingScreenAndVictoryBackToTheMenu()
		{
			Boot();
			PlayStoryMission();
			Engine.Step();
			Assert.EndsWith( "Loading_Screen", Application.loadedLevelName );
			Assert.False( Missions.IsMainMenuLoaded() );
			Engine.Run( 5 );
			Assert.Equal( MissionScene(), Application.loadedLevelName );
			Assert.False( globals.s_inside_loading_level );
			Assert.True( gui_loading_screen.s_music_go != null );

			// What a level leaves in the statics.
			PlayerSpecialWeapon.s_special_weapons_flags = 5;
			DestroyableSimple.s_buildings_destroyable = false;
			globals.s_level_static_batching_count = 7;
			EnemyManager.GetInstance();
			globals.s_player_score = 1234;

			GameObject.Find( "mission_victory" ).SendMessage( "OnRunEvent" );
			Assert.True( globals.IsInsideMissionVictory() );
			Engine.Run( 60 );

			Assert.Equal( Missions.s_main_menu_scene_name, Application.loadedLevelName );
			Assert.Contains( Engine.Log, l => l.Contains( "'" + GuiEmptyScene.s_empty_scene_name + "'" ) );
			Assert.True( GuiMainMenu.s_instance != null );
			Assert.Equal( eGuiMenuPageType.GMP_ARCADE_VICTORY, GuiMenuPage.s_active_page_type );
			Assert.Equal( GameFinishedReason.GFR_NONE, globals.s_game_finished_reason );
			Assert.False( globals.IsInsideMissionVictory() );
			Assert.Equal( 1f, Time.timeScale );

			Assert.Equal( 0L, PlayerSpecialWeapon.s_special_weapons_flags );
			Assert.True( DestroyableSimple.s_buildings_destroyable );
			Assert.Equal( 0, globals.s_level_static_batching_count );
			Assert.True( EnemyManager.s_instance == null );
			Assert.True( gui_loading_screen.s_music_go == null );

			Assert.Equal( 1234, Missions.GetMissionPartData( MissionId.BERLIN_2, 1, 0 ).GetScore() );
			Assert.Equal( 1, Missions.GetUnlockedMissionPartIx() );
			Assert.Equal( MissionId.BERLIN_2, Missions.s_mission_id );
			Assert.Equal( 2, Missions.s_mission_part );
		}

		[Fact]
		public void GameOverReturnsToTheGameOverPageOnce()
		{
			Boot();
			PlayStoryMission();
			Engine.Run( 6 );
			Assert.Equal( MissionScene(), Application.loadedLevelName );

			Time.timeScale = 0;
			globals.GameFinished( GameFinishedReason.GFR_GAME_OVER );
			Assert.True( globals.s_inside_loading_level );
			// The revive page calls again while its timer is out; that is ignored.
			globals.GameFinished( GameFinishedReason.GFR_EXIT );
			Assert.Equal( GameFinishedReason.GFR_GAME_OVER, globals.s_game_finished_reason );
			Engine.Run( 10 );

			Assert.Equal( Missions.s_main_menu_scene_name, Application.loadedLevelName );
			Assert.Equal( eGuiMenuPageType.GMP_GAME_OVER, GuiMenuPage.s_active_page_type );
			Assert.Equal( 1f, Time.timeScale );
			Assert.Equal( 0, Missions.GetMissionPartData( MissionId.BERLIN_2, 1, 0 ).GetScore() );
		}

		[Fact]
		public void WorldPauseStopsTimeAndResumesAtTheMissionSpeed()
		{
			globals.s_game_time_scale = 1;
			globals.WorldPause( true, true );
			Assert.Equal( 0f, Time.timeScale );
			Assert.True( player_controller.s_paused );
			globals.WorldPause( false, true );
			Assert.Equal( 1f, Time.timeScale );
			Assert.False( player_controller.s_paused );
		}

		[Fact]
		public void ModesAndDifficultiesReadTheIntStatics()
		{
			globals.s_game_mode = (int)eGameMode.GM_SURVIVE;
			Assert.True( globals.IsSurvival() );
			Assert.False( globals.IsArcade() );
			globals.s_game_mode = (int)eGameMode.GM_CAMPAIGN;
			Assert.True( globals.IsArcade() );
			string campaign_sufix = globals.GetGMSufix();
			globals.s_game_mode = (int)eGameMode.GM_SURVIVE;
			Assert.NotEqual( campaign_sufix, globals.GetGMSufix() );

			globals.s_difficulty = 4;
			Assert.Equal( eDifficulty.MEDIUM, globals.GetDifficultyModulo() );
			Assert.Equal( "Medium+", globals.GetDifficultyText() );
			globals.s_difficulty = 2;
			Assert.Equal( "Hard", globals.GetDifficultyText() );

			Missions.s_mission_id = MissionId.BERLIN_2;
			Assert.Equal( Missions.GetMissionName( 0 ), globals.GetMissionName() );
		}

		[Fact]
		public void PurchasesAreReadFromTheStoredRewards()
		{
			Reward.ClearFullGameUnlockDEBUG();
			Assert.False( globals.HasFullGame() );
			Reward.FullGameUnlock();
			Assert.True( globals.HasFullGame() );
			Reward.ClearFullGameUnlockDEBUG();
			Assert.False( globals.HasFullGame() );
			// Nothing owned: halved coins and ads.
			Assert.True( globals.HasHalfCoins() );
			Assert.True( globals.HasAds() );
			Assert.False( globals.s_debug );
		}
	}
}
