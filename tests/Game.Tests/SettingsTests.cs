/*
 * Tests drive the booted game through named UI objects and simulated input, stepping the engine
 * frame by frame, then check static game state, PlayerPrefs and the lines in Engine.Log. Most
 * tests begin with Boot or OpenSettings, and Restart is used to prove that a choice outlives a new
 * start. GuiClick and GuiDrag act on immediate-mode GUI rectangles, turning their top-left
 * coordinates into mouse positions. Listen runs a loopback HTTP server so that analytics requests
 * can be read back. Tests that change StandInSettings restore them in finally blocks so that later
 * tests start from the usual values.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using VelvoNia;
using VelvoNia.Helpers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The settings page of the main menu and what hangs on it (resolution, frame rate, orientation,
	/// co-op, language, rating, credits, exit, debug), the pause menu's settings (gui_settings), ads,
	/// analytics and the connection check, in the start's scenes behind the package check.
	/// </summary>
	public class SettingsTests : GameTest
	{
		/// <summary>
		/// Boot has to come first, because the settings button only exists once the main menu is
		/// up.
		/// </summary>
		private void OpenSettings()
		{
			Boot();
			OpenSettingsPage();
		}

		private static void OpenSettingsPage()
		{
			Click("GMP_MAIN_MENU/settings_button");
			// Failing here keeps later clicks on GMP_SETTINGS paths from running against a page
			// that never opened.
			Assert.Equal(eGuiMenuPageType.GMP_SETTINGS, GuiMenuPage.s_active_page_type);
		}

		[Fact]
		public void ResolutionAndFrameRateChangeAndAreSaved()
		{
			OpenSettings();
			// The size is read before the click, so the expected size is three quarters of it,
			// truncated by the cast: 1920x1080 becomes 1440x810.
			int width = Screen.width;
			int height = Screen.height;

			Click("GMP_SETTINGS/resolution_button");
			Assert.Equal((int)(width * 0.75f), Screen.width);
			Assert.Equal((int)(height * 0.75f), Screen.height);
			Assert.Equal(1, PlayerPrefs.GetInt("s_screen_res_ratio_ix"));

			// Two clicks take the rate to 30 and then back to 60, and the stored pref has to match
			// the final value.
			Click("GMP_SETTINGS/fps_button");
			Assert.Equal(30, Application.targetFrameRate);
			Click("GMP_SETTINGS/fps_button");
			Assert.Equal(60, Application.targetFrameRate);
			Assert.Equal(60, PlayerPrefs.GetInt("s_screen_target_fps"));
			AssertNoException();
		}

		[Fact]
		public void CoopStaysOnWhenTheOrientationChangeReloadsTheMenu()
		{
			OpenSettings();
			GuiMainMenu menu = GuiMainMenu.s_instance;
			Click("GMP_SETTINGS/coop_toggle");
			Assert.True(GlobalEx.s_coop);

			// Changing the orientation reloads the menu, and the ten frames let that happen; a new
			// s_instance that differs from the saved one proves the reload.
			Click("GMP_SETTINGS/orientation_button");
			Engine.Run(10);
			Assert.True(GuiMainMenu.s_instance != null && GuiMainMenu.s_instance != menu);
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			Assert.Equal(ScreenOrientation.Portrait, Screen.orientation);
			Assert.True(Screen.width < Screen.height);
			Assert.True(GlobalEx.s_coop);
			// The new menu's toggle has to be built from GlobalEx.s_coop, which survived the
			// reload.
			Assert.True(GuiMainMenu.s_instance.coop_two_players_toggle.value);

			// Back to landscape: the performance warning, confirmed, reloads the menu again.
			menu = GuiMainMenu.s_instance;
			Click("GMP_MAIN_MENU/settings_button");
			Click("GMP_SETTINGS/orientation_button");
			// The warning reuses the level-locked message page with its ok button hidden, so
			// buy_itunes_button is what confirms it.
			Assert.Equal(eGuiMenuPageType.GMP_LEVEL_LOCKED, GuiMenuPage.s_active_page_type);
			Assert.Equal(Localization.Get("SID_Performance_Warning"), GuiMessagePage.s_instance.caption_label.text);
			Assert.False(GuiMessagePage.s_instance.ok_button.gameObject.activeSelf);
			Click("GMP_LEVEL_LOCKED/buy_itunes_button");
			Engine.Run(10);
			Assert.True(GuiMainMenu.s_instance != null && GuiMainMenu.s_instance != menu);
			Assert.True(Screen.width > Screen.height);
			AssertNoException();
		}

		[Fact]
		public void TheLanguagePageSwitchesTheLibrarysTextsAndTheChoiceOutlastsAnExit()
		{
			OpenSettings();
			// The coded_text values are the texts the Chinese choice should load, so the asserts
			// can tell which column is in use.
			TextsLibrary.s_instance.text_data_list = new[]
			{
				new TextData { english_text = "Checkpoint", coded_text = "[zh] Checkpoint" },
				new TextData { english_text = "Tap to start", coded_text = "[zh] Tap to start" },
			};
			Click("GMP_SETTINGS/language_button");
			Click("GMP_LANGUAGE_SELECTION/chinese_button");
			Assert.Equal("[zh] Checkpoint", TextsLibrary.s_texts[1]);
			Assert.Equal("[zh] Tap to start", TextsLibrary.LocalizeText("Tap to start"));

			// The choice holds after the game is left and started again.
			Click("GuiMainMenu/back_button");
			Click("GuiMainMenu/back_button");
			Click("GMP_MAIN_MENU/exit_button");
			Click("GuiMainMenu/next_button", 0);
			Assert.True(Engine.IsQuitRequested);
			Restart();
			// This holds only if Restart keeps the stored prefs that the language choice wrote.
			Assert.True(globals.s_chinese_version);
			// The game is already running after Restart, so only the page is opened; OpenSettings
			// would boot again.
			OpenSettingsPage();
			Click("GMP_SETTINGS/language_button");
			Click("GMP_LANGUAGE_SELECTION/english_button");
			Assert.Equal("Checkpoint", TextsLibrary.s_texts[1]);
			Assert.Equal("Tap to start", TextsLibrary.LocalizeText("Tap to start"));
			AssertNoException();
		}

		[Fact]
		public void RatingOpensTheStorePageAndIsRemembered()
		{
			// The settings were opened 9 times before: the 10th asks for a rating.
			CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.SetInt("rate_this_app_shown_cnt", 9);
			OpenSettings();
			Click("GMP_SETTINGS/rate_button");
			Engine.Run(10);
			// Engine.Log records the OpenURL call, which carries the market scheme and the app's
			// bundle identifier.
			Assert.Contains("Application.OpenURL: market://details?id=" + Application.bundleIdentifier, Engine.Log);
			Assert.Equal(1, CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs.GetInt("rate_this_app_done", 0));
			Assert.False(GameObject.Find("GMP_SETTINGS").transform.Find("rate_button").gameObject.activeSelf);
			// Also after a restart.
			Restart();
			OpenSettingsPage();
			Assert.False(GameObject.Find("GMP_SETTINGS").transform.Find("rate_button").gameObject.activeSelf);
			AssertNoException();
		}

		[Fact]
		public void CreditsReturnToTheMainMenu()
		{
			OpenSettings();
			Click("GMP_SETTINGS/credits_button");
			Engine.Run(20);
			Assert.True(GuiCredits.FindObjectOfType(typeof(GuiCredits)) != null);
			// Escape is held for exactly one frame, so the credits see one press; the ten frames
			// after it let the menu scene load.
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
			Engine.Run(10);
			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			AssertNoException();
		}

		[Fact]
		public void TheMenuAsksForABannerThatTheAdsStandInDoesNotHave()
		{
			Boot();
			// The menu needs these frames to reach its banner request before the log line can be
			// there.
			Engine.Run(40);
			Assert.Contains("AdsUtils: no banner available", Engine.Log);
			AssertNoException();
		}

		/// <summary>
		/// A left click at the middle of a rectangle of the immediate-mode GUI (origin top left).
		/// </summary>
		private static void GuiClick(Rect _rect)
		{
			// Input's y axis starts at the bottom, so y is flipped: a rect at y 240, height 50, on
			// a 1080-high screen gets mouse y 1080 - 240 - 25 = 815.
			Input.SetMousePosition(new Vector3(_rect.x + _rect.width / 2, Screen.height - _rect.y - _rect.height / 2, 0));
			Input.SetMouseButton(0, true);
			// The press lasts one frame, and the two frames after the release let the GUI handle
			// the click.
			Engine.Step();
			Input.SetMouseButton(0, false);
			Engine.Run(2);
		}

		/// <summary>
		/// A slider dragged to a share of its length.
		/// </summary>
		private static void GuiDrag(Rect _rect, float _share)
		{
			// The pointer lands at the share along the width: x 130, width 170, share 0.25 gives x
			// 172.5.
			Input.SetMousePosition(new Vector3(_rect.x + _share * _rect.width, Screen.height - _rect.y - _rect.height / 2, 0));
			Input.SetMouseButton(0, true);
			// Holding the button for two frames gives the slider time to follow the pointer before
			// the release.
			Engine.Run(2);
			Input.SetMouseButton(0, false);
			Engine.Run(2);
		}

		[Fact]
		public void ThePauseMenusSettingsChangeSoundMusicAndControlsAndKeepThem()
		{
			Boot();
			PlayStoryMission();
			Engine.Run(8);
			Click("gui_plane_selection/play_button");
			Engine.Run(20);
			Assert.False(player_controller.s_paused);

			// A HUD that leaves the pause menu to the player's own (drawn) pause menu.
			GuiHud.s_instance.gui_pause_menu.use_ngui = false;
			Input.SetKey(KeyCode.Escape, true);
			Engine.Step();
			Input.SetKey(KeyCode.Escape, false);
			Engine.Run(20);
			Assert.True(player_controller.s_paused);
			GuiClick(PlatformUtils.GuiRect(50, 240, 220, 50));

			// The type is saved before the clicks so the assert can show that the click at the
			// third rect changed it.
			int controls = player_controller.s_controlls_type;
			GuiDrag(PlatformUtils.GuiRect(130, 140, 170, 30), 0.25f);
			GuiDrag(PlatformUtils.GuiRect(130, 180, 170, 30), 0.5f);
			GuiClick(PlatformUtils.GuiRect(20, 290, 135, 40));
			// A tolerance of two decimals is used because slider values come from pixel positions.
			Assert.Equal(0.25f, gui_settings.GetMusicVolume(), 2);
			Assert.Equal(0.5f, AudioListener.volume, 2);
			Assert.NotEqual(controls, player_controller.s_controlls_type);
			Assert.Equal(0.25f, PlayerPrefs.GetFloat("music_volume"), 2);
			Assert.Equal(0.5f, PlayerPrefs.GetFloat("sound_volume"), 2);
			Assert.Equal(player_controller.s_controlls_type, PlayerPrefs.GetInt("controlls_type"));

			// Back to the pause page, and resume.
			GuiClick(PlatformUtils.GuiRect(165, 335, 135, 40));
			GuiClick(PlatformUtils.GuiRect(50, 130, 220, 50));
			Engine.Run(20);
			Assert.False(player_controller.s_paused);
			// Resuming has to bring timeScale back to 1, or the game would stay frozen.
			Assert.Equal(1f, Time.timeScale);
			AssertNoException();
		}

		/// <summary>
		/// A plain HTTP listener on this machine: every request line that comes in, answered 200.
		/// </summary>
		private static TcpListener Listen(ConcurrentQueue<string> _requests)
		{
			// Port 0 lets the system choose a free port, which the test reads back from
			// LocalEndpoint.
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// The loop ends when listener.Stop makes the pending accept throw; the empty catch
			// lets the task end quietly.
			Task.Run(async () =>
			{
				try
				{
					while (true)
					{
						using (TcpClient client = await listener.AcceptTcpClientAsync())
						{
							NetworkStream stream = client.GetStream();
							byte[] buffer = new byte[8192];
							// One read is taken for the whole request, so only the request line at
							// its start matters.
							int n = await stream.ReadAsync(buffer, 0, buffer.Length);
							string request = Encoding.ASCII.GetString(buffer, 0, n);
							// Only the request line is kept; without a '\r', IndexOf gives -1 and
							// Math.Max turns that into an empty string.
							_requests.Enqueue(request.Substring(0, Math.Max(0, request.IndexOf('\r'))));
							// Content-Length 0 and Connection: close let the client finish without
							// waiting for a body.
							byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
							await stream.WriteAsync(answer, 0, answer.Length);
						}
					}
				}
				catch (Exception)
				{
				}
			});
			return listener;
		}

		[Fact]
		public void AMissionsStartEventArrivesAtTheAnalyticsHost()
		{
			ConcurrentQueue<string> requests = new ConcurrentQueue<string>();
			TcpListener listener = Listen(requests);
			// Requests meant for the analytics host are sent to the local listener's port instead.
			StandInSettings.Hosts["www.google-analytics.com"] = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
			try
			{
				Boot();
				PlayStoryMission();
				// The event's fields as the engine sends them (the mission's name escaped).
				string fields = "&t=event&ec=Mission&ea=" + Uri.EscapeDataString("Mission_" + globals.GetMissionName()) + "&el=Start&ev=1 ";
				// The listener answers on another thread, so the engine is stepped and the test
				// sleeps 10 ms, up to 100 times, until the request shows up.
				for (int i = 0; i < 100 && !requests.Any(r => r.Contains(fields)); i++)
				{
					Engine.Step();
					System.Threading.Thread.Sleep(10);
				}
				// Assert.Single also proves the event was sent exactly once.
				string request = Assert.Single(requests, r => r.Contains(fields));
				Assert.StartsWith("GET /collect?", request);
				Assert.Contains("&aid=" + Application.bundleIdentifier + "&", request);
				Assert.Contains("&cid=" + PlatformUtils.GetDeviceID() + "&", request);
			}
			finally
			{
				// The finally block restores the host map and stops the listener even when an
				// assert fails.
				StandInSettings.Hosts.Remove("www.google-analytics.com");
				listener.Stop();
			}
			AssertNoException();
		}

		[Fact]
		public void AfterBeingOfflineTheConnectionCheckTellsTheMissionsOfTheReconnect()
		{
			// The value is saved first so that the finally block can put it back.
			NetworkReachability reachability = StandInSettings.Reachability;
			try
			{
				// The first check finds no network; the next comes 5 s later.
				StandInSettings.Reachability = NetworkReachability.NotReachable;
				Boot();
				Assert.False(ConnectionChecker.Connected);
				Assert.DoesNotContain("OnConnectionReconnected event fired", Engine.Log);

				StandInSettings.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
				RunUntil(() => ConnectionChecker.Connected, 400, 1);
				// The index is taken so that the next assert only looks at log lines written after
				// the reconnect.
				int fired = Engine.Log.IndexOf("OnConnectionReconnected event fired");
				Assert.True(fired >= 0);
				// Missions.OnInternetReconnect takes the game data again (no part has an item).
				Assert.Contains(Engine.Log.GetRange(fired, Engine.Log.Count - fired), l => l.EndsWith(" ... item is null"));
				// The game data check that it started ends (its state outlives the engine's reset).
				Engine.Run(2);
			}
			finally
			{
				StandInSettings.Reachability = reachability;
			}
			AssertNoException();
		}

		[Fact]
		public void TheMenusOtherButtonsDoTheirWork()
		{
			Boot();
			// The survival button also refreshes the menu, a frame after the click.
			GameObject mission_achievements = GuiMainMenu.s_instance.gui_achievements_for_mission.gameObject;
			// The object is switched off first, so finding it active afterwards proves the refresh
			// ran.
			mission_achievements.SetActive(false);
			Click("GMP_MAIN_MENU/survival_button");
			Assert.True(mission_achievements.activeSelf);
			Click("GuiMainMenu/back_button");

			// ShowModal opens the buy page directly, without a locked level.
			GuiMessagePage.s_instance.ShowModal("Full version", "Buy it", MessagePageType.MPT_BUY);
			Click("GMP_LEVEL_LOCKED/buy_full_version_button");
			Assert.Contains("Application.OpenURL: " + globals.s_aa2_full_version_link, Engine.Log);
			Click("GuiMainMenu/back_button");

			// A claimed real-model prize opens its contact page, whose button saves the order.
			new Reward { reward_type = RewardType.RT_PLANE_REAL_MODEL_1 }.ClaimReward();
			Click("GMP_SHOP_EVENT_PLAYER_CONTACT/saved_order_button");
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_EVENT_CONTACT_APPROVED, GuiMenuPage.s_active_page_type);
			Click("GuiMainMenu/back_button");
			Click("GuiMainMenu/back_button");

			// More games asks the billing carrier: here its package check.
			Assert.DoesNotContain("Error #159", Engine.Log);
			Click("GMP_MAIN_MENU/more_games_button");
			Assert.Contains("Error #159", Engine.Log);

			OpenSettingsPage();
			Click("GMP_SETTINGS/coop_two_players_button");
			// The two buttons set coop on and off directly, unlike the toggle.
			Assert.True(GlobalEx.s_coop);
			Click("GMP_SETTINGS/coop_single_player_button");
			Assert.False(GlobalEx.s_coop);
			Click("GMP_SETTINGS/notifications_button");
			// The package: URI, built from the bundle identifier, is how the app's notification
			// settings get opened.
			Assert.Contains("Application.OpenURL: package:" + Application.bundleIdentifier, Engine.Log);
			Click("GMP_SETTINGS/tutorial_button", 1);
			Assert.True(globals.s_tutorial);
			// The tutorial starts by going through the loading screen scene.
			Assert.EndsWith("Loading_Screen", Application.loadedLevelName);
			AssertNoException();
		}

		[Fact]
		public void TheDebugPageAndButtonsStayOffOutsideADebugBuild()
		{
			OpenSettings();
			Assert.False(globals.s_debug);
			Transform debug = GameObject.Find("GMP_SETTINGS").transform.Find("debug");
			// A build without debug keeps the debug child of the settings page switched off.
			Assert.False(debug.gameObject.activeSelf);
			AssertNoException();
		}
	}
}
