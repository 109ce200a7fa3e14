using System.Collections.Generic;
using UnityEngine;
using VelvoNia.Helpers;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Playing the game in the start's scenes, behind the package check: flying and fighting a
	/// mission with the finger, survival's waves and what a run saves, and the revive page at game
	/// over.
	/// </summary>
	public class FlightTests : GameTest
	{
		/// <summary>
		/// Boots behind the package check and plays a mission of the map (past the tutorial) up to
		/// the start of the flight.
		/// </summary>
		private void Fly(string _map, string _mission)
		{
			Boot();
			Missions.UnlockAllMissionsDebug();
			Click(_map);
			Click(_mission);
			Click("map_panel/play_button");
			Click("GuiMainMenu/next_button", 10);
			Click("gui_plane_selection/play_button");
			Assert.False(player_controller.s_paused);
		}

		[Fact]
		public void ThePlaneFollowsTheInputTakesHitsShootsTheWavesDownAndCollectsCoins()
		{
			Fly("GMP_MAIN_MENU/play_button", "GMP_ARCADE_MAP/BERLIN_2_1");
			player_controller player = player_controller.s_instance;
			PlayerPlaneModel plane = player.GetActivePlaneModel();
			ParticleEmitter cannon_bullets = plane.weapons_main[0].GetComponentInChildren<ParticleEmitter>();
			int coins = PlayerInventory.GetCoins();

			// With touch controls and no finger the plane rests where steering starts, the finger's
			// offset (a tenth of the height) above it; it follows the keys (read through InputMy),
			// then the finger: to the middle, then to the right.
			Engine.Run(15);
			Assert.Equal(new Vector3(Screen.width * 0.5f, Screen.height * 0.2f + Screen.height * 0.1f, 0), player.GetScreenPos());
			// Past the tutorial, the level's tutorial steps are off.
			Assert.True(GameObject.Find("triggers/tutorial") == null);
			float start_x = player_controller.s_player_pos.x;
			Input.SetAxis("Horizontal", 1);
			Engine.Run(15);
			Input.SetAxis("Horizontal", 0);
			Assert.True(player_controller.s_player_pos.x > start_x + 10);
			Finger(TouchPhase.Began, Screen.width * 0.5f, Screen.height * 0.2f);
			Engine.Run(10);
			float middle_x = player_controller.s_player_pos.x;
			Finger(TouchPhase.Moved, Screen.width * 0.7f, Screen.height * 0.2f);
			Engine.Run(10);
			Assert.True(player_controller.s_player_pos.x > middle_x + 10);
			Assert.Equal(0, EnemyManager.GetInstance().GetActiveEnemyCnt());

			// Out of their way, the plane is hit by the shots of the first wave, which comes as the
			// camera passes its trigger.
			RunUntil(() => player.health < 100, 400);
			Assert.True(camera_movement.s_camera_pos.z > GameObject.Find("attack_01").transform.position.z);
			Assert.True(EnemyManager.GetInstance().GetActiveEnemyCnt() > 0);
			Assert.True(cannon_bullets.particleCount > 0);
			// In their way, the cannon shoots the planes down; the first leaves coins on the way,
			// which the plane picks up.
			Finger(TouchPhase.Moved, Screen.width * 0.5f, Screen.height * 0.2f);
			RunUntil(() => PlayerInventory.GetCoins() > coins, 300);
			int kills = Stats.GetLevelStats().GetValue(eEnemyType.ENEMY);
			Assert.True(kills > 0);
			Assert.True(globals.GetPlayerScore() >= 10 * kills);

			// The super weapon's slot fires its rockets for its time, for one ammo.
			int ammo = PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON);
			Click("HUD/Camera/weapon_slot_1", 0);
			Assert.Equal(ammo - 1, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON));
			RunUntil(() => BulletSet.s_instance.bullet_rocket.GetComponentsInChildren<bullet>().Length > 0, 45);
			RunUntil(() => !plane.weapons_active[1].IsWeaponActive(), 120);
			AssertNoException();
		}

		[Fact]
		public void SurvivalSendsItsGroupsInOrderAndSavesTheBestScoreAndDistance()
		{
			Fly("GMP_MAIN_MENU/survival_button", "GMP_SURVIVAL_MAP/SURVIVAL_JAPAN_1_1");
			Assert.True(globals.IsSurvival());
			Assert.Equal(Missions.GetMissionInfo(MissionId.SURVIVAL_JAPAN_1).scene_filename, Application.loadedLevelName);
			Finger(TouchPhase.Began, Screen.width * 0.5f, Screen.height * 0.2f);

			// The groups take turns in their name order, each sending its attacks for its time; the
			// plane shoots their planes down.
			List<string> groups = new List<string>();
			RunUntil(() =>
			{
				string group = GameplaySurvival.s_instance.GetGroupName();
				if (groups.Count == 0 || groups[groups.Count - 1] != group)
					groups.Add(group);
				return groups.Count == 3;
			}, 600);
			Assert.Equal(new[] { "01_group", "02_group", "01_group" }, groups);
			int score = globals.GetPlayerScore();
			int distance = globals.GetTraveledDistance();
			Assert.True(score > 0);
			Assert.True(distance > 0);

			// Left through the pause menu, the run's score is the best one and its distance the
			// longest.
			Click("HUD/Camera/pause_button", 3);
			Click("gui_pause_menu/exit_button", 10);
			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
			Assert.Equal(score, ScorePrefs.GetInt(ScoreTypes.SURVIVAL, 0));
			Assert.Equal(distance, CloudPrefsWrapper.GetInt("s_max_distance_survival", 0));
			AssertNoException();
		}

		[Fact]
		public void AtGameOverTheRevivePageSellsALifeSendsToTheShopOrTimesOut()
		{
			Fly("GMP_MAIN_MENU/play_button", "GMP_ARCADE_MAP/BERLIN_2_1");
			player_controller player = player_controller.s_instance;
			GuiRevive revive = GuiHud.s_instance.gui_revive;
			int gems = PlayerInventory.GetGems();

			// Shot down on the last life, the plane falls; then the world stops and the revive page
			// offers a life for its price.
			player.OnDamage(100000);
			RunUntil(() => revive.gameObject.activeSelf, 120);
			Assert.Equal(0f, Time.timeScale);
			int price = PlayerInventory.GetRevivePrice();
			Assert.Equal(price.ToString(), revive.revive_label_1.text);
			Assert.True(price > 0 && price <= gems);
			// Paid from the player's gems, the plane flies on.
			Click("HUD/Camera/gui_revive/revive_button", 0);
			Assert.False(revive.gameObject.activeSelf);
			Assert.True(player.IsAlive());
			Assert.Equal(gems - price, PlayerInventory.GetGems());
			Assert.Equal(1f, Time.timeScale);
			Engine.Run(10);

			// The next life costs more than the gems left: the page opens the shop and waits.
			player.OnDamage(100000);
			RunUntil(() => revive.gameObject.activeSelf, 120);
			Assert.True(PlayerInventory.GetRevivePrice() > PlayerInventory.GetGems());
			Click("HUD/Camera/gui_revive/revive_button", 0);
			Assert.True(GuiHud.s_instance.iap_shop_dialog.activeSelf);
			Engine.Run(200);
			Assert.True(revive.gameObject.activeSelf);
			Assert.False(player.IsAlive());

			// Back from the shop, its countdown runs out and the game ends on the game over page.
			Click("HUD/Camera/iap_shop/back_button", 0);
			Assert.False(GuiHud.s_instance.iap_shop_dialog.activeSelf);
			RunUntil(() => Application.loadedLevelName == Missions.s_main_menu_scene_name, 200);
			Engine.Run(3);
			Assert.Equal(eGuiMenuPageType.GMP_GAME_OVER, GuiMenuPage.s_active_page_type);
			AssertNoException();
		}
	}
}
