using System;
using System.Collections.Generic;
using UnityEngine;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The main menu (Missions.s_main_menu_scene_name): the kept objects of the boot scene that
		/// the menu needs (missions, framework, achievements; the first of each wins), a globals
		/// object, the menu music (found by its name "Music_Menu"), the main events list (GuiEvents,
		/// main_instance) and under the UI camera the GuiMainMenu with one GuiMenuPage a page type
		/// and the screens the pages show.
		/// </summary>
		public static void BuildMainMenu()
		{
			EnsureFramework();
			SceneObjects scene = new SceneObjects();
			AddMissions(scene);
			AddAchievements(scene);
			SceneObjects.Add<globals>(scene.Root("globals"));
			SceneObjects.Add<AudioSource>(scene.Root("Music_Menu")).playOnAwake = false;

			// The events list: its first GuiEventDetails child is the template of the event items,
			// with the buttons to take part in and play its event, to show its leaderboard and its
			// details, to claim its reward once it has ended, and its rank; the "no internet" panel.
			GameObject events = scene.Root("Events");
			GuiEvents gui_events = SceneObjects.Add<GuiEvents>(events);
			gui_events.main_instance = true;
			GuiEventDetails event_item = SceneObjects.Child<GuiEventDetails>("event_item", events);
			event_item.participate_button = Button("participate_button", event_item.gameObject, event_item, "OnParticipate").gameObject;
			event_item.play_button = Button("play_button", event_item.gameObject, event_item, "OnPlayEvent").gameObject;
			Button("leaderboard_button", event_item.gameObject, event_item, "OnShowLeaderboards");
			Button("details_button", event_item.gameObject, event_item, "OnShowDetails");
			event_item.claim_reward_button = Button("claim_reward_button", event_item.gameObject, event_item, "OnClaimReward").gameObject;
			event_item.gui_rank_label = SceneObjects.Child<UILabel>("rank", event_item.gameObject);
			gui_events.internetErrorPage = SceneObjects.Child<VelvoNia.UIParts.InternetErrorGUI>("internet_error", events, false);

			GameObject ui_root = scene.Root("UI Root");
			GameObject camera = SceneObjects.Child("Camera", ui_root);
			SceneObjects.Add<Camera>(camera);
			SceneObjects.Add<UICamera>(camera);

			GameObject menu = SceneObjects.Child("GuiMainMenu", camera);
			GuiMainMenu main_menu = SceneObjects.Add<GuiMainMenu>(menu);
			main_menu.m_next_button_root = MenuButton("next_button", menu, eGuiMenuPageType.GMP_SPECIAL_NEXT);
			main_menu.m_back_button_root = MenuButton("back_button", menu, eGuiMenuPageType.GMP_SPECIAL_BACK);
			main_menu.gui_billing_dialog = SceneObjects.Child<GuiBillingDialog>("billing_dialog", menu, false);
			main_menu.gui_billing_dialog.result_label = SceneObjects.Child<UILabel>("result", main_menu.gui_billing_dialog.gameObject);
			main_menu.gui_achievements_for_mission = SceneObjects.Child<GuiAchievementsForMission>("achievements_for_mission", menu);
			main_menu.gui_tutorial = MenuTutorial(menu);

			Dictionary<eGuiMenuPageType, GuiMenuPage> pages = new Dictionary<eGuiMenuPageType, GuiMenuPage>();
			foreach (eGuiMenuPageType type in Enum.GetValues(typeof(eGuiMenuPageType)))
			{
				if (type == eGuiMenuPageType.GMP_NONE || type.ToString().StartsWith("GMP_SPECIAL_", StringComparison.Ordinal))
					continue;
				pages[type] = MenuPage(menu, type);
			}

			// The main page, the one page shown when the menu wakes: its play button goes on to the
			// campaign map, the others open the survival map, the events, the shops, the settings,
			// the energy refill, the redeem code, the friends page (achievements, leaderboards), the
			// high scores, more games and the exit page; the survival button also refreshes the menu.
			GameObject main_page = pages[eGuiMenuPageType.GMP_MAIN_MENU].gameObject;
			MenuButton("play_button", main_page, eGuiMenuPageType.GMP_SPECIAL_NEXT);
			// The survival button's page opens first (its GuiMenuButton before its UIButton), so the
			// survival item that its click selects below shows its message on the open map.
			GameObject survival_button = SceneObjects.Child("survival_button", main_page);
			SceneObjects.Add<BoxCollider>(survival_button);
			SceneObjects.Add<GuiMenuButton>(survival_button).activate_page_type = eGuiMenuPageType.GMP_SURVIVAL_MAP;
			main_menu.gui_survival_button = SceneObjects.Add<UIButton>(survival_button);
			main_menu.gui_survival_button.onClick.Add(new EventDelegate(main_menu, "OnSurvivalSelected"));
			main_menu.gui_event_button = MenuButton("events_button", main_page, eGuiMenuPageType.GMP_EVENTS).GetComponent<UIButton>();
			main_menu.shop_button_root = MenuButton("shop_button", main_page, eGuiMenuPageType.GMP_SHOP_WEAPONS);
			main_menu.gui_coins_shop_button = MenuButton("coins_button", main_page, eGuiMenuPageType.GMP_SHOP_COINS).GetComponent<UIButton>();
			main_menu.gui_gems_shop_button = MenuButton("gems_button", main_page, eGuiMenuPageType.GMP_SHOP_GEMS).GetComponent<UIButton>();
			MenuButton("settings_button", main_page, eGuiMenuPageType.GMP_SETTINGS);
			MenuButton("energy_button", main_page, eGuiMenuPageType.GMP_SHOP_ENERGY);
			MenuButton("redeem_code_button", main_page, eGuiMenuPageType.GMP_SPECIAL_REDEEM_CODE);
			MenuButton("friends_button", main_page, eGuiMenuPageType.GMP_FRIENDS);
			Button("high_score_button", main_page, main_menu, "OnShowHighScore");
			Button("more_games_button", main_page, main_menu, "OnShowMoreGames");
			MenuButton("exit_button", main_page, eGuiMenuPageType.GMP_EXIT_GAME);
			main_page.SetActive(true);
			pages[eGuiMenuPageType.GMP_MAIN_MENU].next_page_type = eGuiMenuPageType.GMP_ARCADE_MAP;

			// The campaign map: one mission item a part of the campaign.
			GameObject map = pages[eGuiMenuPageType.GMP_ARCADE_MAP].gameObject;
			foreach (FixScoreInfo part in Missions.s_fix_score_info_list)
				MissionItem(map, part.mission_id, part.mission_part);
			// What both maps show with them (their next page is none: the menu's next button is
			// hidden there): the play button, the one way on to the plane selection, which loads
			// the mission - a locked part disables it (EnableNextButtonOnMap) -, and the message a
			// locked part shows (GuiMissionInfoPage): its panel shows and hides it.
			GameObject map_panel = SceneObjects.Child("map_panel", menu, false);
			pages[eGuiMenuPageType.GMP_ARCADE_MAP].activate_other = map_panel;
			pages[eGuiMenuPageType.GMP_SURVIVAL_MAP].activate_other = map_panel;
			main_menu.m_next_button_on_map = MenuButton("play_button", map_panel, eGuiMenuPageType.GMP_PLANE_SELECTION);
			GuiMissionInfoPage info = SceneObjects.Child<GuiMissionInfoPage>("info", SceneObjects.Child("mission_info", map_panel));
			info.caption_label = SceneObjects.Child<UILabel>("caption", info.gameObject);
			info.message_label = SceneObjects.Child<UILabel>("message", info.gameObject);
			info.update_button = Button("update_button", info.gameObject, info, "OnUpdateClick");
			// The events' islands on the map (GuiEvents' island mode, waking with the map): the hidden
			// island that it copies for each event, with its challenger's photo and its lock overlay
			// (whose button tells that the event is locked in the free version); the button that
			// selects the newest event after the one selected (which the main events list holds).
			GuiEvents islands = SceneObjects.Child<GuiEvents>("events", map);
			islands.main_instance = false;
			islands.mission_item_template = SceneObjects.Child("event_island", islands.gameObject, false);
			SceneObjects.Add<BoxCollider>(islands.mission_item_template);
			GuiMissionItem island = SceneObjects.Add<GuiMissionItem>(islands.mission_item_template);
			island.mission_locked_ui_root = SceneObjects.Child("locked", islands.mission_item_template);
			Button("challenger_photo", islands.mission_item_template, island, "OnChallengerPhotoClick");
			Button("full_version_button", island.mission_locked_ui_root, island, "OnFullVersionEventLockClicked");
			Button("newest_event_button", map, gui_events, "OnSelectNewestEvent");

			// The survival map lies on the campaign map, which it opens as its parent: the menu's
			// mission items (the campaign map's) hold the survival item too.
			GameObject survival_map = pages[eGuiMenuPageType.GMP_SURVIVAL_MAP].gameObject;
			survival_map.transform.parent = map.transform;
			pages[eGuiMenuPageType.GMP_SURVIVAL_MAP].activate_parent = true;
			// Opening the survival map selects its item, as GuiEvents.SelectEvent(string.Empty) does.
			GuiMissionItem survival_item = MissionItem(survival_map, MissionId.SURVIVAL_JAPAN_1, 1);
			main_menu.gui_survival_button.onClick.Add(new EventDelegate(survival_item, "OnClick"));

			// The events list's template is also the details of the event selected on the map
			// (events_bottom_panel), whose rank the map's rank button asks for through the event
			// islands (each with its GuiEventDetails).
			main_menu.events_bottom_panel = event_item;
			SceneObjects.Add<GuiEventDetails>(islands.mission_item_template);
			Button("rank_button", map, event_item, "OnRankDetailSelected");

			pages[eGuiMenuPageType.GMP_EVENT_DETAILS].next_page_type = eGuiMenuPageType.GMP_PLANE_SELECTION;
			pages[eGuiMenuPageType.GMP_PLANE_SELECTION].next_page_type = eGuiMenuPageType.GMP_SPECIAL_LOAD_MISSION;
			// The plane selection: the next plane and buy buttons.
			GameObject plane_page = pages[eGuiMenuPageType.GMP_PLANE_SELECTION].gameObject;
			GuiPlaneSelection plane_selection = SceneObjects.Add<GuiPlaneSelection>(plane_page);
			Button("next_plane_button", plane_page, plane_selection, "OnNextPlane");
			plane_selection.buy_button_root = MenuButton("buy_button", plane_page, eGuiMenuPageType.GMP_SPECIAL_BUY_ITEM);

			// The result pages.
			SceneObjects.Add<GuiVictory>(pages[eGuiMenuPageType.GMP_ARCADE_VICTORY].gameObject);
			SceneObjects.Add<GuiVictory>(pages[eGuiMenuPageType.GMP_GAME_OVER].gameObject);
			SceneObjects.Add<GuiVictory>(pages[eGuiMenuPageType.GMP_SURVIVAL_VICTORY].gameObject);
			SceneObjects.Add<GuiVictory>(pages[eGuiMenuPageType.GMP_EVENT_VICTORY].gameObject);

			// The details of the event that the list's details or claim button opens.
			GuiEventDetails details = SceneObjects.Add<GuiEventDetails>(pages[eGuiMenuPageType.GMP_EVENT_DETAILS].gameObject);
			details.name_label = SceneObjects.Child<UILabel>("name", details.gameObject);
			GuiEventRewardPage reward_page = SceneObjects.Add<GuiEventRewardPage>(pages[eGuiMenuPageType.GMP_EVENT_REWARD].gameObject);
			reward_page.event_name_label = SceneObjects.Child<UILabel>("event_name", reward_page.gameObject);
			reward_page.position_label = SceneObjects.Child<UILabel>("position", reward_page.gameObject);
			reward_page.reward_label = SceneObjects.Child<UILabel>("reward", reward_page.gameObject);
			reward_page.achieved_rewards_label = SceneObjects.Child<UILabel>("achieved_rewards", reward_page.gameObject);
			Button("claim_button", reward_page.gameObject, reward_page, "OnClaimReward");
			AchievementsScreen(pages[eGuiMenuPageType.GMP_FRIENDS].gameObject);
			GuiLeaderboards leaderboards = SceneObjects.Add<GuiLeaderboards>(pages[eGuiMenuPageType.GMP_FRIENDS].gameObject);
			leaderboards.title_label = SceneObjects.Child<UILabel>("leaderboard_title", leaderboards.gameObject);
			leaderboards.entries_label = SceneObjects.Child<UILabel>("leaderboard_entries", leaderboards.gameObject);
			leaderboards.rank_label = SceneObjects.Child<UILabel>("leaderboard_rank", leaderboards.gameObject);
			SettingsPage(main_menu, pages[eGuiMenuPageType.GMP_SETTINGS].gameObject);
			GameObject language_page = pages[eGuiMenuPageType.GMP_LANGUAGE_SELECTION].gameObject;
			GuiSelectLanguage language = SceneObjects.Add<GuiSelectLanguage>(language_page);
			Button("english_button", language_page, language, "OnSelectEnglish");
			Button("chinese_button", language_page, language, "OnSelectChinese");
			// The weapon shop: the main cannon's slot and the super weapon's (active slot 1; a tap
			// selects it), each with its buy button (greyed while it can't buy); the menu's next
			// button buys the selected slot's upgrade or ammo.
			SceneObjects.Add<GuiShop>(pages[eGuiMenuPageType.GMP_SHOP_WEAPONS].gameObject);
			pages[eGuiMenuPageType.GMP_SHOP_WEAPONS].next_page_type = eGuiMenuPageType.GMP_SPECIAL_BUY_ITEM;
			GuiShopWeaponSlot slot = SceneObjects.Child<GuiShopWeaponSlot>("main_slot", pages[eGuiMenuPageType.GMP_SHOP_WEAPONS].gameObject);
			slot.weapon_slot_type = eWeaponSlotType.WST_MAIN;
			SceneObjects.Add<BoxCollider>(slot.gameObject);
			slot.buy_button_root = Button("buy_button", slot.gameObject, slot, "BuyItem").gameObject;
			SceneObjects.Add<UISprite>(slot.buy_button_root);
			GuiShopWeaponSlot super_slot = SceneObjects.Child<GuiShopWeaponSlot>("super_weapon_slot", pages[eGuiMenuPageType.GMP_SHOP_WEAPONS].gameObject);
			super_slot.slot_ix = 1;
			SceneObjects.Add<BoxCollider>(super_slot.gameObject);
			super_slot.buy_button_root = Button("buy_button", super_slot.gameObject, super_slot, "BuyItem").gameObject;
			SceneObjects.Add<UISprite>(super_slot.buy_button_root);
			// The side planes' slot (a tap selects it): its two formation buttons, each with the
			// toggle that shows it.
			GuiShopWeaponSlot side_slot = SceneObjects.Child<GuiShopWeaponSlot>("side_planes_slot", pages[eGuiMenuPageType.GMP_SHOP_WEAPONS].gameObject);
			side_slot.weapon_slot_type = eWeaponSlotType.WST_SIDE_PLANES;
			SceneObjects.Add<BoxCollider>(side_slot.gameObject);
			side_slot.side_planes_formation_1_ui_toggle = SceneObjects.Child<UIToggle>("toggle", Button("formation_1_button", side_slot.gameObject, side_slot, "OnSidePlanesFormation1").gameObject);
			side_slot.side_planes_formation_2_ui_toggle = SceneObjects.Child<UIToggle>("toggle", Button("formation_2_button", side_slot.gameObject, side_slot, "OnSidePlanesFormation2").gameObject);

			// The billing shops: one item a billing item of the page's kind.
			ShopPage(pages[eGuiMenuPageType.GMP_SHOP_COINS], SceneObjects.Add<GuiShopGeneric>, "BIT_COINS_");
			ShopPage(pages[eGuiMenuPageType.GMP_SHOP_GEMS], SceneObjects.Add<GuiShopGeneric>, "BIT_GEMS_");
			ShopPage(pages[eGuiMenuPageType.GMP_SHOP_EVENT_POINTS], SceneObjects.Add<GuiShopGeneric>, "BIT_EVENT_POINTS_");
			ShopPage(pages[eGuiMenuPageType.GMP_SHOP_DAILY_REWARD], SceneObjects.Add<GuiShopDailyRewards>, "BIT_DAILY_REWARD_");
			// The daily reward's next button claims the day's reward.
			pages[eGuiMenuPageType.GMP_SHOP_DAILY_REWARD].next_page_type = eGuiMenuPageType.GMP_MAIN_MENU;
			// The real-model prize's contact page: its button saves the order.
			Button("saved_order_button", pages[eGuiMenuPageType.GMP_SHOP_EVENT_PLAYER_CONTACT].gameObject, main_menu, "OnSavedOrder");

			// Pop-ups stay over the page they open on and leave the page stack when they close.
			eGuiMenuPageType[] pop_ups = { eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_COINS, eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_GEMS, eGuiMenuPageType.GMP_LEVEL_LOCKED, eGuiMenuPageType.GMP_EXIT_GAME, eGuiMenuPageType.GMP_RANK_LEVEL_UP, eGuiMenuPageType.GMP_SHOP_ENERGY };
			foreach (eGuiMenuPageType type in pop_ups)
			{
				pages[type].pop_up = true;
				pages[type].remove_from_stack = true;
			}
			pages[eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_COINS].next_page_type = eGuiMenuPageType.GMP_SHOP_COINS;
			pages[eGuiMenuPageType.GMP_SHOP_NOT_ENOUGH_GEMS].next_page_type = eGuiMenuPageType.GMP_SHOP_GEMS;
			pages[eGuiMenuPageType.GMP_EXIT_GAME].next_page_type = eGuiMenuPageType.GMP_MAIN_MENU;
			pages[eGuiMenuPageType.GMP_SHOP_ENERGY].next_page_type = eGuiMenuPageType.GMP_MAIN_MENU;
			// The energy page's 3x offer.
			Button("energy_3x_button", pages[eGuiMenuPageType.GMP_SHOP_ENERGY].gameObject, main_menu, "OnBuyEnergy3x");

			// The message page wakes with the menu (GuiMessagePage.s_instance); the menu hides its
			// page when it shows the main page. Its caption and message, the confirm and
			// buy-full-version buttons and the ok and back buttons that leave it.
			GuiMessagePage message_page = SceneObjects.Add<GuiMessagePage>(pages[eGuiMenuPageType.GMP_LEVEL_LOCKED].gameObject);
			message_page.caption_label = SceneObjects.Child<UILabel>("caption", message_page.gameObject);
			message_page.message_label = SceneObjects.Child<UILabel>("message", message_page.gameObject);
			message_page.buy_itunes_button = Button("buy_itunes_button", message_page.gameObject, message_page, "OnRedirectITunes");
			message_page.ok_button = MenuButton("ok_button", message_page.gameObject, eGuiMenuPageType.GMP_SPECIAL_BACK).GetComponent<UIButton>();
			message_page.back_button = MenuButton("back_button", message_page.gameObject, eGuiMenuPageType.GMP_SPECIAL_BACK).GetComponent<UIButton>();
			Button("buy_full_version_button", message_page.gameObject, message_page, "OnBuyFullVersion");
			pages[eGuiMenuPageType.GMP_LEVEL_LOCKED].gameObject.SetActive(true);

			scene.Activate();
		}

		/// <summary>
		/// The achievements (kept across levels, the first one wins): the global achievements are
		/// its children (scene data; none of the game's own is in the repository, so one made-up
		/// global achievement stands for them: ten enemies shot down pay 100 coins).
		/// </summary>
		private static void AddAchievements(SceneObjects _scene)
		{
			GameObject go = _scene.Root("Achievements");
			SceneObjects.Add<Achievements>(go);
			AchievementEx kills = SceneObjects.Child<AchievementEx>("ach_xKills10", SceneObjects.Child("Global", go));
			kills.enemy_type = eEnemyType.ENEMY;
			kills.condition_count = 10;
			Reward coins = new Reward();
			coins.reward_type = RewardType.RT_COINS;
			coins.reward = 100;
			coins.condition = 10;
			kills.rewards.rewards_list = new Reward[] { coins };
		}

		/// <summary>
		/// The achievements screen (GuiAchievements) on the friends page: its collect button and a
		/// table with the item template (progress, rewards package with one reward and its claim
		/// button) that the screen clones for each global achievement.
		/// </summary>
		private static void AchievementsScreen(GameObject _page)
		{
			GuiAchievements screen = SceneObjects.Add<GuiAchievements>(_page);
			screen.m_collect_reward_button = Button("collect_button", _page, screen, "OnCollectRewardButtonOnClick");
			GameObject table = SceneObjects.Child("table", _page);
			SceneObjects.Add<UITable>(table);
			GuiAchievementItem item = SceneObjects.Child<GuiAchievementItem>("achievement_item", table);
			item.progress_label = SceneObjects.Child<UILabel>("progress", item.gameObject);
			item.gui_rewards_package = SceneObjects.Child<GuiRewardsPackage>("rewards", item.gameObject);
			GuiReward reward = SceneObjects.Child<GuiReward>("reward", item.gui_rewards_package.gameObject);
			reward.claim_reward_button = SceneObjects.Child("claim_button", reward.gameObject);
			SceneObjects.Add<BoxCollider>(reward.claim_reward_button);
			SceneObjects.Add<UIButton>(reward.claim_reward_button);
		}

		/// <summary>
		/// The settings page: screen resolution, frame rate and orientation, the co-op toggle (its
		/// click flips the setting) and buttons (one or two players), the language page, rating,
		/// credits, the tutorial mission, the notification settings, the game data's reload; and
		/// the debug page with the menu's debug buttons, which only a debug build keeps
		/// (ObjectActivationFilter).
		/// </summary>
		private static void SettingsPage(GuiMainMenu _main_menu, GameObject _page)
		{
			Button("resolution_button", _page, _main_menu, "OnChangeResolution");
			Button("fps_button", _page, _main_menu, "OnChangeTargetFPS");
			Button("orientation_button", _page, _main_menu, "OnChangeOrientationClick");
			UIButton coop = Button("coop_toggle", _page, _main_menu, "OnCoopTwoPlayersToggle");
			_main_menu.coop_two_players_toggle = SceneObjects.Add<UIToggle>(coop.gameObject);
			MenuButton("language_button", _page, eGuiMenuPageType.GMP_LANGUAGE_SELECTION);
			_main_menu.rate_this_app_button = Button("rate_button", _page, _main_menu, "OnRateThisApp").gameObject;
			// Shown when the rating is due, never once rated.
			SceneObjects.Add<ObjectActivationFilter>(_main_menu.rate_this_app_button).filter = ObjectActivationFilterType.Rate_This_App;
			Button("credits_button", _page, _main_menu, "OnLoadCredits");
			Button("coop_single_player_button", _page, _main_menu, "OnCoopSinglePlayerClick");
			Button("coop_two_players_button", _page, _main_menu, "OnCoopTwoPlayersClick");
			Button("tutorial_button", _page, _main_menu, "OnLoadTutorialMission");
			Button("notifications_button", _page, _main_menu, "OnOpenNotificationSettings");
			Button("game_data_button", _page, _main_menu, "OnUpdateFromGameDataForceReload");

			GameObject debug = SceneObjects.Child("debug", _page);
			ObjectActivationFilter filter = SceneObjects.Add<ObjectActivationFilter>(debug);
			filter.filter = ObjectActivationFilterType.Debug_Version;
			filter.debug_test = true;
			SceneObjects.Add<GuiDebugPage>(debug);
			Button("unlock_all_button", debug, _main_menu, "OnUnlockAllMissionsDEBUG");
			Button("full_game_button", debug, _main_menu, "OnFullGameUnlockDEBUG");
			Button("add_coins_button", debug, _main_menu, "DebugAddCoins");
		}

		/// <summary>
		/// The menu's tutorial (GuiTutorial), asked for when the first mission starts: one plain
		/// hint a step of its walk (GuiTutorialState) on the main page: the start, then the plane's
		/// upgrade in the shop. The walk's shop steps are left out: a step ends when its page is
		/// left, and the weapon shop is left only by the back button, which the hint holds.
		/// </summary>
		private static GuiTutorial MenuTutorial(GameObject _menu)
		{
			GuiTutorial tutorial = SceneObjects.Child<GuiTutorial>("tutorial", _menu);
			string[] hints = { "Your plane's weapons can be upgraded now.", "Tap the shop to upgrade your plane." };
			tutorial.tutorial_steps = new GameObject[hints.Length];
			tutorial.step_pages = new eGuiMenuPageType[hints.Length];
			for (int i = 0; i < hints.Length; i++)
			{
				UILabel hint = SceneObjects.Child<UILabel>("hint_" + i, tutorial.gameObject);
				hint.text = hints[i];
				tutorial.tutorial_steps[i] = hint.gameObject;
				tutorial.step_pages[i] = eGuiMenuPageType.GMP_MAIN_MENU;
			}
			return tutorial;
		}

		private static GuiMenuPage MenuPage(GameObject _menu, eGuiMenuPageType _type)
		{
			GuiMenuPage page = SceneObjects.Child<GuiMenuPage>(_type.ToString(), _menu, false);
			page.page_type = _type;
			return page;
		}

		/// <summary>
		/// An NGUI button (collider, UIButton, label) that opens a page.
		/// </summary>
		private static GameObject MenuButton(string _name, GameObject _parent, eGuiMenuPageType _page)
		{
			GameObject go = SceneObjects.Child(_name, _parent);
			SceneObjects.Add<BoxCollider>(go);
			SceneObjects.Add<UIButton>(go);
			SceneObjects.Add<GuiMenuButton>(go).activate_page_type = _page;
			return go;
		}

		private static GuiMissionItem MissionItem(GameObject _parent, MissionId _mission_id, int _mission_part)
		{
			GameObject go = SceneObjects.Child(_mission_id + "_" + _mission_part, _parent);
			SceneObjects.Add<BoxCollider>(go);
			GuiMissionItem item = SceneObjects.Add<GuiMissionItem>(go);
			item.mission_id = _mission_id;
			item.mission_part = _mission_part;
			item.difficulty = eDifficulty.EASY;
			return item;
		}

		private static void ShopPage<T>(GuiMenuPage _page, Func<GameObject, T> _add_shop, string _item_prefix) where T : GuiShopGeneric
		{
			_add_shop(_page.gameObject);
			foreach (BillingItemType type in Enum.GetValues(typeof(BillingItemType)))
			{
				if (!type.ToString().StartsWith(_item_prefix, StringComparison.Ordinal))
					continue;
				GameObject go = SceneObjects.Child(type.ToString(), _page.gameObject);
				SceneObjects.Add<BoxCollider>(go);
				SceneObjects.Add<GuiShopItem>(go).billing_item_type = type;
			}
		}
	}
}
