/*
 * Keeps the player, second player, tail gunner, weapons, shop and HUD objects of an additively
 * loaded scene alive across level loads, and switches them on or off. Awake registers the
 * singleton and activates them at the globals position. Start waits a frame, hides them in the
 * main menu and starts the energy refill. InitAlreadyLoaded repeats the activation when the
 * objects already exist, and DeactivateStaticPlayer hides them again.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GlobalPlayerData : MonoBehaviour
{
	public GameObject player_instance;
	public GameObject player_2_instance;
	public GameObject tail_gunner_instance;
	public GameObject weapons_instance;
	public GameObject shop_instance;
	public GameObject hud_instance;

	[NonSerialized]
	public static GlobalPlayerData s_instance;
	[NonSerialized]
	public static bool s_global_player_data_scene_initializing;

	public static void LoadGlobalPlayerData()
	{
		// Loads the scene on top of the current one instead of replacing it.
		Application.LoadLevelAdditive("AirAttack_2_x_Global_Player_Data");
	}

	/// <summary>
	/// Logs and returns null when the instance or its weapons object is missing, so callers must
	/// handle null.
	/// </summary>
	public static GameObject GetSafeWeaponsInstance()
	{
		if (s_instance != null && s_instance.weapons_instance != null)
			return s_instance.weapons_instance;
		Debug.Log("FATAL ERROR, missing object 1_weapons");
		return null;
	}

	public virtual void Awake()
	{
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		// Both flags are true while the SetActive calls below run; the loading flag is cleared at
		// the end of Awake, the scene flag only in Start.
		s_global_player_data_scene_initializing = true;
		globals.s_loading_static_player_data = true;
		if (weapons_instance != null)
			weapons_instance.SetActive(true);
		if (player_instance != null)
		{
			player_instance.transform.position = globals.s_instance.transform.position;
			player_instance.SetActive(true);
		}
		if (player_2_instance != null)
		{
			player_2_instance.transform.position = globals.s_instance.transform.position;
			player_2_instance.SetActive(true);
		}
		if (gui_settings.s_instance != null) gui_settings.s_instance.AwakeInit();
		if (tail_gunner_instance != null)
			tail_gunner_instance.SetActive(true);
		if (shop_instance != null)
		{
			DontDestroyOnLoad(shop_instance);
			if (!Missions.IsMainMenuLoaded())
			{
				// Outside the main menu the shop is parked at Z 10000 and enabled only if globals
				// allows the shop.
				shop_instance.transform.position = new Vector3(0, 0, 10000);
				shop_instance.SetActive(globals.IsShopAllowed());
			}
		}
		if (hud_instance != null)
			DontDestroyOnLoad(hud_instance);
		globals.s_loading_static_player_data = false;
	}

	public virtual IEnumerator Start()
	{
		s_global_player_data_scene_initializing = false;
		// Waits one frame before checking whether the main menu is loaded.
		yield return null;
		if (Missions.IsMainMenuLoaded())
			DeactivateStaticPlayer();
		// The energy refills with time for the whole run, on this object that stays active.
		StartCoroutine(PlayerInventory.s_instance.UpdateEnergyByTimeCR());
	}

	public virtual void InitAlreadyLoaded()
	{
		if (weapons_instance != null)
			weapons_instance.SetActive(true);
		if (player_instance != null)
		{
			player_instance.transform.position = globals.s_instance.transform.position;
			player_instance.SetActive(true);
			// The objects already exist here, so each player's init is called directly instead of
			// through Awake.
			if (player_controller.s_instance)
				player_controller.s_instance.AwakeInitPlayer();
		}
		// The second player is activated only in coop, unlike in Awake, which activates it
		// whenever it is assigned.
		if (player_2_instance != null && VelvoNia.GlobalEx.s_coop)
		{
			player_2_instance.transform.position = globals.s_instance.transform.position;
			player_2_instance.SetActive(true);
			if (player_controller.s_instance_player_2)
				player_controller.s_instance_player_2.AwakeInitPlayer();
		}
		if (gui_settings.s_instance != null) gui_settings.s_instance.AwakeInit();
		if (!Missions.IsMainMenuLoaded() && shop_instance != null)
		{
			shop_instance.transform.position = new Vector3(0, 0, 10000);
			shop_instance.SetActive(globals.IsShopAllowed());
		}
	}

	public virtual void DeactivateStaticPlayer()
	{
		if (weapons_instance != null)
		{
			weapons_instance.SetActive(false);
			BulletSet.DeactivateStaticPlayer();
		}
		if (player_instance != null)
		{
			// Restores each player's default material before its object is disabled.
			if (player_controller.s_instance != null)
				player_controller.s_instance.SetDefaultMaterialSafe();
			player_instance.SetActive(false);
		}
		if (player_2_instance != null)
		{
			if (player_controller.s_instance_player_2 != null)
				player_controller.s_instance_player_2.SetDefaultMaterialSafe();
			player_2_instance.SetActive(false);
		}
		if (shop_instance != null)
			shop_instance.SetActive(false);
		if (tail_gunner_instance != null)
		{
			TailGunnerController tg = (TailGunnerController)tail_gunner_instance.GetComponent(typeof(TailGunnerController));
			if (tg)
				tg.DeactivateStaticPlayer();
		}
	}

	public virtual void Main()
	{
	}
}
