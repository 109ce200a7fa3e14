using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The boot loader, alone in the first scene: it brings the main menu up first, then loads the
/// persistent player data into it (GlobalPlayerData.LoadGlobalPlayerData, additive, so the menu
/// and its globals stay). Its screen stays over the loading until it is done; loading_type says
/// where the player's tap comes in.
/// </summary>
[Serializable]
public class gui_loading_main_menu : MonoBehaviour
{
	/// <summary>
	/// MMLT_NORMAL: load, then go. MMLT_DONT_DESTROY_LOAD_THEN_TAP: load, then the screen stays
	/// over the menu until a tap. MMLT_TAP_THEN_LOAD: wait for a tap, then load.
	/// </summary>
	public MainMenuLoadingType loading_type = MainMenuLoadingType.MMLT_NORMAL;
	public Texture loading_texture;

	/// <summary>
	/// Set while the boot loader is alive.
	/// </summary>
	[NonSerialized]
	public static gui_loading_main_menu s_instance;

	private bool m_wait_for_tap = false;

	public virtual void Awake()
	{
		if (s_instance && s_instance != this)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		// The loader outlives the menu load, because the player data comes after the menu.
		DontDestroyOnLoad(gameObject);
		// The language the player chose holds from the start (the language page, which keeps the
		// choice, wakes only when it is opened).
		GuiSelectLanguage.LoadLanguage();
	}

	public virtual IEnumerator Start()
	{
		if (s_instance != this)
			yield break;
		Analytics.OnGameStarted();
		// One frame with the screen up before anything loads.
		yield return null;

		if (loading_type == MainMenuLoadingType.MMLT_TAP_THEN_LOAD)
			yield return StartCoroutine(WaitForTap());

		globals.s_inside_loading_level = true;
		globals.s_level_loading_time = Time.realtimeSinceStartup;
		Missions.LoadMainMenu(false);
		while (Application.isLoadingLevel || Application.loadedLevelName != Missions.s_main_menu_scene_name)
			yield return null;
		// The menu woke with its globals, which ended the load; the players are placed at it.
		globals.LevelLoaded();
		yield return null;

		if (GlobalPlayerData.s_instance == null)
		{
			GlobalPlayerData.LoadGlobalPlayerData();
			for (int i = 0; i < 10 && (GlobalPlayerData.s_instance == null || GlobalPlayerData.s_global_player_data_scene_initializing); i++)
				yield return null;
		}
		globals.LoadSurvivalDistance();

		if (loading_type == MainMenuLoadingType.MMLT_DONT_DESTROY_LOAD_THEN_TAP)
			yield return StartCoroutine(WaitForTap());

		Destroy(gameObject);
	}

	private IEnumerator WaitForTap()
	{
		m_wait_for_tap = true;
		// A press held from before does not count.
		yield return null;
		while (!(Input.GetMouseButtonDown(0) || PlatformUtils.GetTouchBegan() || InputMy.GetAcceptKey()))
			yield return null;
		m_wait_for_tap = false;
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public virtual void OnGUI()
	{
		GUIMy.BoxColored(new Rect(0, 0, Screen.width, Screen.height), Color.black);
		if (loading_texture)
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), loading_texture, ScaleMode.ScaleAndCrop, false);
		globals.ShadowText(PlatformUtils.GuiRect(50, 400, 220, 50), m_wait_for_tap ? TextsLibrary.s_texts[4] : "Loading", new Color(1, 1, 1, 1));
	}
}
