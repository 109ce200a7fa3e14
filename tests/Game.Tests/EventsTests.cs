using System;
using System.IO;
using System.Linq;
using UnityEngine;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Through the start's scenes behind the package check, against the game-server
	/// stand-in: timed events, their rewards, achievements, friends' challenges, leaderboards and
	/// the cloud and game data.
	/// </summary>
	public class EventsTests : GameTest
	{
		private static void StoreEvent(string _id, int _from_days, double _to_days, bool _active, string _min_version = null, bool _prizes = true)
		{
			DateTime now = DateTime.UtcNow;
			GameServer.StoreEvent(new GameServer.EventRecord
			{
				ID = _id, Name = _id, Description = "Shoot down planes", Enemy = "ENEMY", Airplane = "NONE", Weapon = "NONE",
				Missions = "BERLIN_2_1_EASY", MinVersion = _min_version, Active = _active, ValidFrom = now.AddDays(_from_days), ValidTo = now.AddDays(_to_days),
				Goals = "[{\"Reward_Type\":\"RT_COINS\",\"Reward\":100,\"Condition\":1}]",
				Prizes = _prizes ? "[{\"Reward_Type\":\"RT_GEMS\",\"Reward\":5,\"Condition\":10}]" : null,
			});
		}

		/// <summary>
		/// The item of the events list that shows an event.
		/// </summary>
		private static GuiEventDetails EventItem(string _id)
		{
			return UnityEngine.Object.FindObjectsOfType<GuiEventDetails>().Single(d => d.GetAchievement() && d.GetAchievement().GetIdentifier() == _id);
		}

		/// <summary>
		/// From the events page into the event's mission, in flight.
		/// </summary>
		private static void FlyEvent(string _id)
		{
			UICamera.Click(EventItem(_id).participate_button);
			Engine.Run(2);
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);
			Click("GuiMainMenu/next_button");
			Engine.Run(8);
			Click("gui_plane_selection/play_button");
		}

		/// <summary>
		/// Out of the level through the pause menu, to the menu's result page of the event.
		/// </summary>
		private static void ExitToTheMenu()
		{
			Click("HUD/Camera/pause_button");
			Click("gui_pause_menu/exit_button");
			Engine.Run(8);
			Assert.Equal(eGuiMenuPageType.GMP_EVENT_VICTORY, GuiMenuPage.s_active_page_type);
		}

		private static void PlayEvent(string _id)
		{
			FlyEvent(_id);
			ShootDownTheAttackWave();
			ExitToTheMenu();
		}

		/// <summary>
		/// The level's attack wave comes (its trigger runs) and every enemy plane of it is hit until
		/// it goes down.
		/// </summary>
		private static void ShootDownTheAttackWave()
		{
			GameObject.Find("attack_01").SendMessage("OnRunEvent");
			for (int i = 0; i < 120; i++)
			{
				foreach (destroyable enemy in UnityEngine.Object.FindObjectsOfType<destroyable>())
					enemy.SendMessage("OnDamage", 1e6f);
				Engine.Step();
			}
		}

		[Fact]
		public void AnEventValidNowIsOfferedPlayedAndItsScorePosted()
		{
			StoreEvent("ev_now", -1, 2, true);
			// The server already runs it, but its dates have not begun.
			StoreEvent("ev_soon", 1, 3, true);
			Boot();
			Click("GMP_MAIN_MENU/events_button");

			// Each stored event is listed once, its buttons by the dates.
			Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<GuiEventDetails>().Count(d => d.GetAchievement()));
			Assert.False(EventItem("ev_soon").participate_button.activeSelf);
			Assert.False(EventItem("ev_soon").play_button.activeSelf);
			Assert.True(EventItem("ev_now").participate_button.activeSelf);

			PlayEvent("ev_now");
			// Played, it is offered to play again, not to take part.
			Click("GuiMainMenu/back_button");
			Click("GMP_MAIN_MENU/events_button");
			Assert.False(EventItem("ev_now").participate_button.activeSelf);
			Assert.True(EventItem("ev_now").play_button.activeSelf);
			int score = ScorePrefs.GetInt("ev_now", 0);
			Assert.True(score > 0);
			Assert.Equal(score, GameServer.GetLeaderboard("ev_now").Single().Score);
			AssertNoException();
		}

		[Fact]
		public void OnTheMapAnEventNeedingANewerGameVersionIsLockedAndACurrentOneIsPlayed()
		{
			GameServer.SignIn("me", "Me");
			GameServer.PostScore("rival", "ev_now", 9);
			GameServer.PostScore("me", "ev_now", 4);
			StoreEvent("ev_now", -1, 2, true);
			StoreEvent("ev_next", -1, 2, true, "1.10");
			Boot();
			// The saved progress of a player who has won the first part: events can be played.
			Missions.s_unlocked_arcade.SetMissionPart(MissionId.BERLIN_2, 2, eDifficulty.EASY);
			Missions.s_unlocked_arcade.SaveState();
			Click("GMP_MAIN_MENU/play_button", 5);

			// The game (version 1.0) is older than the one ev_next needs.
			const string islands = "GMP_ARCADE_MAP/events/_Dynamic_Event_Items_Root/";
			Assert.True(GameObject.Find(islands + "ev_next/locked") != null);
			Assert.True(GameObject.Find(islands + "ev_now/locked") == null);
			// The newest event not played yet is the first one.
			Click("GMP_ARCADE_MAP/newest_event_button");
			Assert.Equal(Localization.Get("SID_Locked_Event_Update"), GuiMissionInfoPage.s_instance.caption_label.text);
			Click("info/update_button");
			Assert.Contains("Application.OpenURL: " + globals.s_aa2_full_version_link, Engine.Log);
			Click(islands + "ev_next/locked/full_version_button");
			Assert.Equal(Localization.Get("Event locked"), GuiMissionInfoPage.s_instance.caption_label.text);
			Click("map_panel/play_button");
			Assert.Equal(eGuiMenuPageType.GMP_ARCADE_MAP, GuiMenuPage.s_active_page_type);
			// The next tap goes on to the next event not played yet.
			Click("GMP_ARCADE_MAP/newest_event_button");
			Assert.Equal("ev_now", GuiMissionItem.GetSelected().GetEvent().GetIdentifier());

			Click(islands + "ev_now/challenger_photo");
			// Its rank, asked for on the map, shows in the selected event's details.
			Click("GMP_ARCADE_MAP/rank_button");
			Assert.EndsWith("2[-]", GuiMainMenu.s_instance.events_bottom_panel.gui_rank_label.text);
			Click("map_panel/play_button");
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);
			Assert.Equal("ev_now", Achievements.s_event_playing.GetIdentifier());
			AssertNoException();
		}

		[Fact]
		public void AnEventsDetailsOpenFromTheListAndAnEndedOneOffersItsReward()
		{
			StoreEvent("ev_now", -1, 2, true);
			StoreEvent("ev_ended", -3, -2 / 24.0, true);
			Boot();
			Click("GMP_MAIN_MENU/events_button");
			UICamera.Click(EventItem("ev_now").transform.Find("details_button").gameObject);
			Assert.Equal(eGuiMenuPageType.GMP_EVENT_DETAILS, GuiMenuPage.s_active_page_type);
			UILabel details_name = GameObject.Find("GMP_EVENT_DETAILS/name").GetComponent<UILabel>();
			Assert.Equal("ev_now", details_name.text);
			Click("GuiMainMenu/back_button");
			Assert.Equal(eGuiMenuPageType.GMP_EVENTS, GuiMenuPage.s_active_page_type);

			// The ended event is still listed; only it offers its reward, which opens its details.
			Assert.False(EventItem("ev_now").claim_reward_button.activeSelf);
			UICamera.Click(EventItem("ev_ended").claim_reward_button);
			Assert.Equal(eGuiMenuPageType.GMP_EVENT_DETAILS, GuiMenuPage.s_active_page_type);
			Assert.Equal("ev_ended", details_name.text);
			AssertNoException();
		}

		[Fact]
		public void OfflineTheEventsShowTheInternetErrorUntilTheNetworkIsBack()
		{
			StoreEvent("ev_now", -1, 2, true);
			StandInSettings.Reachability = NetworkReachability.NotReachable;
			Boot();
			Assert.True(GameObject.Find("Events/internet_error") != null);
			Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GuiEventDetails>(), d => d.GetAchievement());

			// The connection checker finds the network again at its next check (a real ping).
			StandInSettings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			for (int i = 0; i < 900 && GameObject.Find("Events/internet_error") != null; i++)
				Engine.Step();
			Engine.Run(2);
			Assert.True(GameObject.Find("Events/internet_error") == null);
			Assert.True(EventItem("ev_now").participate_button.activeSelf);
			AssertNoException();
		}

		[Fact]
		public void AnEndedEventsRewardsForTheRankAreClaimedOnce()
		{
			GameServer.SignIn("me", "Me");
			GameServer.PostScore("rival", "ev_now", 1000);
			// An ended event played before, with no prizes for the rank: nothing to claim, and it
			// holds back no later event's reward.
			StoreEvent("ev_plain", -9, -2, false, null, false);
			GameServer.SetEventPlayed("me", "ev_plain");
			StoreEvent("ev_now", -1, 2, true);
			Boot();
			Click("GMP_MAIN_MENU/events_button");
			PlayEvent("ev_now");

			// The event ends on the server; at the next start its final rank is fetched.
			StoreEvent("ev_now", -9, -1, false);
			Restart();
			int coins = PlayerInventory.GetCoins();
			int gems = PlayerInventory.GetGems();
			Assert.Equal(eGuiMenuPageType.GMP_EVENT_REWARD, GuiMenuPage.s_active_page_type);
			Assert.Equal("2", GameObject.Find("GMP_EVENT_REWARD/position").GetComponent<UILabel>().text);
			Assert.Equal("5", GameObject.Find("GMP_EVENT_REWARD/reward").GetComponent<UILabel>().text);
			Click("GMP_EVENT_REWARD/claim_button");
			Assert.Equal(coins + 100, PlayerInventory.GetCoins());
			Assert.Equal(gems + 5, PlayerInventory.GetGems());

			Restart();
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			Assert.Equal(coins + 100, PlayerInventory.GetCoins());
			Assert.Equal(gems + 5, PlayerInventory.GetGems());
			AssertNoException();
		}

		[Fact]
		public void KillsCompleteAnAchievementWhoseRewardIsCollectedOnce()
		{
			Boot();
			AchievementEx kills = (AchievementEx)Achievements.s_global_achievements[0];
			// As a shot-down enemy counts (EnemyInfo.IncrementKilledCounter).
			for (int i = 0; i < 10; i++)
				Stats.StatsEnemyKilled(eEnemyType.ENEMY);
			Assert.True(kills.done);
			Assert.Equal(1, CloudPrefsWrapper.GetInt("achKills10", 0));

			int coins = PlayerInventory.GetCoins();
			Click("GMP_MAIN_MENU/friends_button");
			Click("GMP_FRIENDS/collect_button");
			Assert.Equal(coins + 100, PlayerInventory.GetCoins());
			Assert.True(GameObject.Find("GMP_FRIENDS/collect_button") == null);
			// A second collect (a tap before the button went) finds nothing to collect.
			GuiAchievements.s_instance.OnCollectRewardButtonOnClick();
			Engine.Run(3);
			Assert.Equal(coins + 100, PlayerInventory.GetCoins());

			Restart();
			kills = (AchievementEx)Achievements.s_global_achievements[0];
			Assert.True(kills.done);
			Assert.True(kills.rewards.rewards_list[0].IsClaimed());
			Assert.Equal(coins + 100, PlayerInventory.GetCoins());
			AssertNoException();
		}

		[Fact]
		public void AFriendsChallengeShowsOnTheHudAndBeatingItIsAnnouncedAndSaved()
		{
			GameServer.SignIn("me", "Me");
			GameServer.SendChallenge("anna", "Anna", "me", "ev_now", 1);
			// A survival challenge: the event's run leaves it open.
			GameServer.SendChallenge("ben", "Ben", "me", null, 1);
			StoreEvent("ev_now", -1, 2, true);
			Boot();
			Assert.Equal(2, ChallengeManager.ActiveChallenges.Count);

			Click("GMP_MAIN_MENU/events_button");
			FlyEvent("ev_now");
			Engine.Run(10);
			Assert.True(GameObject.Find("HUD/Camera/challenger") != null);
			Assert.Equal("1", GuiHud.s_instance.challenger_score.text);

			ShootDownTheAttackWave();
			Assert.Equal("You beat Anna's Challenge", GuiHud.s_instance.achievement_label.text);
			Assert.True(GameObject.Find("HUD/Camera/info") != null);

			ExitToTheMenu();
			GameServer.ChallengeRecord saved = GameServer.GetChallenges("me").Single(c => c.SenderId == "anna");
			Assert.True(saved.Finished.HasValue);
			Assert.Equal(ScorePrefs.GetInt("ev_now", 0), saved.RecipientScore);
			Assert.False(GameServer.GetChallenges("me").Single(c => c.SenderId == "ben").Finished.HasValue);
			Assert.Equal(string.Empty, Assert.Single(ChallengeManager.ActiveChallenges).EventId);
			AssertNoException();
		}

		[Fact]
		public void LeaderboardsShowTheStoredScoresAndThePlayersRank()
		{
			GameServer.SignIn("me", "Me");
			GameServer.PostScore("rival", "TOTAL_SCORE", 5000);
			GameServer.PostScore("me", "TOTAL_SCORE", 1234);
			GameServer.PostScore("rival", "ev_now", 9);
			GameServer.PostScore("me", "ev_now", 4);
			GameServer.PostScore("third", "ev_now", 1);
			StoreEvent("ev_now", -1, 2, true);
			Boot();

			Click("GMP_MAIN_MENU/high_score_button");
			Assert.Equal(eGuiMenuPageType.GMP_FRIENDS, GuiMenuPage.s_active_page_type);
			Assert.Equal("1. rival 5000\n2. Me 1234\n", GameObject.Find("GMP_FRIENDS/leaderboard_entries").GetComponent<UILabel>().text);
			Assert.EndsWith(": 2", GameObject.Find("GMP_FRIENDS/leaderboard_rank").GetComponent<UILabel>().text);

			Click("GuiMainMenu/back_button");
			Click("GMP_MAIN_MENU/events_button");
			UICamera.Click(EventItem("ev_now").transform.Find("leaderboard_button").gameObject);
			Engine.Run(2);
			Assert.Equal("1. rival 9\n2. Me 4\n3. third 1\n", GameObject.Find("GMP_FRIENDS/leaderboard_entries").GetComponent<UILabel>().text);
			Assert.EndsWith(": 2", GameObject.Find("GMP_FRIENDS/leaderboard_rank").GetComponent<UILabel>().text);
			AssertNoException();
		}

		[Fact]
		public void CloudValuesAndGameDataSurviveARestartAndComeFromTheServer()
		{
			// The developers' upload of a mission's tuning (as Missions.UpdateFromGameData uploads).
			GameDataItem mission = new GameDataItem();
			mission.Key = "BERLIN_2_1_EASY";
			mission.Values["energy_cost"] = 7;
			GameDataWrapper.SaveItem("Missions_Android_19_10", mission);
			GameServer.SignIn("me", "Me");
			Boot();
			Assert.Equal(7, Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).energy_cost);

			// Offline: the cached game data is there; coins earned are kept on the device as the
			// menu's exit page saves and quits, and wait to go up.
			StandInSettings.Reachability = NetworkReachability.NotReachable;
			Restart();
			Assert.Equal(7, Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).energy_cost);
			int coins = PlayerInventory.GetCoins() + 250;
			PlayerInventory.AddCoins(250);
			GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_EXIT_GAME);
			Click("GuiMainMenu/next_button", 0);
			Assert.True(Engine.IsQuitRequested);

			// Online again on the same device: the coins are there and go up.
			StandInSettings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Restart();
			Assert.Equal(coins, PlayerInventory.GetCoins());

			// Another device: both come from the server.
			Engine.Reset();
			ResetStatics();
			File.Delete(Path.Combine(StandInSettings.DataDir, "playerprefs.txt"));
			Engine.Reset();
			Boot();
			Assert.Equal(7, Missions.GetMissionPartData(MissionId.BERLIN_2, 1, 0).energy_cost);
			Assert.Equal(coins, PlayerInventory.GetCoins());
			AssertNoException();
		}
	}
}
