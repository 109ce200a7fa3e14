using System;
using UnityEngine;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;

namespace Start
{
	public static partial class Scenes
	{
		/// <summary>
		/// The first scene: the billing system, whose Awake reaches the package check in
		/// BillingCarrierBase (on this host it logs "Error #159" and quits), then the rest of the
		/// boot scene (BuildBootBehindTheCheck).
		/// </summary>
		public static void BuildBoot()
		{
			SceneObjects scene = new SceneObjects();

			// The billing system with one billing item a type, whose store id (unibill_id) is its
			// type's name; prices, currencies and rewards come from the game data
			// (BillingSystem.UpdateFromGameData).
			GameObject billing = scene.Root("BillingSystem");
			SceneObjects.Add<BillingSystem>(billing);
			foreach (BillingItemType type in Enum.GetValues(typeof(BillingItemType)))
			{
				if (type == BillingItemType.BIT_NONE)
					continue;
				BillingItem item = SceneObjects.Child<BillingItem>(type.ToString(), billing);
				item.item_type = type;
				item.unibill_id = type.ToString();
			}
			scene.Activate();

			BuildBootBehindTheCheck();
		}

		/// <summary>
		/// The boot scene without its billing system: where a test of what comes behind the
		/// package check begins. The objects that the game keeps for its whole run (each keeps
		/// itself with DontDestroyOnLoad and the first of its kind wins), a globals object, the
		/// framework object (connection checker, social and events managers) and the boot loader,
		/// which brings up the main menu and then the player data.
		/// </summary>
		public static void BuildBootBehindTheCheck()
		{
			SceneObjects scene = new SceneObjects();
			AddMissions(scene);
			SceneObjects.Add<TextsLibrary>(scene.Root("TextsLibrary"));
			SceneObjects.Add<PersistentObject>(scene.Root("PersistentObject"));
			SceneObjects.Add<PreloadSharedResources>(scene.Root("PreloadSharedResources"));
			SceneObjects.Add<ScreenOrientationHandler>(scene.Root("ScreenOrientationHandler"));
			SceneObjects.Add<InputMy>(scene.Root("InputMy"));
			SceneObjects.Add<globals>(scene.Root("globals"));
			SceneObjects.Add<gui_loading_main_menu>(scene.Root("gui_loading_main_menu"));
			scene.Activate();
			EnsureFramework();
		}

		/// <summary>
		/// The missions object, kept across levels: one MissionPartData child a part of the
		/// campaign, named so that their name order is the unlock order. The parts are those of the
		/// game's own score table (Missions.s_fix_score_info_list), in its order, on the easy
		/// difficulty; the last of them is Missions.s_last_campaign_mission. Each part offers two
		/// revives at game over, for 5 and then 10 gems.
		/// </summary>
		private static void AddMissions(SceneObjects _scene)
		{
			GameObject missions = _scene.Root("Missions");
			SceneObjects.Add<Missions>(missions);
			FixScoreInfo[] parts = Missions.s_fix_score_info_list;
			for (int i = 0; i < parts.Length; i++)
			{
				MissionPartData part = SceneObjects.Child<MissionPartData>("part_" + i.ToString("d2"), missions);
				part.mission_part = new MissionPart(parts[i].mission_id, parts[i].mission_part, (int)eDifficulty.EASY);
				part.revive_list = new ReviveInfo[] { new ReviveInfo { price = 5 }, new ReviveInfo { price = 10 } };
			}
		}

		/// <summary>
		/// The framework's object (connection checker, social and events managers), kept across
		/// levels: made by the boot scene, and by a scene that is built without the boot scene
		/// before it (the one there is is kept).
		/// </summary>
		private static void EnsureFramework()
		{
			GameObject framework = GameObject.Find("Framework");
			if (framework == null)
			{
				framework = new GameObject("Framework");
				UnityEngine.Object.DontDestroyOnLoad(framework);
			}
			if (framework.GetComponent<ConnectionChecker>() == null)
				framework.AddComponent<ConnectionChecker>();
			if (framework.GetComponent<SocialEx>() == null)
				framework.AddComponent<SocialEx>();
			if (framework.GetComponent<EventManager>() == null)
				framework.AddComponent<EventManager>();
		}
	}
}
