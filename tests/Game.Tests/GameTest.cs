using System;
using System.Reflection;
using System.Threading;
using Unibill;
using UnityEngine;
using VelvoNia;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests that run the game in the start's scenes (Start.Scenes.RegisterAll): the
	/// statics that outlive the engine's reset start afresh as in a new run of the program, and the
	/// helpers that drive the program (boot behind the package check, clicks, the finger, restart).
	/// </summary>
	public abstract class GameTest : EngineTest
	{
		protected GameTest()
		{
			SceneRegistry.Clear();
			GameServer.Clear();
			ResetStatics();
			Start.Scenes.RegisterAll();
		}

		public override void Dispose()
		{
			StandInSettings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			GameServer.SignOut();
			base.Dispose();
			SceneRegistry.Clear();
			ResetStatics();
		}

		/// <summary>
		/// What outlives the engine's reset and a new start of the program would not have.
		/// </summary>
		protected static void ResetStatics()
		{
			globals.s_inside_loading_level = false;
			globals.s_aplication_quit = false;
			globals.s_game_finished_reason = GameFinishedReason.GFR_NONE;
			globals.s_game_mode = 0;
			globals.s_difficulty = 0;
			globals.s_tutorial = false;
			globals.s_chinese_version = false;
			TextsLibrary.s_texts[1] = "Checkpoint";
			gui_main_menu.s_initialized = false;
			GuiMainMenu.s_first_time = true;
			GuiMainMenu.s_last_rank = 0;
			GuiMainMenu.s_wait_for_orientation_change = false;
			GlobalEx.s_coop = false;
			QualityManager.s_screen_res_ratio_ix = 0;
			Missions.s_main_menu_loaded = false;
			Missions.s_mission_id = MissionId.BERLIN_2;
			Missions.s_mission_part = 1;
			// A fresh install's last played part (the menu loads it over what the process holds).
			Missions.s_last_played_arcade.SetMissionPart(MissionId.BERLIN_2, 1, eDifficulty.EASY);
			player_controller.s_plane_model_ix = 0;
			camera_movement.s_camera_transform = null;
			typeof(GuiPlaneSelection).GetField("s_saved_plane_taken", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			// The settings are read from the prefs once a run; the controls type is kept only there.
			typeof(gui_settings).GetField("s_loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
			player_controller.s_controlls_type = 0;
			GuiVictory.s_played_event = null;
			ChallengeManager.SetActiveChallenges(null);
			Time.timeScale = 1;
			// No billing carrier yet (the boot scene's billing system makes it, through the package
			// check) and nothing listening to the biller.
			typeof(BillingCarrierBase).GetField("s_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			foreach (string name in new[] { "onBillerReady", "onPurchaseCompleteEvent", "onPurchaseFailed", "onPurchaseDeferred", "onTransactionsRestored" })
				typeof(Unibiller).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		}

		/// <summary>
		/// Today's daily reward was seen: the main page stays up when the menu shows it.
		/// </summary>
		protected static void SeeTodaysReward()
		{
			CloudPrefsWrapper.SetInt("daily_reward_last_played_day_of_year", DateTime.Now.DayOfYear);
		}

		/// <summary>
		/// The boot scene behind the package check, today's daily reward seen: its loader brings up
		/// the menu and the player data.
		/// </summary>
		protected void Boot()
		{
			SeeTodaysReward();
			SceneRegistry.Register(Start.Scenes.BootSceneName, Start.Scenes.BuildBootBehindTheCheck);
			Application.LoadLevel(0);
			Engine.Run(30);
		}

		/// <summary>
		/// The player closes the game (the engine writes the prefs at the quit; after the package
		/// check's quit, what came behind it is written as well) and starts it again: its files
		/// stay, its objects and statics start afresh.
		/// </summary>
		protected void Restart()
		{
			if (!Engine.IsQuitRequested)
			{
				Application.Quit();
				Engine.Step();
			}
			else
				PlayerPrefs.Save();
			Engine.Reset();
			ResetStatics();
			Boot();
		}

		/// <summary>
		/// A click on the object at _path, then _frames frames (they run on behind a quit request).
		/// </summary>
		protected static void Click(string _path, int _frames = 2)
		{
			GameObject go = GameObject.Find(_path);
			Assert.True(go != null, _path);
			UICamera.Click(go);
			Frames(_frames);
		}

		/// <summary>
		/// From the main page to the map, the first story mission and its plane selection.
		/// </summary>
		protected static void OpenPlaneSelection()
		{
			Click("GMP_MAIN_MENU/play_button");
			Click("GMP_ARCADE_MAP/BERLIN_2_1");
			Click("map_panel/play_button");
		}

		/// <summary>
		/// From the main page to the first story mission of the map, its plane selection and on.
		/// </summary>
		protected static void PlayStoryMission()
		{
			OpenPlaneSelection();
			Click("GuiMainMenu/next_button");
		}

		/// <summary>
		/// One finger touches, moves or lifts (Ended) at a point of the screen for _frames frames;
		/// then it rests there, or is gone once lifted.
		/// </summary>
		protected static void Finger(TouchPhase _phase, float _x, float _y, int _frames = 1)
		{
			Touch touch = new Touch { fingerId = 0, phase = _phase, position = new Vector2(_x, _y) };
			Input.SetTouches(touch);
			Frames(_frames);
			touch.phase = TouchPhase.Stationary;
			if (_phase == TouchPhase.Ended)
				Input.SetTouches();
			else
				Input.SetTouches(touch);
		}

		/// <summary>
		/// Frames (each followed by _sleep_ms of real time, for the threads behind the stand-ins)
		/// until _done holds, at most _max_frames.
		/// </summary>
		protected static void RunUntil(Func<bool> _done, int _max_frames, int _sleep_ms = 0)
		{
			for (int i = 0; i < _max_frames && !_done(); i++)
			{
				Engine.Step();
				if (_sleep_ms > 0)
					Thread.Sleep(_sleep_ms);
			}
			Assert.True(_done());
		}

		protected static void AssertNoException()
		{
			Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception", StringComparison.Ordinal));
		}
	}
}
