using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The automatic tester of the debug menu: it plays missions by itself, one after another (or only
/// one), at s_tester_speed times the normal speed. In a mission it sweeps the plane across the
/// screen in place of the player's input (player_controller reads m_smooth_screen_pos), drops
/// bombs and fires the special weapons when allowed; back in the main menu it starts the next
/// mission that the menu has prepared, or opens s_tester_page_open instead. The options are kept in
/// the player prefs.
/// </summary>
[Serializable]
public class PlayerControllerTester : MonoBehaviour
{
	public float sweep_time = 4.0f;
	public float bomb_interval = 5.0f;
	public float special_weapon_interval = 12.0f;
	public float menu_delay = 2.0f;

	[NonSerialized]
	public static PlayerControllerTester s_instance;
	[NonSerialized]
	public static bool s_one_mission;
	[NonSerialized]
	public static bool s_use_bomb = true;
	[NonSerialized]
	public static bool s_use_special_weapons = true;
	[NonSerialized]
	public static float s_tester_speed = 1.0f;
	[NonSerialized]
	public static eGuiMenuPageType s_tester_page_open = eGuiMenuPageType.GMP_NONE;

	[NonSerialized]
	public Vector3 m_smooth_screen_pos = Vector3.zero;

	private float m_time;
	private float m_bomb_timer;
	private float m_weapon_timer;

	public static void StaticInit()
	{
		s_use_bomb = PlayerPrefs.GetInt("tester_use_bomb", 1) != 0;
		s_use_special_weapons = PlayerPrefs.GetInt("tester_use_special_weapons", 1) != 0;
		s_tester_speed = Mathf.Max(1.0f, PlayerPrefs.GetFloat("tester_speed", 1.0f));
	}

	public static void SetUseBomb(bool _use_bomb)
	{
		s_use_bomb = _use_bomb;
		PlayerPrefs.SetInt("tester_use_bomb", _use_bomb ? 1 : 0);
	}

	public static void SetUseSpecialWeapons(bool _use_special_weapons)
	{
		s_use_special_weapons = _use_special_weapons;
		PlayerPrefs.SetInt("tester_use_special_weapons", _use_special_weapons ? 1 : 0);
	}

	/// <summary>
	/// Steps 1, 2, 4, 8 and round again.
	/// </summary>
	public static void ChangeTesterSpeed()
	{
		s_tester_speed = (s_tester_speed >= 8.0f) ? 1.0f : s_tester_speed * 2.0f;
		PlayerPrefs.SetFloat("tester_speed", s_tester_speed);
		if (s_instance && !player_controller.s_paused && Time.timeScale != 0)
			Time.timeScale = globals.s_game_time_scale * s_tester_speed;
	}

	/// <summary>
	/// Creates the tester (kept across scenes) and starts the prepared mission.
	/// </summary>
	public static void TesterStart(bool _one_mission)
	{
		StaticInit();
		s_one_mission = _one_mission;
		if (!s_instance)
		{
			GameObject go = new GameObject("player_controller_tester");
			DontDestroyOnLoad(go);
			go.AddComponent(typeof(PlayerControllerTester));
		}
		s_instance.OnMainMenuStarted();
	}

	public static void TesterStop()
	{
		if (!s_instance)
			return;
		Destroy(s_instance.gameObject);
		s_instance = null;
		if (Time.timeScale != 0)
			Time.timeScale = globals.s_game_time_scale;
	}

	public virtual void Awake()
	{
		s_instance = this;
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// The main menu is up (after a mission or at the start): go on with the next mission.
	/// </summary>
	public virtual void OnMainMenuStarted()
	{
		StopAllCoroutines();
		StartCoroutine(StartMissionCR());
	}

	private IEnumerator StartMissionCR()
	{
		float wait_until = Time.realtimeSinceStartup + menu_delay;
		while (Time.realtimeSinceStartup < wait_until)
			yield return null;
		if (s_tester_page_open != eGuiMenuPageType.GMP_NONE)
		{
			GuiMainMenu.ActivateMenuPage(s_tester_page_open);
			yield break;
		}
		Missions.LoadPreparedMission();
	}

	/// <summary>
	/// A mission has started (player_controller.StartInitPlayer): leave the plane selection and run
	/// at tester speed.
	/// </summary>
	public virtual IEnumerator OnGameStarted()
	{
		m_time = 0;
		m_bomb_timer = bomb_interval;
		m_weapon_timer = special_weapon_interval;
		m_smooth_screen_pos = new Vector3(PlatformUtils.GetScreenWidth() * 0.5f, PlatformUtils.GetScreenHeight() * 0.2f, 0);
		float wait_until = Time.realtimeSinceStartup + 1.0f;
		while (Time.realtimeSinceStartup < wait_until)
			yield return null;
		if (player_controller.s_paused)
			globals.WorldPause(false, true);
		Time.timeScale = globals.s_game_time_scale * s_tester_speed;
	}

	/// <summary>
	/// One frame of flying, called by player_controller in place of reading the input.
	/// </summary>
	public virtual void UpdateInternal()
	{
		float dt = Time.deltaTime;
		m_time += dt;
		float w = PlatformUtils.GetScreenWidth();
		float h = PlatformUtils.GetScreenHeight();
		float phase = sweep_time > 0 ? m_time * 2.0f * Mathf.PI / sweep_time : 0;
		m_smooth_screen_pos = new Vector3(w * (0.5f + 0.4f * Mathf.Sin(phase)), h * (0.25f + 0.1f * Mathf.Sin(phase * 0.5f)), 0);

		player_controller player = player_controller.s_instance;
		if (!player || !player.IsAlive() || player.IsAnimated())
			return;
		PlayerPlaneModel plane = player.GetActivePlaneModel();
		if (s_use_bomb)
		{
			m_bomb_timer -= dt;
			if (m_bomb_timer <= 0)
			{
				m_bomb_timer = bomb_interval;
				// Slot 0 of weapons_active is the bomb.
				if (plane.weapons_active != null && plane.weapons_active.Length != 0 && plane.weapons_active[0] && !plane.IsBombReloading())
				{
					plane.ActivateBomb();
					Stats.StatsBombDropped();
				}
			}
		}
		if (s_use_special_weapons && plane.weapons_active != null)
		{
			m_weapon_timer -= dt;
			if (m_weapon_timer <= 0)
			{
				m_weapon_timer = special_weapon_interval;
				// Slot 0 is the bomb.
				for (int i = 1; i < plane.weapons_active.Length; i++)
				{
					if (plane.weapons_active[i] && plane.weapons_active[i].IsActivable())
					{
						plane.ActivateOneSlotWeapon(i, plane.weapons_active);
						break;
					}
				}
			}
		}
	}
}
