using System;
using System.Reflection;
using UnityEngine;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The player data scene (GlobalPlayerData.LoadGlobalPlayerData, additive): the
		/// GlobalPlayerData object (kept across levels) with the weapons object (BulletSet and its
		/// bullet pools and emitters, ExplosionSetList, WeaponSetList) and the tail gunner under it;
		/// the player (player_controller and the player's inventory, its plane models and their
		/// weapons, the joystick, and the pause menu with gui_settings beside it); the HUD;
		/// the weapon shop. The weapons, the
		/// player, the tail gunner, the HUD and the shop are off in the scene: GlobalPlayerData
		/// switches on the first three as it wakes, the player switches on the HUD in a level.
		/// </summary>
		public static void BuildPlayerData()
		{
			SceneObjects scene = new SceneObjects();

			GameObject data_go = scene.Root("GlobalPlayerData");
			GlobalPlayerData data = SceneObjects.Add<GlobalPlayerData>(data_go);

			data.weapons_instance = Weapons(data_go);
			data.tail_gunner_instance = TailGunner(data_go);
			data.player_instance = Player(scene);
			GameObject shop = scene.Root("Shop", false);
			GuiShop gui_shop = SceneObjects.Add<GuiShop>(shop);
			data.shop_instance = shop;
			data.hud_instance = Hud(scene, gui_shop, data.player_instance.GetComponent<player_controller>().gui_pause_menu.GetComponent<gui_pause_menu>());

			scene.Activate();
		}

		/// <summary>
		/// The weapons object ("1_weapons", GlobalPlayerData.GetSafeWeaponsInstance): a BulletSet
		/// whose bullet pools (BulletsManager with a bullet prefab) and the enemies' bullet emitters
		/// are its children, one a field of the set.
		/// </summary>
		private static GameObject Weapons(GameObject _parent)
		{
			GameObject weapons_go = SceneObjects.Child("1_weapons", _parent, false);
			BulletSet set = SceneObjects.Add<BulletSet>(weapons_go);
			SceneObjects.Add<ExplosionSetList>(weapons_go);
			SceneObjects.Add<WeaponSetList>(weapons_go);
			foreach (FieldInfo f in typeof(BulletSet).GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (f.FieldType == typeof(BulletsManager))
				{
					BulletsManager pool = SceneObjects.Child<BulletsManager>(f.Name, weapons_go);
					GameObject prefab = Engine.NewPrefab(f.Name + "_bullet");
					// The bullets (rockets, bombs) fly at 100 a second.
					bullet shot = SceneObjects.Add<bullet>(prefab);
					shot.speed = 100;
					// The player's rockets and bombs fly on the player's layer and hit anything
					// but the player.
					if (f.Name == "bullet_rocket" || f.Name == "bullet_rocket_ballistic")
					{
						prefab.layer = PlayerLayer;
						shot.layer_mask = ~(1 << PlayerLayer);
					}
					pool.bullet_prefab = prefab;
					f.SetValue(set, pool);
				}
				else if (f.FieldType == typeof(ParticleEmitter))
				{
					GameObject emitter = SceneObjects.Child(f.Name, weapons_go);
					f.SetValue(set, BulletParticles(emitter, 60));
					// The enemies' bullets hit the player's sphere.
					SceneObjects.Add<particle_damage>(emitter).damage = 10;
				}
			}
			return weapons_go;
		}

		/// <summary>
		/// An emitter of bullets that are particles: the weapons emit them one by one, and they fly
		/// along the emitter's forward for two seconds.
		/// </summary>
		private static ParticleEmitter BulletParticles(GameObject _go, float _speed)
		{
			ParticleEmitter particles = SceneObjects.Add<ParticleEmitter>(_go);
			SceneObjects.Add<ParticleRenderer>(_go);
			particles.emit = false;
			particles.localVelocity = new Vector3(0, 0, _speed);
			particles.minEnergy = 2;
			particles.maxEnergy = 2;
			return particles;
		}

		/// <summary>
		/// The tail gunner: its camera, cannons, cabin and cross-hair models and screen fade.
		/// </summary>
		private static GameObject TailGunner(GameObject _parent)
		{
			GameObject go = SceneObjects.Child("tail_gunner", _parent, false);
			go.layer = PlayerLayer;
			TailGunnerController tail_gunner = SceneObjects.Add<TailGunnerController>(go);
			GameObject camera = SceneObjects.Child("camera", go);
			SceneObjects.Add<Camera>(camera);
			tail_gunner.camera_trans = camera.transform;
			tail_gunner.canon_trans = SceneObjects.Child("canon", go).transform;
			tail_gunner.canon_trans_player_2 = SceneObjects.Child("canon_player_2", go).transform;
			tail_gunner.cabine_model_root = SceneObjects.Child("cabine", go, false).transform;
			tail_gunner.cannons_1_models_root = SceneObjects.Child("cannons_1", go).transform;
			tail_gunner.cannons_2_models_root = SceneObjects.Child("cannons_2", go).transform;
			tail_gunner.cross_hair_model_root = SceneObjects.Child("cross_hair", go).transform;
			tail_gunner.cross_hair_model_root_player_1 = SceneObjects.Child("cross_hair_player_1", tail_gunner.cross_hair_model_root.gameObject).transform;
			tail_gunner.cross_hair_model_root_player_2 = SceneObjects.Child("cross_hair_player_2", tail_gunner.cross_hair_model_root.gameObject).transform;
			tail_gunner.screen_fade = SceneObjects.Child<EventScreenFade>("screen_fade", go);
			tail_gunner.frame_left = SceneObjects.Child("frame_left", go);
			tail_gunner.frame_right = SceneObjects.Child("frame_right", go);
			return go;
		}

		/// <summary>
		/// The player, on the player's layer, with the player's inventory: one plane model a plane
		/// type, the cursor, the joystick, and the pause menu object (gui_pause_menu with
		/// gui_settings beside it), and the side planes that the plane models share.
		/// </summary>
		private static GameObject Player(SceneObjects _scene)
		{
			GameObject go = _scene.Root("player", false);
			go.layer = PlayerLayer;
			player_controller player = SceneObjects.Add<player_controller>(go);
			SceneObjects.Add<Rigidbody>(go);
			SceneObjects.Add<SphereCollider>(go);
			// The inventory takes its weapons from the whole tree of its root: the player's. It
			// keeps the ammo of the super weapons and the tail gunner.
			PlayerInventory inventory = SceneObjects.Add<PlayerInventory>(go);
			inventory.ammo_info_list = new AmmoInfo[] { new AmmoInfo { weapon_type = eSpecialWeaponType.SW_SUPER_CANNON, ammo = 1, max_ammo = 5 }, new AmmoInfo { weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER, ammo = 0, max_ammo = 5 } };

			GameObject cursor = SceneObjects.Child("gui_cursor", go);
			player.gui_cursor = SceneObjects.Add<GUITexture>(cursor);

			GameObject pause = SceneObjects.Child("gui_pause_menu", go);
			SceneObjects.Add<gui_settings>(pause);
			SceneObjects.Add<gui_pause_menu>(pause);
			player.gui_pause_menu = pause;

			GameObject joystick = SceneObjects.Child("joystick", go);
			GUITexture knob = SceneObjects.Add<GUITexture>(joystick);
			player.joystick_scr = SceneObjects.Add<Joystick_2>(joystick);
			player.joystick_scr.gui_texture = knob;
			player.joystick_scr.gui_texture_outline = SceneObjects.Child<GUITexture>("outline", joystick);

			PlayerPlaneType[] types = (PlayerPlaneType[])Enum.GetValues(typeof(PlayerPlaneType));
			player.plane_models_list = new PlayerPlaneModel[types.Length - 1];
			for (int i = 1; i < types.Length; i++)
				player.plane_models_list[i - 1] = PlaneModel(go, types[i]);
			// The side planes: one for all planes (the inventory saves a weapon by its type).
			PlayerSpecialWeaponSidePlanes side_planes = SidePlanes(go);
			foreach (PlayerPlaneModel model in player.plane_models_list)
				model.side_planes = new PlayerSpecialWeaponSidePlanes[] { side_planes };
			return go;
		}

		/// <summary>
		/// The side planes' slot's weapon: one upgrade tier at a made-up 1500 coins (the game data
		/// prices it as the other weapons) and its two wingmen, left and right. Its type, the
		/// discharge (no plane here holds one; its event rule reads other slots only), keys its
		/// saved level, formation and game data.
		/// </summary>
		private static PlayerSpecialWeaponSidePlanes SidePlanes(GameObject _player)
		{
			PlayerSpecialWeaponSidePlanes side_planes = SceneObjects.Child<PlayerSpecialWeaponSidePlanes>("side_planes", _player);
			side_planes.weapon_type = eSpecialWeaponType.SW_DISCHARGE;
			side_planes.max_upgrade = 0;
			PlayerWeaponUpgradeInfo tier = SceneObjects.Child<PlayerWeaponUpgradeInfo>("tier_0", side_planes.gameObject);
			tier.price = 1500;
			side_planes.upgrade_info = new PlayerWeaponUpgradeInfo[] { tier };
			side_planes.side_plane_left = Wingman("left", side_planes.gameObject);
			side_planes.side_plane_right = Wingman("right", side_planes.gameObject);
			return side_planes;
		}

		/// <summary>
		/// A wingman: its model, shadow and a one-tier cannon (no saved level of its own) that fires
		/// along with the player's main cannon.
		/// </summary>
		private static SidePlane Wingman(string _name, GameObject _side_planes)
		{
			SidePlane plane = SceneObjects.Child<SidePlane>(_name, _side_planes);
			plane.plane_model = SceneObjects.Child("model", plane.gameObject).transform;
			plane.shadow = SceneObjects.Child("shadow", plane.gameObject).transform;
			PlayerSpecialWeaponCannon cannon = SceneObjects.Child<PlayerSpecialWeaponCannon>("cannon", plane.gameObject);
			cannon.weapon_type = eSpecialWeaponType.SW_NONE;
			cannon.upgrade = 0;
			CannonBullets(WeaponTier(cannon.gameObject, eBulletType.BULLET_9MM));
			plane.weapon_1 = cannon;
			return plane;
		}

		/// <summary>
		/// Each plane's own main cannon, by plane type: the inventory finds and saves a weapon by
		/// its type (PlayerInventory.GetWeapon, PlayerSpecialWeapon.SaveState), so no two planes
		/// share one (SW_MAIN_CANNON only stands for "the first main weapon" in an event).
		/// </summary>
		private static readonly eSpecialWeaponType[] s_main_cannon_types =
		{
			eSpecialWeaponType.SW_NONE, eSpecialWeaponType.SW_CANNON_CORSAIR, eSpecialWeaponType.SW_ALT_P38,
			eSpecialWeaponType.SW_ALT_P40, eSpecialWeaponType.SW_ALT_RTYPE, eSpecialWeaponType.SW_ALT_YAK
		};

		/// <summary>
		/// A plane model: its renderer and shadow, its main cannon (two upgrade tiers), its bomb and
		/// its super weapon (one tier each), its tail gunner. It is sold as the billing item of its
		/// name (BIT_PLANE_...).
		/// </summary>
		private static PlayerPlaneModel PlaneModel(GameObject _player, PlayerPlaneType _type)
		{
			GameObject go = SceneObjects.Child(_type.ToString(), _player);
			PlayerPlaneModel model = SceneObjects.Add<PlayerPlaneModel>(go);
			model.plane_type = _type;
			model.billing_item_type = (BillingItemType)Enum.Parse(typeof(BillingItemType), "BIT_PLANE_" + _type.ToString().Substring("PPT_".Length));
			GameObject mesh = SceneObjects.Child("model", go);
			SceneObjects.Add<MeshFilter>(mesh);
			model.plane_renderer = SceneObjects.Add<MeshRenderer>(mesh);
			model.shadow = SceneObjects.Child("shadow", go).transform;

			// The main cannon: its tiers are its children.
			GameObject cannon_go = SceneObjects.Child("main_cannon", go);
			PlayerSpecialWeaponCannon cannon = SceneObjects.Add<PlayerSpecialWeaponCannon>(cannon_go);
			cannon.weapon_type = s_main_cannon_types[(int)_type];
			cannon.slot_type = eWeaponSlotType.WST_MAIN;
			cannon.upgrade = 0;
			// Always on: it blocks no special weapon.
			cannon.exclusive = false;
			CannonBullets(WeaponTier(cannon_go, eBulletType.BULLET_9MM));
			CannonBullets(WeaponTier(cannon_go, eBulletType.BULLET_9MM, 1));
			model.weapons_main = new PlayerSpecialWeapon[] { cannon };

			// The bomb, slot 0 of the active weapons: its tiers are its upgrade infos.
			GameObject bomb_go = SceneObjects.Child("bomb", go);
			PlayerSpecialWeaponBomb bomb = SceneObjects.Add<PlayerSpecialWeaponBomb>(bomb_go);
			bomb.weapon_type = eSpecialWeaponType.SW_BOMB;
			bomb.slot_type = eWeaponSlotType.WST_ACTIVE;
			bomb.upgrade = 0;
			weapons bomb_weapons = WeaponTier(bomb_go, eBulletType.BULLET_ROCKET_BALLISTIC);
			bomb.upgrade_info = new PlayerWeaponUpgradeInfo[] { bomb_weapons.GetComponent<PlayerWeaponUpgradeInfo>() };

			// The plane's super weapon, active slot 1: its own upgrade info, its one tier, prices its
			// ammo by the ammo held and for its attack time switches on the rockets; each use takes
			// one super weapon ammo.
			GameObject super_go = SceneObjects.Child("super_weapon", go);
			PlayerSpecialWeaponGeneric super_weapon = SceneObjects.Add<PlayerSpecialWeaponGeneric>(super_go);
			super_weapon.weapon_type = SuperWeaponType(_type);
			super_weapon.ammo = eSpecialWeaponType.SW_SUPER_CANNON;
			super_weapon.upgrade = 0;
			super_weapon.attack_time = 3;
			weapons rockets = SceneObjects.Child<weapons>("rockets", super_go);
			rockets.bullet_type = eBulletType.BULLET_ROCKET;
			rockets.cannon_list = new Transform[] { rockets.transform };
			rockets.on_enable_autofire = true;
			SceneObjects.Add<PlayerWeaponUpgradeInfo>(super_go).weapon_gos = new GameObject[] { rockets.gameObject };
			// The tail gunner, active slot 2 (its own ammo; the tutorial's tail gunner step waits
			// for its slot).
			PlayerSpecialWeaponTailGunner tail_gunner = SceneObjects.Child<PlayerSpecialWeaponTailGunner>("tail_gunner", go);
			tail_gunner.slot_type = eWeaponSlotType.WST_ACTIVE;
			model.weapons_active = new PlayerSpecialWeapon[] { bomb, super_weapon, tail_gunner };
			return model;
		}

		/// <summary>
		/// The bullets of a cannon tier: they hit what they meet but the player (a particle collider
		/// sends the hit to particle_damage_player).
		/// </summary>
		private static void CannonBullets(weapons _tier)
		{
			GameObject bullets = SceneObjects.Child("bullets", _tier.gameObject);
			_tier.bullet_particle = BulletParticles(bullets, 150);
			SceneObjects.Add<particle_damage_player>(bullets).damage = 1;
			WorldParticleCollider collider = SceneObjects.Add<WorldParticleCollider>(bullets);
			collider.collidesWith = ~(1 << PlayerLayer);
			collider.sendCollisionMessage = true;
			collider.collisionEnergyLoss = _tier.bullet_particle.maxEnergy;
		}

		/// <summary>
		/// Each plane's super weapon (the ones the tutorial's super weapon step waits for).
		/// </summary>
		private static eSpecialWeaponType SuperWeaponType(PlayerPlaneType _type)
		{
			switch (_type)
			{
				case PlayerPlaneType.PPT_P38: return eSpecialWeaponType.SW_LASER;
				case PlayerPlaneType.PPT_P40_TIGER_SHARK: return eSpecialWeaponType.SW_RTYPE;
				case PlayerPlaneType.PPT_SPITFIRE: return eSpecialWeaponType.SW_FLAMETHROWER;
				case PlayerPlaneType.PPT_YAK: return eSpecialWeaponType.SW_LASER_ARC;
				default: return eSpecialWeaponType.SW_ROCKETS_CORSAIR;
			}
		}

		/// <summary>
		/// An upgrade tier of a player weapon: a weapons component with one cannon, whose bullets
		/// the BulletSet gives by their type.
		/// </summary>
		private static weapons WeaponTier(GameObject _weapon, eBulletType _bullet_type, int _tier = 0)
		{
			GameObject tier = SceneObjects.Child("tier_" + _tier, _weapon);
			SceneObjects.Add<PlayerWeaponUpgradeInfo>(tier);
			weapons gun = SceneObjects.Add<weapons>(tier);
			gun.bullet_type = _bullet_type;
			gun.cannon_list = new Transform[] { SceneObjects.Child("cannon", tier).transform };
			return gun;
		}

		/// <summary>
		/// The HUD (GuiHud, kept across levels): its UI camera, revive page and shop, pause button
		/// and menu (resume, exit, buy, perspective correction), the in-app shop's button, the weapon
		/// selection, the FPS and HUD toggles, the super weapon's slot, events, plane selection (whose play
		/// button starts the flight through the player's pause menu), billing dialog and loading
		/// screens, the tutorial's hint, the weapon shop it hands to the player, the challenge to
		/// beat and the info text, and the template of the enemy health bars.
		/// </summary>
		private static GameObject Hud(SceneObjects _scene, GuiShop _shop, gui_pause_menu _pause_menu)
		{
			GameObject go = _scene.Root("HUD", false);
			GuiHud hud = SceneObjects.Add<GuiHud>(go);
			GameObject camera = SceneObjects.Child("Camera", go);
			SceneObjects.Add<Camera>(camera);
			SceneObjects.Add<UICamera>(camera);

			hud.gui_shop = _shop;
			// The revive page: its countdown, the price and the paid revive's button; the coins and
			// gems shop that it opens when the currency is short, with its back button.
			hud.gui_revive = SceneObjects.Child<GuiRevive>("gui_revive", camera, false);
			hud.gui_revive.countdown_progress = SceneObjects.Child<UISlider>("countdown", hud.gui_revive.gameObject);
			hud.gui_revive.revive_label_1 = SceneObjects.Child<UILabel>("price", hud.gui_revive.gameObject);
			hud.gui_revive.revive_button_1 = Button("revive_button", hud.gui_revive.gameObject, hud.gui_revive, "OnReviveClick");
			hud.iap_shop_dialog = SceneObjects.Child("iap_shop", camera, false);
			Button("back_button", hud.iap_shop_dialog, hud, "OnBuyCoinsBack");
			// The pause button and the pause menu with its resume and exit buttons.
			hud.gui_pause_menu = SceneObjects.Child<GuiPauseMenu>("gui_pause_menu", camera, false);
			hud.gui_pause_menu.use_ngui = true;
			Button("pause_button", camera, hud.gui_pause_menu, "OnPauseClick");
			Button("resume_button", hud.gui_pause_menu.gameObject, hud.gui_pause_menu, "OnResumeClick");
			Button("exit_button", hud.gui_pause_menu.gameObject, hud.gui_pause_menu, "OnExitToMainMenu");
			// Its buy button (enabled with the full game) and perspective correction toggle.
			hud.gui_pause_menu.buy_button = Button("buy_button", hud.gui_pause_menu.gameObject, hud.gui_pause_menu, "OnBuyClick");
			hud.gui_pause_menu.perspective_correction_toggle = Toggle("perspective_correction_toggle", hud.gui_pause_menu.gameObject, hud.gui_pause_menu, "OnTogglePerspectiveCorrection", player_controller.s_perspective_correction);
			// The in-app shop's button (shown once the shop is unlocked), the weapon selection, and
			// the FPS and HUD visibility toggles.
			hud.iap_shop_buttons = new GameObject[] { Button("iap_shop_button", camera, hud, "OnShowShopIAPClick").gameObject };
			Button("weapon_selection_button", camera, hud, "OnWeaponSelectionClick");
			hud.fps_toggle = Toggle("fps_toggle", camera, hud, "OnToggleFPS", player_controller.s_fps_visible);
			hud.hud_visible_toggle = Toggle("hud_visible_toggle", camera, hud, "OnToggleHudVisible", GuiHud.s_hud_visible);
			// The weapon slots of active slots 1 (the super weapon) and 2 (the tail gunner); a click
			// fires the slot's weapon.
			for (int i = 1; i <= 2; i++)
			{
				GameObject slot_go = SceneObjects.Child("weapon_slot_" + i, camera);
				GuiHudWeaponSlot slot = SceneObjects.Add<GuiHudWeaponSlot>(slot_go);
				slot.slot_ix = i;
				slot.weapon_sprite = SceneObjects.Child<UISprite>("sprite", slot_go);
				SceneObjects.Add<BoxCollider>(slot_go);
				SceneObjects.Add<UIButton>(slot_go).onClick.Add(new EventDelegate(slot, "OnWeaponClick"));
			}
			hud.gui_events = SceneObjects.Child<GuiEvents>("gui_events", camera, false);
			hud.gui_events.main_instance = false;
			hud.gui_plane_selection = SceneObjects.Child<GuiPlaneSelection>("gui_plane_selection", camera, false);
			// The plane selection's play button: the selection keeps an owned plane, the pause menu
			// starts the flight.
			UIButton play_button = Button("play_button", hud.gui_plane_selection.gameObject, hud.gui_plane_selection, "OnNextButtonClick");
			play_button.onClick.Add(new EventDelegate(_pause_menu, "OnGameStartedFromShop"));
			hud.gui_billing_dialog = SceneObjects.Child<GuiBillingDialog>("gui_billing_dialog", camera, false);
			hud.loading_root = SceneObjects.Child("loading", camera, false);
			hud.tap_to_start_label = SceneObjects.Child("tap_to_start", camera, false);
			// The tutorial's hint: its label under the panel whose tween shows it and, played
			// back, hides it.
			GameObject tutorial = SceneObjects.Child("tutorial", camera, false);
			SceneObjects.Add<TweenAlpha>(tutorial).onFinished.Add(new EventDelegate(hud, "OnTutorialTweenFinished"));
			hud.tutorial_label = SceneObjects.Child<UILabel>("tutorial_label", tutorial);

			// The friends' challenge to beat (its sender's photo and score) and the info text that
			// tells of a beaten one.
			hud.challenger_score_parent = SceneObjects.Child<UIWidget>("challenger", camera, false);
			SceneObjects.Add<TweenAlpha>(hud.challenger_score_parent.gameObject);
			hud.challenger_photo = SceneObjects.Child<UITexture>("photo", hud.challenger_score_parent.gameObject);
			hud.challenger_score = SceneObjects.Child<UILabel>("score", hud.challenger_score_parent.gameObject);
			hud.achievement_label = SceneObjects.Child<EmojiLabel>("label", SceneObjects.Child("info", camera, false));

			GameObject health = SceneObjects.Child("enemy_health", camera, false);
			SceneObjects.Add<UISlider>(health);
			SceneObjects.Child<UILabel>("label", health);
			hud.enemy_health_root = health;
			return go;
		}

		/// <summary>
		/// An NGUI button whose click calls a method of a component (as the editor wires onClick).
		/// </summary>
		private static UIButton Button(string _name, GameObject _parent, MonoBehaviour _target, string _method)
		{
			GameObject go = SceneObjects.Child(_name, _parent);
			SceneObjects.Add<BoxCollider>(go);
			UIButton button = SceneObjects.Add<UIButton>(go);
			button.onClick.Add(new EventDelegate(_target, _method));
			return button;
		}

		/// <summary>
		/// An NGUI toggle, on or off at first, whose change calls a method of a component.
		/// </summary>
		private static UIToggle Toggle(string _name, GameObject _parent, MonoBehaviour _target, string _method, bool _value)
		{
			GameObject go = SceneObjects.Child(_name, _parent);
			SceneObjects.Add<BoxCollider>(go);
			UIToggle toggle = SceneObjects.Add<UIToggle>(go);
			toggle.value = _value;
			toggle.onChange.Add(new EventDelegate(_target, _method));
			return toggle;
		}
	}
}
