using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The game's framework (cloud and score prefs, game data, events, challenges, social sign-in,
	/// JSON, platform) against the engine and game-server stand-ins. Each test gets a data folder
	/// of its own, so PlayerPrefs and the server's file start empty.
	/// </summary>
	[Collection( "Engine" )]
	public class FrameworkTests : IDisposable
	{
		private readonly string m_old_data_dir;
		private readonly string m_data_dir;

		public FrameworkTests()
		{
			m_old_data_dir = StandInSettings.DataDir;
			m_data_dir = Path.Combine( Path.GetTempPath(), "framework-tests-" + Guid.NewGuid().ToString( "N" ) );
			Directory.CreateDirectory( m_data_dir );
			StandInSettings.DataDir = m_data_dir;
			Engine.Reset();
			GameServer.Clear();
			ChallengeManager.SetActiveChallenges( null );
		}

		public void Dispose()
		{
			Engine.Reset();
			GameServer.SignOut();
			StandInSettings.DataDir = m_old_data_dir;
			try
			{
				Directory.Delete( m_data_dir, true );
			}
			catch( IOException )
			{
			}
		}

		/// <summary>
		/// What a restart of the program leaves: the files. Objects go, and unsaved prefs with them.
		/// </summary>
		private static void Restart()
		{
			Engine.Reset();
			GameServer.SignOut();
		}

		private static GameObject StartFramework()
		{
			GameObject framework = GlobalEx.CreateFrameworkObject();
			Engine.Step();
			Engine.Step();
			return framework;
		}

		private static void RunCoroutine( IEnumerator _routine )
		{
			GameObject host = new GameObject( "coroutine host" );
			MonoBehaviour behaviour = host.AddComponent<CoroutineHost>();
			behaviour.StartCoroutine( _routine );
			for( int i = 0; i < 5; i++ )
			{
				Engine.Step();
			}
			UnityEngine.Object.Destroy( host );
			Engine.Step();
		}

		public class CoroutineHost : MonoBehaviour
		{
		}

		[Fact]
		public void JsonDecodesObjectsArraysAndNumbers()
		{
			Dictionary<string, object> decoded = LanvoraJSON.dictionaryFromJson( "{\"a\":1,\"b\":2.5,\"c\":[\"x\",true,null],\"d\":{\"e\":\"f\"}}" );
			Assert.Equal( 1L, decoded["a"] );
			Assert.Equal( 2.5, decoded["b"] );
			Assert.Equal( new List<object> { "x", true, null }, decoded["c"] );
			Assert.Equal( "f", ( (Dictionary<string, object>)decoded["d"] )["e"] );
			Assert.Null( LanvoraJSON.jsonDecode( "not json" ) );
			Assert.Null( LanvoraJSON.dictionaryFromJson( "[1,2]" ) );

			DBObject reward = new DBObject();
			reward["Reward_Type"] = "RT_COINS";
			reward["Reward"] = 100;
			reward["Condition"] = 0.5f;
			string json = LanvoraJSON.jsonEncode( new DBObject[] { reward } );
			Assert.Equal( "[{\"Reward_Type\":\"RT_COINS\",\"Reward\":100,\"Condition\":0.5}]", json );
			List<object> back = (List<object>)LanvoraJSON.jsonDecode( json );
			Assert.Equal( 100L, ( (Dictionary<string, object>)back[0] )["Reward"] );

			Assert.Equal( TouchPhase.Moved, LanvoraJSON.parseEnum<TouchPhase>( "Moved" ) );
			Assert.Equal( TouchPhase.Ended, MinoZo.parseEnum<TouchPhase>( "ended" ) );
			Assert.Throws<ArgumentException>( () => LanvoraJSON.parseEnum<TouchPhase>( "Flying" ) );
		}

		[Fact]
		public void CloudValuesComeBackAfterRestart()
		{
			// As PlayerInventory saves coins and gems, and Reward its persistent rewards.
			CloudPrefsWrapper.SetInt( "player_coins", 1234 );
			CloudPrefsWrapper.SetInt( "player_gems", 56 );
			CloudPrefsWrapper.SetString( "player_energy_date_time", "2026-12-13 10:00:00" );
			CloudPrefsWrapper.SetBool( "s_mission_score_fixed", true );
			CloudPrefsWrapper.SaveItemsOnDevice();
			CloudPrefsWrapper.SetInt( "not_saved", 7 );

			Restart();

			Assert.Equal( 1234, CloudPrefsWrapper.GetInt( "player_coins", 0 ) );
			Assert.Equal( 56, CloudPrefsWrapper.GetInt( "player_gems", 0 ) );
			Assert.Equal( "2026-12-13 10:00:00", CloudPrefsWrapper.GetString( "player_energy_date_time", "" ) );
			Assert.True( CloudPrefsWrapper.GetBool( "s_mission_score_fixed", false ) );
			Assert.False( CloudPrefsWrapper.HasKey( "not_saved" ) );
			Assert.Equal( 3, CloudPrefsWrapper.GetInt( "not_saved", 3 ) );

			CloudPrefsWrapper.DeleteKey( "player_coins" );
			CloudPrefsWrapper.SaveItemsOnDevice();
			Restart();
			Assert.False( CloudPrefsWrapper.HasKey( "player_coins" ) );
		}

		[Fact]
		public void CloudValuesFollowTheSignedInAccountToAnotherDevice()
		{
			StartFramework();
			GameServer.SignIn( "p1", "Pilot" );
			Engine.Step();
			Assert.NotNull( GlobalEx.player );
			Assert.Equal( "p1", GlobalEx.AccountId );

			CloudPrefsWrapper.SetInt( "player_coins", 900 );
			CloudPrefsWrapper.SaveItemsOnDevice();
			Assert.Equal( "900", GameServer.GetCloudPrefs( "p1" )["player_coins"] );

			// Another device: nothing on it, the server keeps the account.
			Restart();
			File.Delete( Path.Combine( m_data_dir, "playerprefs.txt" ) );
			Engine.Reset();
			Assert.Equal( 0, CloudPrefsWrapper.GetInt( "player_coins", 0 ) );

			int reloaded = 0;
			Action on_reload = () => reloaded++;
			CloudPrefsWrapper.CloudDataReloaded += on_reload;
			try
			{
				StartFramework();
				Assert.Null( GlobalEx.player );
				GameServer.SignIn( "p1", "Pilot" );
				Engine.Step();
			}
			finally
			{
				CloudPrefsWrapper.CloudDataReloaded -= on_reload;
			}
			Assert.Equal( 900, CloudPrefsWrapper.GetInt( "player_coins", 0 ) );
			Assert.Equal( 1, reloaded );
		}

		[Fact]
		public void PlayerRecordIsSavedAndUploadedWhenChanged()
		{
			StartFramework();
			Assert.Null( GlobalEx.player );
			Assert.Null( GlobalEx.socialWrapper );

			GameServer.SignIn( "p2", "Ace" );
			GameServer.SetPlayerLeague( "p2", 3 );
			Engine.Step();
			Assert.Equal( 3, SocialEx.GetPlayerLeague() );
			Assert.NotNull( GlobalEx.socialWrapper );
			Assert.True( SocialEx.Instance.PlayerDataPrepared );

			// As PlayerInventory.SaveXP does.
			GlobalEx.player.XP = 1500f;
			GlobalEx.player.Uploaded = false;
			GlobalEx.player.Saved = false;
			Engine.Step();
			Assert.True( GlobalEx.player.Uploaded );
			Assert.Equal( 1500f, GameServer.GetPlayer( "p2" ).XP );

			GameServer.SignOut();
			Engine.Step();
			Assert.Null( GlobalEx.player );
			Assert.Equal( 0, SocialEx.GetPlayerLeague() );
		}

		[Fact]
		public void ScoresKeepTheBestAndRankOnTheServer()
		{
			StartFramework();
			ScorePrefs.SetInt( "ev1", 500 );
			ScorePrefs.SetInt( "ev1", 300 );
			Assert.Equal( 500, ScorePrefs.GetInt( "ev1", 0 ) );
			ScorePrefs.SetInt( ScoreTypes.TOTAL_SCORE.ToString(), 80, true );
			ScorePrefs.SetInt( ScoreTypes.TOTAL_SCORE.ToString(), 70, true );
			Assert.Equal( 70, ScorePrefs.GetInt( ScoreTypes.TOTAL_SCORE, 0 ) );
			Assert.True( ScorePrefs.LocalDataChanged );

			RunCoroutine( ScorePrefs.SaveItemsToDB() );
			Assert.False( ScorePrefs.LocalDataChanged );
			Assert.Equal( 500, GameServer.GetScores( GlobalEx.AccountId )["ev1"] );

			GameServer.PostScore( "other1", "ev1", 900 );
			GameServer.PostScore( "other2", "ev1", 100 );
			int position = -1;
			EventManager.Instance.GetScorePosition( ScorePrefs.GetInt( "ev1", 0 ), "ev1", p => position = p );
			Assert.Equal( -1, position );
			Engine.Step();
			Assert.Equal( 2, position );
		}

		[Fact]
		public void StoredEventsComeThroughGetAllEvents()
		{
			List<EventDBO> events = null;
			EventManager.GetAllEvents( list => events = list );
			Assert.Empty( events );

			DateTime now = DateTime.UtcNow;
			GameServer.StoreEvent( new GameServer.EventRecord
			{
				ID = "ev_running", Name = "{\"English\":\"Storm\",\"German\":\"Sturm\"}", Description = "Hold on",
				Enemy = "ENEMY", Airplane = "NONE", Weapon = "NONE", Missions = "m1", Goals = "[]", Prizes = "[]",
				Active = true, ValidFrom = now.AddDays( -1 ), ValidTo = now.AddDays( 1 ),
			} );
			GameServer.StoreEvent( new GameServer.EventRecord
			{
				ID = "ev_over", Name = "Over", Survival = true, Active = false, ValidFrom = now.AddDays( -9 ), ValidTo = now.AddDays( -2 ),
			} );

			EventManager.GetAllEvents( list => events = list );
			Assert.Equal( new[] { "ev_running", "ev_over" }, events.ConvertAll( e => e.ID ).ToArray() );
			Assert.Equal( now.AddDays( 1 ), events[0].ValidTo );
			Assert.True( events[0].IsNew );
			Assert.True( events[1].survival );
			Assert.Equal( "Storm", EventManager.GetLocalizedEventName( events[0].Name ) );
			Assert.Equal( "Hold on", EventManager.GetLocalizedEventDescription( events[0].Description ) );

			bool? changed = null;
			Action<bool> on_reload = c => changed = c;
			EventManager.EventsReloaded += on_reload;
			try
			{
				StartFramework();
			}
			finally
			{
				EventManager.EventsReloaded -= on_reload;
			}
			Assert.True( changed );
			Assert.True( EventManager.Instance.EventsPrepared );
			Assert.Single( EventManager.EventsToShow );
			Assert.Empty( EventManager.old_list );

			EventManager.Instance.SetEventAsPlayed( "ev_over" );
			EventManager.Instance.SetEventAsOld( "ev_running" );
			EventManager.m_last_download_date = EventManager.m_last_download_date.AddDays( -1 );
			EventManager.Instance.OnInternetReconnect();
			Assert.False( EventManager.Instance.GetEvent( "ev_running" ).IsNew );
			Assert.True( EventManager.Instance.GetEvent( "ev_over" ).played );
			Assert.Equal( "ev_over", Assert.Single( EventManager.old_list ).ID );

			EventManager.SetTesterLoadOnlyActiveEvents( true );
			try
			{
				EventManager.GetAllEvents( list => events = list );
				Assert.Equal( "ev_running", Assert.Single( events ).ID );
			}
			finally
			{
				EventManager.SetTesterLoadOnlyActiveEvents( false );
			}
		}

		[Fact]
		public void GameDataIsDownloadedWhenTheServerVersionChanges()
		{
			GameDataWrapper.LoadItemsFromDevice();
			Assert.Null( GameDataWrapper.GetItem( "s_energy_step_minutes" ) );
			Assert.Equal( 10f, GameDataWrapper.DeserializeKey( "s_energy_step_minutes", 10f ) );

			// As PlayerInventory.UploadGameData and Missions.UpdateFromGameData upload.
			GameDataWrapper.SaveItem( "PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem( "s_energy_step_minutes", 7.5f ) );
			GameDataWrapper.SaveItem( "PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem( "s_rank_reward_gem_repeat", 4 ) );
			GameDataItem mission = new GameDataItem();
			mission.Key = "MI_1_1";
			mission.Order = 1;
			mission.Values["energy_cost"] = 3;
			mission.Values["recommended_plane"] = "PPT_P38";
			GameDataWrapper.SaveItem( "Missions_Android_19_10", mission );

			int updated = 0;
			Action on_update = () => updated++;
			GameDataWrapper.GameDataUpdated += on_update;
			try
			{
				RunCoroutine( GameDataWrapper.CheckVersionAndUpdateCR( false ) );
				Assert.Equal( 1, updated );
				Assert.True( GameDataWrapper.DataDownloaded );
				Assert.False( GameDataWrapper.DataLoading );
				RunCoroutine( GameDataWrapper.CheckVersionAndUpdateCR( false ) );
				Assert.Equal( 1, updated );
			}
			finally
			{
				GameDataWrapper.GameDataUpdated -= on_update;
			}
			Assert.Equal( 7.5f, GameDataWrapper.DeserializeKey( "s_energy_step_minutes", 10f ) );
			Assert.Equal( 4, GameDataWrapper.DeserializeKey( "s_rank_reward_gem_repeat", 1 ) );
			Assert.Equal( 3, Convert.ToInt32( GameDataWrapper.GetItem( "MI_1_1" ).Values["energy_cost"] ) );

			// The download is cached on the device.
			Restart();
			GameDataWrapper.LoadItemsFromDevice();
			Assert.Equal( "PPT_P38", GameDataWrapper.GetItem( "MI_1_1" ).Values["recommended_plane"] );

			Assert.True( GameDataWrapper.CompareVersions( "1.9", "1.10" ) );
			Assert.False( GameDataWrapper.CompareVersions( "1.10", "1.9" ) );
			Assert.False( GameDataWrapper.CompareVersions( "1.0", "1.0.0" ) );
			Assert.False( GameDataWrapper.CompareVersions( GlobalEx.gameVersion, "" ) );
		}

		[Fact]
		public void FriendsChallengesBecomeActiveAndTheirResultsGoBack()
		{
			StartFramework();
			GameServer.SignIn( "me", "Me" );
			GameServer.SendChallenge( "f1", "Anna", "me", "ev1", 300 );
			GameServer.SendChallenge( "f2", "Boris", "me", "ev1", 100 );
			GameServer.SendChallenge( "f3", "Cleo", "me", "", 200 );
			GameServer.SendChallenge( "f3", "Cleo", "someone else", "", 50 );
			Engine.Step();

			Assert.Equal( 3, ChallengeManager.ActiveChallenges.Count );
			Assert.Equal( new[] { 100, 200, 300 }, ChallengeManager.SortedActiveChallenges.ConvertAll( c => c.SenderScore ).ToArray() );
			List<ChallengeDBO> event_challenges = SocialEx.Instance.GetEventChallenges( "ev1" );
			Assert.Equal( 2, event_challenges.Count );
			Assert.Equal( "Anna", event_challenges[0].SenderPlayerInfo.Name );
			Assert.Single( SocialEx.Instance.GetEventChallenges( "" ) );

			string centred = null;
			Action<string> on_centre = id => centred = id;
			ChallengeManager.OnCenterOnMap += on_centre;
			ChallengeManager.CenterOnMap( "ev1" );
			ChallengeManager.OnCenterOnMap -= on_centre;
			Assert.Equal( "ev1", centred );

			// As the pause menu does at the end of a run.
			DateTime finished = DateTime.UtcNow;
			for( int i = ChallengeManager.ActiveChallenges.Count - 1; i >= 0; i-- )
			{
				ChallengeManager.ActiveChallenges[i].Finished = finished;
				ChallengeManager.ActiveChallenges[i].RecipientScore = 250;
				ChallengeManager.ActiveChallenges[i].RecipSawResult = true;
			}
			Engine.Step();
			Assert.Empty( ChallengeManager.ActiveChallenges );
			List<GameServer.ChallengeRecord> stored = GameServer.GetChallenges( "me" );
			Assert.All( stored, c => Assert.Equal( 250, c.RecipientScore ) );
			Assert.All( stored, c => Assert.True( c.Finished.HasValue ) );
		}

		[Fact]
		public void TouchesSteerLockAndTap()
		{
			PlatformUtils.InitTouch();
			Assert.Equal( -1, PlatformUtils.GetTouchFingerId() );

			Input.SetTouches( new Touch { fingerId = 4, position = new Vector2( 100, 200 ), phase = TouchPhase.Began } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.Equal( 4, PlatformUtils.GetTouchFingerId() );
			Assert.True( PlatformUtils.GetTouchBegan() );
			Assert.Equal( new Vector2( 100, 200 ), PlatformUtils.GetBeganTouchPos() );

			Input.SetTouches( new Touch { fingerId = 4, position = new Vector2( 150, 260 ), phase = TouchPhase.Moved },
				new Touch { fingerId = 5, position = new Vector2( 10, 10 ), phase = TouchPhase.Began } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.False( PlatformUtils.GetTouchBegan() );
			Assert.True( PlatformUtils.GetTouchSecondTap() );
			Assert.Equal( new Vector2( 150, 260 ), PlatformUtils.GetMovingTouchPos() );

			// Finger 5 pressed a weapon button.
			PlatformUtils.LockFingerId();
			Assert.Equal( 5, PlatformUtils.GetLockedFingerId() );
			Assert.True( PlatformUtils.GetTouchLocked() );
			Assert.Equal( 4, PlatformUtils.GetTouchFingerId() );

			Input.SetTouches( new Touch { fingerId = 4, position = new Vector2( 150, 260 ), phase = TouchPhase.Ended },
				new Touch { fingerId = 5, position = new Vector2( 10, 10 ), phase = TouchPhase.Stationary } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.Equal( -1, PlatformUtils.GetTouchFingerId() );

			// The weapon finger slides off its button and steers.
			Input.SetTouches( new Touch { fingerId = 5, position = new Vector2( 40, 30 ), phase = TouchPhase.Moved } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.True( PlatformUtils.GetTouchBeganFromWeaponButton() );
			Assert.Equal( 5, PlatformUtils.GetTouchFingerId() );
			Assert.Equal( -1, PlatformUtils.GetLockedFingerId() );

			// Two quick taps.
			PlatformUtils.ClearDoubleTapTimer();
			Input.SetTouches();
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Input.SetTouches( new Touch { fingerId = 6, position = new Vector2( 1, 1 ), phase = TouchPhase.Began } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.False( PlatformUtils.GetTouchDoubleTap() );
			Input.SetTouches( new Touch { fingerId = 6, position = new Vector2( 1, 1 ), phase = TouchPhase.Ended } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Input.SetTouches( new Touch { fingerId = 7, position = new Vector2( 1, 1 ), phase = TouchPhase.Began } );
			Engine.Step();
			PlatformUtils.UpdateTouches();
			Assert.True( PlatformUtils.GetTouchDoubleTap() );

			PlatformUtils.TouchInternalReset();
			Assert.Equal( -1, PlatformUtils.GetTouchFingerId() );
		}

		[Fact]
		public void PlatformReadsTheEngine()
		{
			Assert.Equal( Application.bundleIdentifier, PlatformUtils.GetPackageName() );
			Assert.Equal( Screen.width, PlatformUtils.GetScreenWidth() );
			Assert.Equal( Screen.height, PlatformUtils.GetScreenHeight() );
			Assert.Equal( Screen.width > Screen.height, PlatformUtils.IsLandscape() );
			Assert.Equal( Application.platform == RuntimePlatform.Android, PlatformUtils.IsAndroid() );
			string id = PlatformUtils.GetDeviceID();
			Assert.Equal( 36, id.Length );
			Assert.Equal( id, PlatformUtils.GetDeviceID() );
			Assert.Equal( "device:" + id, GlobalEx.AccountId );

			Rect full = PlatformUtils.GuiRectFull();
			Assert.Equal( new Rect( 0, 0, Screen.width, Screen.height ), full );
			Rect whole_layout = PlatformUtils.GuiRect( 0, 0, 320, 480 );
			Assert.True( whole_layout.xMin >= -0.01f && whole_layout.xMax <= Screen.width + 0.01f );
			Assert.True( whole_layout.yMin >= -0.01f && whole_layout.yMax <= Screen.height + 0.01f );
			Assert.Equal( Screen.width, PlatformUtils.GuiRectWide( 0, 0, 854, 480 ).width, 2 );
		}

		[Fact]
		public void AdsReportNoAdAvailable()
		{
			// As AdsUtils.InitAds does.
			LanvoraAds.Initialize();
			Assert.True( LanvoraAds.IsInitialized() );
			Assert.False( LanvoraAds.IsLoaded() );
			EvbeDorShowResult? result = null;
			EvbeDor.ShowVideoAd( r => result = r );
			Assert.Equal( EvbeDorShowResult.FAILED, result );
		}

		[Fact]
		public void NotificationCountsStayOnTheDevice()
		{
			NotificationsWrapper.Instance.SetNotificationsCount( GameNotificationType.LocalCustom, 1 );
			NotificationsWrapper.Instance.SetNotificationsCount( GameNotificationType.NewAchievement, 3 );
			PlayerPrefs.Save();
			Restart();
			Assert.Equal( 3, NotificationsWrapper.Instance.GetNotificationsCount( GameNotificationType.NewAchievement ) );
			Assert.Equal( 1, NotificationsWrapper.Instance.GetNotificationsCount( GameNotificationType.LocalCustom ) );
		}

		[Fact]
		public void WithoutNetworkUploadsWaitAndNothingComesDown()
		{
			NetworkReachability old_reachability = StandInSettings.Reachability;
			StandInSettings.Reachability = NetworkReachability.NotReachable;
			try
			{
				GameServer.StoreEvent( new GameServer.EventRecord { ID = "ev1", Active = true } );
				GameDataWrapper.SaveItem( "T", GameDataWrapper.CreateGameDataItem( "k", 5 ) );
				GameDataWrapper.LoadItemsFromDevice();

				CloudPrefsWrapper.SetInt( "player_coins", 10 );
				CloudPrefsWrapper.SaveItemsOnDevice();
				Assert.Empty( GameServer.GetCloudPrefs( GlobalEx.AccountId ) );

				bool answered = false;
				EventManager.GetAllEvents( list => answered = true );
				Assert.False( answered );

				RunCoroutine( GameDataWrapper.CheckVersionAndUpdateCR( true ) );
				Assert.Null( GameDataWrapper.GetItem( "k" ) );

				StartFramework();
				Assert.False( EventManager.Instance.EventsPrepared );
				Assert.False( SocialEx.Instance.PlayerDataPrepared );

				StandInSettings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				Engine.Step();
				Assert.True( SocialEx.Instance.PlayerDataPrepared );
				Assert.Equal( "10", GameServer.GetCloudPrefs( GlobalEx.AccountId )["player_coins"] );
				EventManager.Instance.OnInternetReconnect();
				Assert.True( EventManager.Instance.EventsPrepared );
				Assert.Single( EventManager.EventsToShow );
			}
			finally
			{
				StandInSettings.Reachability = old_reachability;
			}
		}

		[Fact]
		public void ServerTablesLiveInItsFile()
		{
			GameServer.PostScore( "a", "board", 10 );
			Assert.True( File.Exists( GameServer.DataFile ) );
			string other = Path.Combine( m_data_dir, "other" );
			StandInSettings.DataDir = other;
			Assert.Empty( GameServer.GetLeaderboard( "board" ) );
			StandInSettings.DataDir = m_data_dir;
			Assert.Equal( 10, Assert.Single( GameServer.GetLeaderboard( "board" ) ).Score );
		}
	}
}
