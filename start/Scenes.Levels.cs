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

		public static void BuildPlayerData()
		{
		}

		public static void BuildMissionLevel(MissionInfo _mission)
		{
		}

		public static void BuildCredits()
		{
		}
	}
}
