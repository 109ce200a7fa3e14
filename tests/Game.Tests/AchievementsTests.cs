using System;
using System.IO;
using UnityEngine;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Achievements and stats: kills recorded through Stats as gameplay records them complete an
	/// achievement through its own CheckAchievement, which saves it; its reward is collected once on
	/// the achievements screen (GuiAchievements' collect button, the item's rewards package, the
	/// reward's claim button); the event being played counts on its own. The objects are built as
	/// the scenes hold them. Each test gets a data folder of its own.
	/// </summary>
	[Collection( "Engine" )]
	public class AchievementsTests : IDisposable
	{
		private readonly string m_old_data_dir;
		private readonly string m_data_dir;

		public AchievementsTests()
		{
			m_old_data_dir = StandInSettings.DataDir;
			m_data_dir = Path.Combine( Path.GetTempPath(), "achievements-tests-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( m_data_dir );
			StandInSettings.DataDir = m_data_dir;
			Engine.Reset();
			GameServer.Clear();
			Missions.s_main_menu_loaded = false;
			globals.s_game_mode = 0;
			globals.s_difficulty = 0;
			globals.s_player_score = 0;
			Achievements.s_event_playing = null;
			Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
			PlayerInventory.LoadCoins();
		}

		public void Dispose()
		{
			Engine.Reset();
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
		/// The achievements object of the scene: a global achievement "kill 10 enemies" paying 100
		/// coins at 10 kills. Its children exist before its Awake, as in a loaded scene.
		/// </summary>
		private static Achievements MakeAchievements()
		{
			GameObject root = Go( "Achievements", null );
			root.SetActive( false );
			AchievementEx kills = Go( "ach_xKills10", Go( "Global", root.transform ).transform ).AddComponent<AchievementEx>();
			kills.short_name = "SID_Kills10";
			kills.enemy_type = eEnemyType.ENEMY;
			kills.condition_count = 10;
			Reward coins = new Reward();
			coins.reward_type = RewardType.RT_COINS;
			coins.reward = 100;
			coins.condition = 10;
			kills.rewards.rewards_list = new Reward[] { coins };
			Achievements achievements = root.AddComponent<Achievements>();
			root.SetActive( true );
			return achievements;
		}

		/// <summary>
		/// How gameplay counts a kill of an enemy from the enemy manager's pool.
		/// </summary>
		private static void KillEnemies( int _count )
		{
			EnemyInfo enemy = Go( "enemy", null ).AddComponent<EnemyInfo>();
			enemy.enemy_type = eEnemyType.ENEMY;
			for( int i = 0; i < _count; i++ )
				enemy.IncrementKilledCounter();
		}

		private sealed class AchievementsPage
		{
			public GuiAchievements page;
			public GameObject collect_button;
			public GameObject claim_button;
		}

		/// <summary>
		/// The achievements page: one item template (GuiAchievements clones it per achievement) with
		/// its rewards package, one reward template with its claim button, and the collect button.
		/// </summary>
		private static AchievementsPage MakeScreen()
		{
			AchievementsPage screen = new AchievementsPage();
			GameObject root = Go( "AchievementsPage", null );
			root.SetActive( false );
			screen.page = root.AddComponent<GuiAchievements>();

			screen.collect_button = Go( "CollectButton", root.transform );
			screen.collect_button.AddComponent<UIButton>().onClick.Add( new EventDelegate( screen.page, "OnCollectRewardButtonOnClick" ) );
			screen.page.m_collect_reward_button = screen.collect_button.GetComponent<UIButton>();

			GameObject table = Go( "Table", root.transform );
			table.AddComponent<UITable>();
			GameObject item_go = Go( "Item", table.transform );
			GuiAchievementItem item = item_go.AddComponent<GuiAchievementItem>();
			item.name_label = Go( "Name", item_go.transform ).AddComponent<UILabel>();
			item.progress_label = Go( "Progress", item_go.transform ).AddComponent<UILabel>();
			item.progress_slider = Go( "ProgressBar", item_go.transform ).AddComponent<UISlider>();
			item.done_root = Go( "Done", item_go.transform );

			GameObject package_go = Go( "Rewards", item_go.transform );
			item.gui_rewards_package = package_go.AddComponent<GuiRewardsPackage>();
			GameObject reward_go = Go( "Reward", package_go.transform );
			GuiReward reward = reward_go.AddComponent<GuiReward>();
			reward.reward_label = Go( "Amount", reward_go.transform ).AddComponent<UILabel>();
			reward.claimed_root = Go( "Claimed", reward_go.transform );
			screen.claim_button = Go( "ClaimButton", reward_go.transform );
			screen.claim_button.AddComponent<UIButton>();
			reward.claim_reward_button = screen.claim_button;

			root.SetActive( true );
			return screen;
		}

		[Fact]
		public void KillsCompleteAnAchievementWhoseRewardIsCollectedOnce()
		{
			Achievements achievements = MakeAchievements();
			AchievementEx kills = (AchievementEx)Achievements.s_global_achievements[0];
			Assert.Equal( eAchievementType.AT_GLOBAL, kills.achievement_type );

			KillEnemies( 9 );
			Assert.False( kills.done );
			Assert.Equal( 0, CloudPrefsWrapper.GetInt( "achKills10", 0 ) );
			Assert.Equal( 0, NotificationsWrapper.Instance.GetNotificationsCount( GameNotificationType.NewAchievement ) );

			KillEnemies( 1 );
			Assert.True( kills.done );
			Assert.Equal( 1, CloudPrefsWrapper.GetInt( "achKills10", 0 ) );
			Assert.Equal( 10, Stats.GetGlobalStats().GetValue( eEnemyType.ENEMY ) );
			Assert.Equal( 10, Stats.GetLevelStats().GetValue( eEnemyType.ENEMY ) );
			Assert.Equal( 10, kills.GetAchievementProgress() );

			// The game ends (globals.GameFinished stores the stats), the menu opens the achievements
			// screen: the reward is up and the collect button shows.
			Stats.SaveGlobalStats();
			AchievementsPage screen = MakeScreen();
			Engine.Step();
			Engine.Step();
			Assert.Equal( "10", GameObject.Find( "Progress" ).GetComponent<UILabel>().text );
			Assert.True( screen.claim_button.activeSelf );
			Assert.True( screen.collect_button.activeSelf );
			Assert.Equal( 1, NotificationsWrapper.Instance.GetNotificationsCount( GameNotificationType.NewAchievement ) );

			int coins = PlayerInventory.GetCoins();
			UICamera.Click( screen.collect_button );
			for( int i = 0; i < 4; i++ )
				Engine.Step();

			Assert.Equal( coins + 100, PlayerInventory.GetCoins() );
			Assert.True( kills.rewards.rewards_list[0].IsClaimed() );
			Assert.True( CloudPrefsWrapper.GetBool( "ach_claimed_reward_Kills10_10", false ) );
			Assert.Equal( 0, NotificationsWrapper.Instance.GetNotificationsCount( GameNotificationType.NewAchievement ) );
			Assert.False( screen.claim_button.activeSelf );
			Assert.False( screen.collect_button.activeSelf );

			// A second collect, and a click on the claim button itself, give nothing.
			screen.page.OnCollectRewardButtonOnClick();
			for( int i = 0; i < 4; i++ )
				Engine.Step();
			screen.claim_button.SendMessage( "OnClick", null, SendMessageOptions.DontRequireReceiver );
			Engine.Step();
			Assert.Equal( coins + 100, PlayerInventory.GetCoins() );
			Assert.DoesNotContain( Engine.Log, line => line.Contains( "Exception" ) );

			// After a restart the achievement is still done and the reward still collected.
			PlayerPrefs.Save();
			Engine.Reset();
			PlayerInventory.LoadCoins();
			MakeAchievements();
			kills = (AchievementEx)Achievements.s_global_achievements[0];
			Assert.True( kills.done );
			Assert.Equal( 10, kills.GetAchievementProgress() );
			Assert.True( kills.rewards.rewards_list[0].IsClaimed() );
			Assert.Equal( 0, kills.GetDoneNotClaimedRewardsCount() );
			Assert.Equal( coins + 100, PlayerInventory.GetCoins() );
		}

		[Fact]
		public void TheEventBeingPlayedCountsItsOwnKillsAndKeepsItsBest()
		{
			MakeAchievements();
			AchievementEx ev = Go( "ev_kills", null ).AddComponent<AchievementEx>();
			ev.identifier = "ev_kills";
			ev.achievement_type = eAchievementType.AT_EVENT;
			ev.enemy_type = eEnemyType.ENEMY;
			ev.LoadState();

			// Not played: its stats stay untouched.
			KillEnemies( 2 );
			Assert.Equal( 0, ev.GetCurrentAchievementProgress() );

			Achievements.s_event_playing = ev;
			ev.ClearStats();
			KillEnemies( 3 );
			Stats.StatsEnemyKilled( eEnemyType.GROUND_ENEMY );
			Assert.Equal( 3, ev.GetCurrentAchievementProgress() );
			Assert.False( Achievements.HasPlayingEventFlag( EventFlag.EF_NO_REVIVE ) );
			Assert.False( Achievements.EventAirplaneSpecific() );

			// The end of the run stores its progress as the event's score.
			Stats.SaveGlobalStats();
			Assert.Equal( 3, ScorePrefs.GetInt( "ev_kills", 0 ) );

			// A weaker run keeps the best.
			ev.ClearStats();
			KillEnemies( 1 );
			Stats.SaveGlobalStats();
			Assert.Equal( 3, ScorePrefs.GetInt( "ev_kills", 0 ) );
			Assert.Equal( 3, ev.GetAchievementProgress() );

			// The global stats counted every kill.
			Assert.Equal( 6, Stats.GetGlobalStats().GetValue( eEnemyType.ENEMY ) );
		}

		[Fact]
		public void EventsBuiltTwiceAreListedOnce()
		{
			MakeAchievements();
			Assert.NotNull( Achievements.s_instance );
			Assert.Empty( Achievements.s_events_achievements );

			// The events list and the events screen both build the list from the same records.
			for( int build = 0; build < 2; build++ )
			{
				foreach( string id in new string[] { "ev_b", "ev_a" } )
				{
					AchievementEx ev = Go( id, Achievements.s_instance.transform ).AddComponent<AchievementEx>();
					ev.identifier = id;
					ev.achievement_type = eAchievementType.AT_EVENT;
					Achievements.s_instance.m_events.Add( ev );
				}
			}

			AchievementEx[] events = Achievements.s_events_achievements;
			Assert.Equal( 2, events.Length );
			Assert.Equal( "ev_a", events[0].GetIdentifier() );
			Assert.Equal( "ev_b", events[1].GetIdentifier() );
			Assert.Equal( 2, Achievements.s_instance.m_events.Count );
		}

		[Fact]
		public void AMissionAchievementCountsTheLevelAndIsAMissionGoal()
		{
			GameObject root = Go( "Achievements", null );
			root.SetActive( false );
			Achievement ground = Go( "ach_xGround3", Go( "Missions", root.transform ).transform ).AddComponent<Achievement>();
			ground.mission_id = MissionId.BERLIN_2;
			ground.mission_part = 1;
			ground.mission_difficulty = eDifficulty.EASY;
			ground.game_mode = eGameMode.GM_ARCADE;
			ground.enemy_type = eEnemyType.GROUND_ENEMY;
			ground.condition_count = 3;
			root.AddComponent<Achievements>();
			root.SetActive( true );
			Assert.Equal( eAchievementType.AT_MISSION, ground.achievement_type );
			Assert.Same( ground, Achievements.GetAchievementsForMission( MissionId.BERLIN_2, 1, eDifficulty.EASY, eGameMode.GM_ARCADE )[0] );
			Assert.Empty( Achievements.GetAchievementsForMission( MissionId.BERLIN_2, 2, eDifficulty.EASY, eGameMode.GM_ARCADE ) );

			// Playing another mission part counts for the totals only.
			Missions.s_mission_id = MissionId.BERLIN_2;
			Missions.s_mission_part = 2;
			Stats.GetLevelStats().ClearStats();
			for( int i = 0; i < 3; i++ )
				Stats.StatsEnemyKilled( eEnemyType.GROUND_ENEMY );
			Assert.False( ground.done );

			Missions.s_mission_part = 1;
			Stats.GetLevelStats().ClearStats();
			Stats.StatsEnemyKilled( eEnemyType.GROUND_ENEMY );
			Stats.StatsEnemyKilled( eEnemyType.GROUND_ENEMY );
			Assert.False( ground.done );
			Assert.Equal( 2f / 3f, ground.GetMissionProgressBarValue(), 3 );
			Stats.StatsEnemyKilled( eEnemyType.GROUND_ENEMY );
			Assert.True( ground.done );
			Assert.Equal( 1, CloudPrefsWrapper.GetInt( "achGround3", 0 ) );
			Assert.Equal( 1, Stats.GetGlobalStats().GetValue( eEnemyType.MISSION_GOAL ) );
			Assert.Equal( 6, Stats.GetGlobalStats().GetValue( eEnemyType.GROUND_ENEMY ) );
		}

		[Fact]
		public void LevelStatsGoWithTheCheckpoint()
		{
			Stats level = Stats.GetLevelStats();
			level.ClearStats();
			Stats.StatsEnemySpawned( eEnemyType.ENEMY );
			Stats.StatsEnemySpawned( eEnemyType.ENEMY );
			Stats.StatsEnemySpawned( eEnemyType.ENEMY );
			Stats.StatsEnemySpawned( eEnemyType.ENEMY );
			KillEnemies( 3 );
			Stats.StatsBombDropped();
			Assert.Equal( 75, level.GetKillPercentage() );

			level.SaveStats();
			KillEnemies( 1 );
			Assert.Equal( 100, level.GetKillPercentage() );

			level.LoadStats();
			Assert.Equal( 3, level.GetValue( eEnemyType.ENEMY ) );
			Assert.Equal( 1, level.bombs_count );
			Assert.Equal( 75, level.GetKillPercentage() );
		}
	}
}
