using System;
using UnityEngine;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The loading screen (Missions.LoadMissionByID): gui_loading_screen with its music, which it
		/// keeps into the level.
		/// </summary>
		public static void BuildLoadingScreen()
		{
			SceneObjects scene = new SceneObjects();
			GameObject loading = scene.Root("gui_loading_screen");
			GameObject music = SceneObjects.Child("Music", loading);
			SceneObjects.Add<AudioSource>(music).playOnAwake = false;
			SceneObjects.Add<gui_loading_screen>(loading).music = music;
			scene.Activate();
		}

		/// <summary>
		/// A mission scene of the mission table; every one holds the same level, built by
		/// BuildLevel.
		/// </summary>
		public static void BuildMissionLevel(MissionInfo _mission)
		{
			BuildLevel();
		}

		/// <summary>
		/// The level that each mission scene holds (no level of the game is in the repository): a
		/// globals object, where the player starts; the flying camera (camera_movement, with its
		/// main camera above and behind the start, heading +z); the render settings and quality
		/// presets; an enemy plane, whose copies the attacks send; the level's triggers, which the
		/// camera runs as it passes them: an attack wave, the tutorial's steps (in the tutorial
		/// only), and at the level's end (the pause menu's level length ahead) the mission victory;
		/// the bonus manager at the level's end with the emitter of the bonuses; the survival
		/// director with one group of one attack.
		/// </summary>
		public static void BuildLevel()
		{
			SceneObjects scene = new SceneObjects();
			SceneObjects.Add<globals>(scene.Root("globals"));
			GameObject camera_root = scene.Root("camera_movement");
			camera_movement movement = SceneObjects.Add<camera_movement>(camera_root);
			// The camera looks down on the player's plane (y = 0, where the player starts at the
			// globals object) from above and behind it.
			GameObject camera = SceneObjects.Child("Main Camera", camera_root);
			camera.tag = "MainCamera";
			camera.transform.position = new Vector3(0, 80, -50);
			camera.transform.rotation = Quaternion.Euler(60, 0, 0);
			movement.camera_obj = SceneObjects.Add<Camera>(camera);
			SceneObjects.Add<AudioListener>(camera);
			// The level's render settings and their quality (QualityManager): one plain, made-up
			// preset a quality platform (the game's own are not in the repository), of which the
			// manager picks the saved setting's.
			GameObject quality = scene.Root("quality");
			SceneObjects.Add<RenderSettingsMy>(quality);
			SceneObjects.Add<QualityManager>(quality).quality_list = Array.ConvertAll((QualityPlatform[])Enum.GetValues(typeof(QualityPlatform)),
				p => new QualityInfo { platform_type = p, disable_objects = new GameObject[0] });
			// The enemy plane of the attack waves: a unit in the level that makes the pool of its
			// copies as it wakes (EnemyInfo) and is put away by the enemy manager (before the
			// triggers, whose attacks take it as their attacker).
			SplineControllerEx enemy_plane = EnemyPlane(scene, "enemy_plane");
			GameObject triggers = scene.Root("triggers");
			movement.triggers_root = triggers.transform;

			// The bonus manager sits at the level's end and measures the level from the camera.
			float length = LevelLength();
			GameObject bonus = scene.Root("bonus_manager");
			bonus.transform.position = new Vector3(0, 0, length);
			SceneObjects.Add<BonusManager>(bonus);
			// The bonuses on the way are the particles of one emitter (which emits none of its own).
			GameObject particler = SceneObjects.Child("bonus_particler", bonus);
			SceneObjects.Add<ParticleEmitter>(particler).emit = false;
			SceneObjects.Add<ParticleRenderer>(particler);
			// One particle colour a bonus type; no tint.
			BonusParticler bonus_particler = SceneObjects.Add<BonusParticler>(particler);
			bonus_particler.particle_color = new Color[Enum.GetValues(typeof(eBonusType)).Length];
			for (int i = 0; i < bonus_particler.particle_color.Length; i++)
				bonus_particler.particle_color[i] = Color.white;

			// Two attack waves of a few enemy planes.
			for (int i = 1; i <= 2; i++)
			{
				GameObject wave = SceneObjects.Child("attack_0" + i, triggers);
				wave.transform.position = new Vector3(0, 0, 100 * i);
				SceneObjects.Add<Trigger>(wave);
				AttackWave(wave, enemy_plane);
			}

			// The tutorial's steps, after the waves and a few seconds apart, when the level is
			// played as the tutorial (the filter switches them off otherwise): each trigger starts
			// its action with its hint, the index of the hint's text in TextsLibrary.s_texts ("Move
			// airplane with finger", "Double Tap to Drop a Bomb", "Tap 'Tail Gunner' button", "Tap
			// 'Super Cannon' button").
			GameObject tutorial = SceneObjects.Child("tutorial", triggers);
			SceneObjects.Add<ObjectActivationFilter>(tutorial).filter = ObjectActivationFilterType.Tutorial_Game;
			TutorialActionType[] steps = { TutorialActionType.TA_FINGER_MOVE, TutorialActionType.TA_DROP_BOMB, TutorialActionType.TA_TAIL_GUNNER, TutorialActionType.TA_SUPER_CANON };
			int[] hints = { 5, 2, 7, 6 };
			for (int i = 0; i < steps.Length; i++)
			{
				GameObject step = SceneObjects.Child("tutorial_0" + (i + 1), tutorial);
				step.transform.position = new Vector3(0, 0, 300 + 80 * i);
				SceneObjects.Add<Trigger>(step);
				EventTutorialAction action = SceneObjects.Add<EventTutorialAction>(step);
				action.tutorial_action = steps[i];
				action.text_id = (TextID)hints[i];
			}

			// Survival (the survival mission plays a mission's level): its director sends the
			// attacks of its groups, the groups in their name order, each for its time; in the
			// campaign it switches itself off.
			GameObject survival = scene.Root("gameplay_survival");
			SceneObjects.Add<GameplaySurvival>(survival);
			for (int i = 1; i <= 2; i++)
			{
				GameObject group = SceneObjects.Child("0" + i + "_group", survival);
				SceneObjects.Add<SurvivalAttackGroup>(group).time = 5;
				AttackWave(SceneObjects.Child("0" + i + "_attack", group), enemy_plane);
			}

			GameObject victory = SceneObjects.Child("mission_victory", triggers);
			victory.transform.position = new Vector3(0, 0, length);
			SceneObjects.Add<Trigger>(victory);
			SceneObjects.Add<EventMissionVictory>(victory);

			scene.Activate();
		}

		/// <summary>
		/// An attack of three enemy planes, one after another, head-on down the middle of the way
		/// from the top of the view (140 ahead of the object, where the camera is when it comes);
		/// the path moves with the object.
		/// </summary>
		private static attack_spline AttackWave(GameObject _go, SplineControllerEx _enemy_plane)
		{
			attack_spline attack = SceneObjects.Add<attack_spline>(_go);
			attack.attacker_count = 3;
			attack.attacker = _enemy_plane;
			attack.attacker_speed = 60;
			GameObject path = SceneObjects.Child("path", _go);
			attack.spline = SceneObjects.Add<Spline>(path);
			Vector3[] points = { new Vector3(0, 0, 140), new Vector3(0, 0, 40), new Vector3(0, 0, -60) };
			for (int i = 0; i < points.Length; i++)
				SceneObjects.Child(i.ToString("d2"), path).transform.localPosition = points[i];
			return attack;
		}

		/// <summary>
		/// An enemy plane: the EnemyInfo root with its plane, which a spline controller flies and
		/// an ai_controller_spline steers; the plane can be shot down (destroyable, collider) and
		/// fires an enemy cannon.
		/// </summary>
		private static SplineControllerEx EnemyPlane(SceneObjects _scene, string _name)
		{
			GameObject root = _scene.Root(_name);
			EnemyInfo info = SceneObjects.Add<EnemyInfo>(root);
			info.enemy_cnt = 5;
			info.enemy_type = eEnemyType.ENEMY;

			GameObject plane = SceneObjects.Child("plane", root);
			info.child_obj = plane;
			SplineControllerEx controller = SceneObjects.Add<SplineControllerEx>(plane);
			ai_controller_spline ai = SceneObjects.Add<ai_controller_spline>(plane);
			ai.enemy_type = eEnemyType.ENEMY;
			destroyable plane_destroyable = SceneObjects.Add<destroyable>(plane);
			plane_destroyable.is_plane = true;
			plane_destroyable.enemy_type = eEnemyType.ENEMY;
			plane_destroyable.health = 3;
			// Shot down, it leaves a bonus.
			plane_destroyable.bonus_type = eBonusType.BONUS_RANDOM;
			SceneObjects.Add<SphereCollider>(plane).radius = 5;

			GameObject model = SceneObjects.Child("model", plane);
			SceneObjects.Add<MeshFilter>(model);
			plane_destroyable.mesh_renderer = SceneObjects.Add<MeshRenderer>(model);
			ai.plane_model = model.transform;

			GameObject gun_go = SceneObjects.Child("cannon", plane);
			weapons gun = SceneObjects.Add<weapons>(gun_go);
			gun.bullet_type = eBulletType.BULLET_RED;
			gun.cannon_list = new Transform[] { gun_go.transform };
			return controller;
		}

		/// <summary>
		/// The length of a level: the pause menu's (gui_pause_menu.level_length, the range of its
		/// debug seek), read from a pause menu that is not in the scene.
		/// </summary>
		public static float LevelLength()
		{
			GameObject template = Engine.NewPrefab("gui_pause_menu");
			float length = template.AddComponent<gui_pause_menu>().level_length;
			UnityEngine.Object.DestroyImmediate(template);
			return length;
		}

		/// <summary>
		/// The credits scene (GuiMainMenu.OnLoadCredits): GuiCredits with its music, its home button
		/// and its victory screen (close and full version buttons). It has no
		/// globals object: no player starts there (the empty scene's loader ends its load).
		/// </summary>
		public static void BuildCredits()
		{
			SceneObjects scene = new SceneObjects();
			GameObject credits = scene.Root("credits");
			GameObject music = SceneObjects.Child("Music", credits);
			GuiCredits gui_credits = SceneObjects.Add<GuiCredits>(credits);
			gui_credits.music = SceneObjects.Add<AudioSource>(music);
			gui_credits.music.playOnAwake = false;
			gui_credits.victory_ui_root = SceneObjects.Child("victory", credits, false);
			// The home button; the victory screen's close and full version buttons.
			Button("home_button", credits, gui_credits, "OnClickHomeButton");
			Button("close_button", gui_credits.victory_ui_root, gui_credits, "OnCloseVictoryScreen");
			Button("buy_full_version_button", gui_credits.victory_ui_root, gui_credits, "OnBuyFullVersion");
			scene.Activate();
		}
	}
}
