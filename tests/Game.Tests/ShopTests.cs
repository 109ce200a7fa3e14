using System;
using CodeStage.AntiCheat.ObscuredTypes;
using Unibill;
using UnityEngine;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The shop, purchases and progress, in the start's scenes with the boot scene's billing system
	/// (BillingSystem and its items, Start.Scenes.BuildBoot): planes bought with coins or gems, the
	/// weapon shop, energy, a real-money purchase through Unibill, the daily reward, rank and XP, the
	/// redeem code entry. Prices and rewards come from game data stored on the game server the way
	/// the developers upload it; a player's earlier progress from the values the game stores.
	/// </summary>
	public class ShopTests : GameTest
	{
		/// <summary>
		/// The whole boot scene of the start, with its billing system: the package check logs
		/// "Error #159" and asks to quit, as it does on this host; the frames go on (Engine.Step), so
		/// what comes behind the check runs: the menu, then the player data.
		/// </summary>
		private static void BootThroughTheCheck()
		{
			Application.LoadLevel(0);
			Frames(40);
			Assert.Contains("Error #159", Engine.Log);
			Assert.True(Engine.IsQuitRequested);
			Assert.True(BillingSystem.s_instance != null);
			Assert.Equal(Missions.s_main_menu_scene_name, Application.loadedLevelName);
		}

		/// <summary>
		/// A billing item's game data (currency, price, one reward), stored on the server.
		/// </summary>
		private static void Sell(BillingItemType _item, CurrencyType _currency, int _price, RewardType _reward, int _amount, RewardType _also = RewardType.RT_NONE)
		{
			GameDataItem item = new GameDataItem();
			item.Key = _item.ToString();
			item.Values["Currency_Type"] = _currency.ToString();
			item.Values["Price"] = _price;
			item.Values["Description"] = _item.ToString();
			Reward reward = new Reward();
			reward.reward_type = _reward;
			reward.reward = _amount;
			reward.condition = 1;
			Reward also = new Reward();
			also.reward_type = _also;
			also.reward = 1;
			also.condition = 1;
			item.Values["Rewards"] = Reward.SerializeRewards(_also == RewardType.RT_NONE ? new[] { reward } : new[] { reward, also });
			GameDataWrapper.SaveItem("BillingItems", item);
		}

		/// <summary>
		/// A weapon's upgrade prices in the game data (from price_min to price_max over its tiers).
		/// </summary>
		private static void PriceWeapon(eSpecialWeaponType _weapon, int _price_min, int _price_max)
		{
			GameDataItem item = new GameDataItem();
			item.Key = _weapon.ToString();
			item.Values["price_min"] = _price_min;
			item.Values["price_max"] = _price_max;
			GameDataWrapper.SaveItem("PlayerInventory", item);
		}

		/// <summary>
		/// From the main page to the first mission's level, where the HUD's play button starts the
		/// flight.
		/// </summary>
		private static void PlayFirstMission()
		{
			PlayStoryMission();
			Frames(8);
			Assert.Equal(Missions.GetMissionInfo(MissionId.BERLIN_2).scene_filename, Application.loadedLevelName);
			Click("gui_plane_selection/play_button");
		}

		[Fact]
		public void PlanesAreBoughtWithEnoughCurrencyAndTheOwnedOneIsFlown()
		{
			Sell(BillingItemType.BIT_PLANE_P38, CurrencyType.CT_GEMS, 10, RewardType.RT_PLANE_P38, 1);
			Sell(BillingItemType.BIT_PLANE_P40_TIGER_SHARK, CurrencyType.CT_COINS, 1500, RewardType.RT_PLANE_P40_TIGER_SHARK, 1);
			SeeTodaysReward();
			BootThroughTheCheck();
			OpenPlaneSelection();
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);

			// 5 gems are too few for the P38.
			Click("GMP_PLANE_SELECTION/next_plane_button");
			Assert.Equal(PlayerPlaneType.PPT_P38, player_controller.s_instance.GetActivePlaneModel().plane_type);
			Assert.False(GameObject.Find("GuiMainMenu/next_button").GetComponent<UIButton>().isEnabled);
			Click("GMP_PLANE_SELECTION/buy_button");
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_GEMS, GuiMenuPage.s_active_page_type);
			Assert.Equal(5, PlayerInventory.GetGems());
			Assert.False(Reward.HasPersistentReward(RewardType.RT_PLANE_P38));

			// 2000 coins pay for the P40.
			Click("GuiMainMenu/back_button");
			Assert.Equal(eGuiMenuPageType.GMP_PLANE_SELECTION, GuiMenuPage.s_active_page_type);
			Click("GMP_PLANE_SELECTION/next_plane_button");
			Click("GMP_PLANE_SELECTION/buy_button");
			Assert.Equal(500, PlayerInventory.GetCoins());
			Assert.True(player_controller.s_instance.GetActivePlaneModel().IsPurchased());
			Assert.Equal(273, CloudPrefsWrapper.GetInt(RewardType.RT_PLANE_P40_TIGER_SHARK.ToString(), 0));
			Assert.True(GameObject.Find("GuiMainMenu/next_button").GetComponent<UIButton>().isEnabled);

			// The bought plane flies the mission and is remembered.
			Click("GuiMainMenu/next_button");
			Frames(8);
			Click("gui_plane_selection/play_button");
			Assert.Equal(PlayerPlaneType.PPT_P40_TIGER_SHARK, player_controller.s_instance.GetActivePlaneModel().plane_type);
			Assert.Equal(player_controller.s_plane_model_ix, PlayerPrefs.GetInt("last_selected_plane"));
			AssertNoException();
		}

		[Fact]
		public void AWeaponUpgradeBoughtInTheShopIsSavedAndFlownInTheNextMission()
		{
			PriceWeapon(eSpecialWeaponType.SW_CANNON_CORSAIR, 500, 1000);
			PriceWeapon(eSpecialWeaponType.SW_ROCKETS_CORSAIR, 300, 1100);
			// A player who has played (the weapon shop is open) and has had today's reward.
			PlayerPrefs.SetInt("played_first_mission", 1);
			SeeTodaysReward();
			BootThroughTheCheck();
			PlayerSpecialWeaponCannon cannon = (PlayerSpecialWeaponCannon)player_controller.s_instance.GetActivePlaneModel().weapons_main[0];
			Assert.Equal(0, cannon.upgrade);

			Click("GMP_MAIN_MENU/shop_button");
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_WEAPONS, GuiMenuPage.s_active_page_type);
			Assert.True(GameObject.Find("GMP_SHOP_WEAPONS/main_slot") != null);
			Click("GuiMainMenu/next_button");

			Assert.Equal(1, cannon.upgrade);
			Assert.Equal(1000, PlayerInventory.GetCoins());
			Assert.Equal(1, CloudPrefsWrapper.GetInt("plane_v10_SW_CANNON_CORSAIR_upgrade", 0));
			Assert.Equal(1000, CloudPrefsWrapper.GetInt("player_coins", 0));

			// The super weapon's slot sells one ammo of its kind, priced by the ammo held (1 of 5).
			Click("GMP_SHOP_WEAPONS/super_weapon_slot");
			Click("GuiMainMenu/next_button");
			Assert.Equal(2, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON));
			Assert.Equal(500, PlayerInventory.GetCoins());
			Assert.Equal(2, CloudPrefsWrapper.GetInt("plane_v10_SW_SUPER_CANNON_ammo", 0));
			// The next one (700) costs more than the coins left: the slot's buy button is greyed
			// and buys nothing.
			GameObject buy_button = GameObject.Find("GMP_SHOP_WEAPONS/super_weapon_slot/buy_button");
			Assert.False(buy_button.GetComponent<UIButton>().isEnabled);
			Assert.Equal(0.35f, buy_button.GetComponent<UISprite>().alpha, 2);
			Click("GMP_SHOP_WEAPONS/super_weapon_slot/buy_button");
			Assert.Equal(2, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON));
			Assert.Equal(500, PlayerInventory.GetCoins());

			// The next mission, past the tutorial (which fires no super weapon), flies both.
			Click("GuiMainMenu/back_button");
			Missions.UnlockAllMissionsDebug();
			PlayFirstMission();
			Frames(10);
			Assert.Equal(1, cannon.upgrade);
			Assert.True(cannon.weapons_list[1].IsInvoking("OnCannonFire"));
			Assert.False(cannon.weapons_list[0].IsInvoking("OnCannonFire"));
			Click("HUD/Camera/weapon_slot_1", 0);
			Assert.Equal(1, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON));
			Assert.True(player_controller.s_instance.GetActivePlaneModel().weapons_active[1].IsWeaponActive());

			// The ammo fired stays spent when the run ends and the game starts again.
			Click("HUD/Camera/pause_button", 3);
			Click("gui_pause_menu/exit_button", 10);
			Restart();
			Assert.Equal(1, PlayerInventory.s_instance.GetAmmo(eSpecialWeaponType.SW_SUPER_CANNON));
			AssertNoException();
		}

		[Fact]
		public void SidePlanesBoughtInTheShopFlyBehindInFormation2AndFireWithThePlayer()
		{
			// Past the first mission, the weapon shop sells the side planes for 1500 of the 2000 coins.
			PlayerPrefs.SetInt("played_first_mission", 1);
			Boot();
			Click("GMP_MAIN_MENU/shop_button");
			Click("GMP_SHOP_WEAPONS/side_planes_slot");
			Click("GuiMainMenu/next_button");
			Assert.Equal(500, PlayerInventory.GetCoins());
			Assert.Equal(0, CloudPrefsWrapper.GetInt("plane_v10_SW_DISCHARGE_upgrade", -1));

			// Still owned after a restart; formation 2 flies behind, formation 1 abreast.
			Restart();
			PlayerSpecialWeaponSidePlanes side_planes = player_controller.s_instance.GetActivePlaneModel().side_planes[0];
			Assert.Equal(0, side_planes.upgrade);
			Click("GMP_MAIN_MENU/shop_button");
			Click("side_planes_slot/formation_2_button");
			Assert.Equal(1, side_planes.GetSidePlanesFormation());
			Click("side_planes_slot/formation_1_button");
			Assert.Equal(0, side_planes.GetSidePlanesFormation());
			Click("side_planes_slot/formation_2_button");
			Click("GuiMainMenu/back_button");
			Missions.UnlockAllMissionsDebug();
			PlayFirstMission();
			Frames(40);
			// Both fly 13 to either side and 10 behind, and shoot.
			Transform player = player_controller.s_instance.GetPlayerTransform();
			SidePlane[] wingmen = { side_planes.side_plane_left, side_planes.side_plane_right };
			for (int i = 0; i < wingmen.Length; i++)
			{
				Vector3 offset = wingmen[i].transform.position - player.position;
				Assert.True(wingmen[i].gameObject.activeInHierarchy);
				Assert.Equal(i * 26 - 13, Vector3.Dot(offset, player.right), 1);
				Assert.Equal(-10, Vector3.Dot(offset, player.forward), 1);
				Assert.True(((PlayerSpecialWeaponCannon)wingmen[i].weapon_1).weapons_list[0].bullet_particle.particleCount > 0);
			}
			AssertNoException();
		}

		[Fact]
		public void EnergyRefillsWithTimeAndIsBoughtWithGems()
		{
			// Saved by an earlier run: 5 energy of 20, the last unit 25 minutes ago (a unit each 10
			// minutes), 60 gems, today's reward had.
			CloudPrefsWrapper.SetInt("player_energy", 5);
			CloudPrefsWrapper.SetString("player_energy_date_time", DateTime.Now.AddMinutes(-25).ToString());
			CloudPrefsWrapper.SetInt("player_gems", 60);
			SeeTodaysReward();
			BootThroughTheCheck();

			Assert.Equal(7, PlayerInventory.GetEnergy());
			Assert.Equal(7, CloudPrefsWrapper.GetInt("player_energy", 0));
			DateTime stamp = DateTime.Parse(CloudPrefsWrapper.GetString("player_energy_date_time", string.Empty));
			Assert.True(DateTime.Now - stamp < TimeSpan.FromMinutes(1));

			Click("GMP_MAIN_MENU/energy_button");
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_ENERGY, GuiMenuPage.s_active_page_type);
			Click("GMP_SHOP_ENERGY/energy_3x_button");
			Assert.Equal(10, PlayerInventory.GetEnergy());
			Click("GuiMainMenu/next_button");
			Assert.Equal(20, PlayerInventory.GetEnergy());
			Assert.Equal(10, PlayerInventory.GetGems());
			Assert.Equal(10, CloudPrefsWrapper.GetInt("player_gems", 0));
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			AssertNoException();
		}

		[Fact]
		public void ARealMoneyPurchaseComesBackUnpaidUnlessTheTestPays()
		{
			// A coins pack that also takes the ads away.
			Sell(BillingItemType.BIT_COINS_1, CurrencyType.CT_RMB, 99, RewardType.RT_COINS, 1000, RewardType.RT_NO_ADS);
			SeeTodaysReward();
			BootThroughTheCheck();
			Click("GMP_MAIN_MENU/coins_button");
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_COINS, GuiMenuPage.s_active_page_type);
			UILabel result = GameObject.Find("GuiMainMenu").GetComponent<GuiMainMenu>().gui_billing_dialog.result_label;

			// Nobody pays: the dialog tells so and nothing is granted.
			Click("GMP_SHOP_COINS/BIT_COINS_1");
			Assert.Contains("Unibill stand-in: purchase of BIT_COINS_1 failed (no store: nothing was paid)", Engine.Log);
			Assert.True(GuiBillingDialog.IsActive());
			Assert.Equal(Localization.Get("SID_Purchase_Failed"), result.text);
			Assert.Equal(2000, PlayerInventory.GetCoins());
			Assert.True(globals.HasAds());
			Frames(70);
			Assert.False(GuiBillingDialog.IsActive());

			// Paid (the test's own call): the coins are granted once, and the ads are gone.
			Unibiller.SucceedNextPurchase();
			Click("GMP_SHOP_COINS/BIT_COINS_1");
			Assert.Equal(Localization.Get("SID_Purchase_Successful"), result.text);
			Frames(70);
			Assert.Equal(3000, PlayerInventory.GetCoins());
			Assert.Equal(3000, CloudPrefsWrapper.GetInt("player_coins", 0));
			Assert.Null(BillingSystem.s_billing_item);
			Assert.False(globals.HasAds());
			AssertNoException();
		}

		[Fact]
		public void TheNextDaysRewardIsClaimedOnTheDailyRewardPage()
		{
			Sell(BillingItemType.BIT_DAILY_REWARD_4, CurrencyType.CT_COINS, 0, RewardType.RT_GEMS, 3);
			// The third day's reward was had yesterday.
			CloudPrefsWrapper.SetInt("daily_reward_day_sequence", 2);
			CloudPrefsWrapper.SetInt("daily_reward_last_played_day_of_year", DateTime.Now.AddDays(-1).DayOfYear);
			BootThroughTheCheck();
			Assert.Equal(3, PlayerInventory.s_daily_reward_day);
			Assert.Equal(3, CloudPrefsWrapper.GetInt("daily_reward_day_sequence", 0));
			Assert.Equal(DateTime.Now.DayOfYear, CloudPrefsWrapper.GetInt("daily_reward_last_played_day_of_year", 0));

			// The day's first main page opens the reward page.
			Assert.Equal(eGuiMenuPageType.GMP_SHOP_DAILY_REWARD, GuiMenuPage.s_active_page_type);
			Click("GuiMainMenu/next_button");
			Assert.Equal(8, PlayerInventory.GetGems());
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			AssertNoException();
		}

		[Fact]
		public void TheDailyRewardSequenceRestartsAfterAGap()
		{
			CloudPrefsWrapper.SetInt("daily_reward_day_sequence", 5);
			CloudPrefsWrapper.SetInt("daily_reward_last_played_day_of_year", DateTime.Now.AddDays(-3).DayOfYear);
			Assert.True(PlayerInventory.CheckDailyReward());
			Assert.Equal(0, PlayerInventory.s_daily_reward_day);
			Assert.Equal(0, CloudPrefsWrapper.GetInt("daily_reward_day_sequence", -1));
			// Once a day.
			Assert.False(PlayerInventory.CheckDailyReward());
		}

		[Fact]
		public void AStarOfTheMissionRaisesTheRankAndTheRankUpPagePaysItsReward()
		{
			// Almost rank 2 after earlier runs.
			ObscuredPrefs.SetFloat("player_xp", 1.99f);
			SeeTodaysReward();
			BootThroughTheCheck();
			Assert.Equal(1, PlayerInventory.GetRank());
			PlayFirstMission();

			player_controller.s_instance.OnBonusPickUp(eBonusType.BONUS_POINTS);
			Click("HUD/Camera/pause_button");
			Frames(3);
			Click("gui_pause_menu/exit_button");
			Frames(10);

			Assert.Equal(2, PlayerInventory.GetRank());
			Assert.True(ObscuredPrefs.GetFloat("player_xp", 0) >= 2);
			Assert.Equal(eGuiMenuPageType.GMP_RANK_LEVEL_UP, GuiMenuPage.s_active_page_type);
			// Rank 2 pays a gem; the energy is full.
			Assert.Equal(6, PlayerInventory.GetGems());
			Assert.Equal(PlayerInventory.GetMaxEnergy(), PlayerInventory.GetEnergy());
			Assert.Equal(2, GuiMainMenu.s_last_rank);
			AssertNoException();
		}

		[Fact]
		public void TheRedeemCodeEntryDoesNothingWhileRedeemCodesAreOff()
		{
			SeeTodaysReward();
			BootThroughTheCheck();
			Assert.False(BillingCarrierBase.GetInstance().IsRedeemCodeEnabled());
			Click("GMP_MAIN_MENU/redeem_code_button");
			Assert.False(GuiBillingDialog.IsActive());
			Assert.Equal(eGuiMenuPageType.GMP_MAIN_MENU, GuiMenuPage.s_active_page_type);
			AssertNoException();
		}
	}
}
