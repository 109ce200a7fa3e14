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
		/// The level that each mission scene holds: a globals object; the flying camera
		/// (camera_movement, with its main camera and the level's start at the origin heading +z);
		/// the level's triggers, which the camera runs as it passes them: at the level's end (the
		/// pause menu's level length ahead) the mission victory; the level's bonus manager at the
		/// level's end, with the emitter of the bonuses (BonusParticler).
		/// </summary>
		public static void BuildLevel()
		{
			SceneObjects scene = new SceneObjects();
			SceneObjects.Add<globals>(scene.Root("globals"));
			GameObject camera_root = scene.Root("camera_movement");
			camera_movement movement = SceneObjects.Add<camera_movement>(camera_root);
			GameObject camera = SceneObjects.Child("Main Camera", camera_root);
			camera.tag = "MainCamera";
			movement.camera_obj = SceneObjects.Add<Camera>(camera);
			SceneObjects.Add<AudioListener>(camera);
			GameObject triggers = scene.Root("triggers");
			movement.triggers_root = triggers.transform;

			// The bonus manager sits at the level's end and measures the level from the camera.
			float length = LevelLength();
			GameObject bonus = scene.Root("bonus_manager");
			bonus.transform.position = new Vector3(0, 0, length);
			SceneObjects.Add<BonusManager>(bonus);
			// The bonuses on the way are the particles of one emitter.
			GameObject particler = SceneObjects.Child("bonus_particler", bonus);
			SceneObjects.Add<ParticleEmitter>(particler);
			SceneObjects.Add<ParticleRenderer>(particler);
			// One particle colour a bonus type; no tint.
			BonusParticler bonus_particler = SceneObjects.Add<BonusParticler>(particler);
			bonus_particler.particle_color = new Color[Enum.GetValues(typeof(eBonusType)).Length];
			for (int i = 0; i < bonus_particler.particle_color.Length; i++)
				bonus_particler.particle_color[i] = Color.white;

			GameObject victory = SceneObjects.Child("mission_victory", triggers);
			victory.transform.position = new Vector3(0, 0, length);
			SceneObjects.Add<Trigger>(victory);
			SceneObjects.Add<EventMissionVictory>(victory);

			scene.Activate();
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
		/// The credits scene (GuiMainMenu.OnLoadCredits): GuiCredits with its music.
		/// </summary>
		public static void BuildCredits()
		{
			SceneObjects scene = new SceneObjects();
			SceneObjects.Add<globals>(scene.Root("globals"));
			GameObject credits = scene.Root("credits");
			GameObject music = SceneObjects.Child("Music", credits);
			GuiCredits gui_credits = SceneObjects.Add<GuiCredits>(credits);
			gui_credits.music = SceneObjects.Add<AudioSource>(music);
			gui_credits.music.playOnAwake = false;
			gui_credits.victory_ui_root = SceneObjects.Child("victory", credits, false);
			scene.Activate();
		}
	}
}
