using System;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Playing the game in the start's scenes, behind the package check: choosing a mission part
	/// and a plane (a locked part only tells why), the last part opened by the part before it, and
	/// the tutorial mission's steps. The story mission's load, its victory (the best score kept)
	/// and game over, and the pause menu (button and key) are in LevelLoadingTests.
	/// </summary>
	public class PlayingTests : GameTest
	{
		[Fact]
		public void ALockedPartOnlyTellsWhyAndAnUnlockedOneLoadsWithThePlaneChosen()
		{
			Boot();
			Click("GMP_MAIN_MENU/play_button");
			// The map selects the last played part as it comes up.
			Engine.Run(5);
			Assert.Equal(MissionId.BERLIN_2, GuiMissionItem.GetSelected().mission_id);
			// The message panel wakes with the map and hides itself.
			GameObject info = GuiMissionInfoPage.s_instance.transform.parent.gameObject;
			Assert.False(info.activeSelf);

			// The map's play button is the one way on (the menu's next button is not on the map);
			// a locked part disables it.
			Assert.True(GameObject.Find("GuiMainMenu/next_button") == null);
			Click("GMP_ARCADE_MAP/BERLIN_2_2");
			Assert.True(info.activeInHierarchy);
			Assert.Equal(Localization.Get("SID_Locked_Mission"), GuiMissionInfoPage.s_instance.caption_label.text);
			Click("map_panel/play_button");
			Engine.Run(10);
			Assert.Equal(eGuiMenuPageType.GMP_ARCADE_MAP, GuiMenuPage.s_active_page_type);
			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Click("GMP_ARCADE_MAP/BERLIN_2_1");
			Assert.False(info.activeSelf);
			Click("map_panel/play_button");
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);
			Click("GMP_PLANE_SELECTION/next_plane_button");
			Click("GuiMainMenu/next_button");
			Engine.Run(8);

			Assert.Equal(Missions.GetMissionInfo(MissionId.BERLIN_2).scene_filename, Application.loadedLevelName);
			Assert.Equal(1, Missions.s_mission_part);
			Assert.Equal(1, player_controller.s_plane_model_ix);
			Click("gui_plane_selection/play_button");
			Assert.False(player_controller.s_paused);
			Assert.Equal(PlayerPlaneType.PPT_P38, player_controller.s_instance.GetActivePlaneModel().plane_type);

			// After a restart the menu's plane selection takes the chosen plane back.
			Restart();
			Assert.Equal(1, player_controller.s_plane_model_ix);
			Assert.Equal(PlayerPlaneType.PPT_P38, player_controller.s_instance.GetActivePlaneModel().plane_type);
			AssertNoException();
		}

		/// <summary>
		/// Opening the survival map selects survival: while it is locked its message shows at once
		/// and play stays on the map; once unlocked, play loads it.
		/// </summary>
		[Fact]
		public void TheSurvivalMapSelectsSurvivalWhichPlaysOnceUnlocked()
		{
			Boot();
			Click("GMP_MAIN_MENU/survival_button");
			Assert.Equal(Localization.Get("SID_Locked_Survival"), GuiMissionInfoPage.s_instance.caption_label.text);
			Assert.False(GameObject.Find("map_panel/play_button").GetComponent<UIButton>().isEnabled);
			Click("map_panel/play_button");
			Assert.Equal(eGuiMenuPageType.GMP_SURVIVAL_MAP, GuiMenuPage.s_active_page_type);
			Click("GuiMainMenu/back_button");

			Missions.UnlockAllMissionsDebug();
			Click("GMP_MAIN_MENU/survival_button");
			Assert.False(GuiMissionInfoPage.s_instance.transform.parent.gameObject.activeSelf);
			Click("map_panel/play_button");
			Click("GuiMainMenu/next_button", 10);
			Assert.Equal(Missions.GetMissionInfo(MissionId.SURVIVAL_JAPAN_1).scene_filename, Application.loadedLevelName);
			Assert.True(globals.IsSurvival());
			AssertNoException();
		}

		/// <summary>
		/// Winning the last part but one opens the last part of the campaign.
		/// </summary>
		[Fact]
		public void WinningTheLastPartButOneUnlocksTheLastPart()
		{
			Boot();
			// The saved progress of a player who has come as far as the last part but one.
			Missions.s_unlocked_arcade.SetMissionPart(MissionId.JAPAN_1, 1, eDifficulty.EASY);
			Missions.s_unlocked_arcade.SaveState();
			Click("GMP_MAIN_MENU/play_button");
			Engine.Run(5);
			Click("GMP_ARCADE_MAP/JAPAN_1_1");
			Click("map_panel/play_button");
			Click("GuiMainMenu/next_button");
			Engine.Run(8);
			Click("gui_plane_selection/play_button");
			GameObject.Find("mission_victory").SendMessage("OnRunEvent");
			Engine.Run(400);

			Assert.Equal(eGuiMenuPageType.GMP_ARCADE_VICTORY, GuiMenuPage.s_active_page_type);
			Assert.True(Missions.IsMissionPartUnlocked(MissionId.JAPAN_1, 2, (int)eDifficulty.EASY));
			Assert.Equal(2, Missions.s_mission_part);
			AssertNoException();
		}

		/// <summary>
		/// The first part is the tutorial: the level's triggers start its steps one after another,
		/// and the player's own actions end them.
		/// </summary>
		[Fact]
		public void TheTutorialMissionStepsThroughItsActionsAndIsSavedAsPlayed()
		{
			Boot();
			Click("GMP_MAIN_MENU/play_button");
			Engine.Run(5);
			Click("map_panel/play_button");
			Assert.Equal(0, PlayerPrefs.GetInt("played_first_mission", 0));
			Click("GuiMainMenu/next_button");
			Engine.Run(8);
			Assert.True(globals.s_tutorial);
			Assert.Equal(1, PlayerPrefs.GetInt("played_first_mission", 0));
			Click("gui_plane_selection/play_button");
			player_controller player = player_controller.s_instance;
			UILabel hint_label = GuiHud.s_instance.tutorial_label;

			// The finger move, with its hint: time slows down until the finger has moved.
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_FINGER_MOVE, 600);
			Engine.Run(40);
			Assert.Equal(0.01f, Time.timeScale);
			Assert.True(hint_label.gameObject.activeInHierarchy);
			TextID hint = (TextID)Array.IndexOf(TextsLibrary.s_texts, "Move airplane with finger");
			Assert.Equal(Localization.Get(hint.ToString()), hint_label.text);
			Finger(TouchPhase.Began, 640, 150, 2);
			Finger(TouchPhase.Moved, 900, 300, 2);
			Finger(TouchPhase.Ended, 900, 300, 2);
			// Time speeds up again over a second, then the hint fades out over another.
			Engine.Run(70);
			Assert.Equal(TutorialActionType.TA_NONE, player.GetTutorialAction());
			Assert.Equal(1f, Time.timeScale);
			Assert.False(hint_label.gameObject.activeInHierarchy);

			// The bomb: a tap drops it.
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_DROP_BOMB, 90);
			Engine.Run(40);
			Finger(TouchPhase.Began, 900, 300, 2);
			Finger(TouchPhase.Ended, 900, 300, 2);
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_NONE, 5);

			// The tail gunner and the super cannon: each step gives one ammo, its slot's tap ends it.
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER, 120);
			Engine.Run(40);
			Assert.Equal(1, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_TAIL_GUNNER));
			Click("HUD/Camera/weapon_slot_2", 0);
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_NONE, 5);
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_SUPER_CANON, 120);
			Engine.Run(40);
			Click("HUD/Camera/weapon_slot_1", 0);
			RunUntil(() => player.GetTutorialAction() == TutorialActionType.TA_NONE, 5);
			Assert.True(player.GetActivePlaneModel().weapons_active[1].IsWeaponActive());
			Engine.Run(45);
			Assert.Equal(1f, Time.timeScale);
			AssertNoException();
		}
	}
}
