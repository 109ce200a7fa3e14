/*
 * Runs a pause overlay, plus a plane-selection screen shown after a level loads, both drawn from
 * OnGUI and driven by one integer state machine. OnShowPauseMenu or InitPauseMenu resets the
 * state. OnGUI then fades the overlay in over half a second of real time and draws the page chosen
 * by m_menu_type: main, confirm-exit, settings or debug-quality. After Resume it fades the overlay
 * out and resumes the world. OnGameStartedFromShop ends the plane-selection screen. Confirming
 * exit sets a flag so the next OnGUI saves scores, updates matching challenges and loads the main
 * menu.
 */
using UnityEngine;
using System;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class gui_pause_menu : MonoBehaviour
{
    public GUISkin mySkin;
    /// <summary>
    /// Upper bound of the debug position slider in GUIPauseMenu.
    /// </summary>
    public int level_length = 6500;
    /// <summary>
    /// Played when the menu opens and on Resume; Awake makes it ignore AudioListener.volume.
    /// </summary>
    public AudioSource pause_sound;
    
    gui_settings m_gui_settings;
    /// <summary>
    /// Camera offset along z from the start position, shown and edited by the debug slider.
    /// </summary>
    float m_debug_pos;
    /// <summary>
    /// 0 and 1 fade in, 2 is fully shown and the only state where buttons act, 3 and 4 fade out, 5
    /// finishes closing, 6 is closed. A finished fade adds 2, so 0 becomes 2 and 3 becomes 5.
    /// </summary>
    int m_state;
    /// <summary>
    /// Taken from Time.realtimeSinceStartup, so fades keep running while the world is paused.
    /// </summary>
    float m_fade_in_start_time;
    /// <summary>
    /// True while the plane-selection screen replaces the pause menu; OnGUI then takes its own
    /// branch.
    /// </summary>
    bool m_level_loaded_screen;
    /// <summary>
    /// Set by the Yes button in GUIConfirmExit and acted on in the next OnGUI.
    /// </summary>
    bool m_load_main_menu;
    GUIMy m_gui_my;
    GUIMy m_gui_exit;
    /// <summary>
    /// Once the slider has moved, the black overlay is replaced by lowering the menu's own alpha,
    /// so the scene stays visible.
    /// </summary>
    bool m_debug_pos_changed;
    VehicleController7 m_vehicle_controller;
    TailGunnerController m_tail_gunner_controller;
    /// <summary>
    /// Loading music volume captured when the game starts; the fade-out scales from this value.
    /// </summary>
    float m_loading_music_start_volume;
    
    ePauseMenuType m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
    float m_prev_time;
    
    public virtual void Awake()
	{        
	    // Two separate GUIMy helpers keep keyboard focus for the main page apart from the
	    // exit-confirmation page.
	    m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;    
	    m_gui_exit = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
	    m_gui_exit.SetHorizontal(true);
	    
	    m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;

	    m_gui_settings = GetComponent(typeof(gui_settings)) as gui_settings;
	    if (pause_sound)
	        pause_sound.ignoreListenerVolume = true;
        
	    if (PlatformUtils.IsLandscape())
            PlatformUtils.SetWideGui(false);
	}
	
	/// <summary>
	/// Runs when a level starts. With the main menu initialized, or with the debug flag set, it
	/// opens the plane-selection screen and the shop. Otherwise it starts the music and disables
	/// this object.
	/// </summary>
	public virtual void InitPauseMenu()
	{
		m_debug_pos = 0;
		m_state = 0;
		m_fade_in_start_time = 0;
		m_level_loaded_screen = false;
		m_load_main_menu = false;   
		m_debug_pos_changed = false;
		m_loading_music_start_volume = 0;
	
        if (gui_main_menu.s_initialized || globals.s_debug_show_plane_select_always)
        {
            m_level_loaded_screen = true;      
            // Without the main menu, the plane saved by OnGameStartedFromShop is restored from
            // PlayerPrefs.
            if (!gui_main_menu.s_initialized)
                player_controller.s_plane_model_ix = PlayerPrefs.GetInt("last_selected_plane");
            player_controller.s_preview_model_weapon_ix = 1;
            
            m_prev_time = Time.realtimeSinceStartup;
            player_controller.s_instance.UpdatePlaneModel();
            player_controller.s_instance.GetActivePlaneModel().ActivateFirstSpecificMainWeapon();
            GuiHud.ShowPlaneSelection();
            
            gui_airplane.Activate();
            
            if (GlobalPlayerData.s_instance != null)
            {
                GuiHud.HideTapToStart();
                
                if (GlobalPlayerData.s_instance.shop_instance != null && GlobalPlayerData.s_instance.shop_instance.active)
                    GlobalPlayerData.s_instance.shop_instance.SendMessage("OnGameStartShowShop", null, SendMessageOptions.DontRequireReceiver);
                    
                GuiShop.GetInstance().gameObject.SetActive(true);
                GuiShop.GetInstance().OnShowShop();
                GuiShop.GetInstance().gameObject.BroadcastMessage("ResetAnchors", null, SendMessageOptions.DontRequireReceiver);
                AdsUtils.RequestInterstitial();
            }
            iCadeBinding.ClearState();
		}
		else
		{
		    if (gui_settings.GetMusic())
			    gui_settings.GetMusic().Play();
			// Disabling the object stops OnGUI and Update, so nothing of this menu is drawn.
			gameObject.active = false;
		}
		
		GUIMy.ShowCursor();
	}
	
	public virtual void Update()
	{
		// Draws the airplane preview every frame the object is active.
		gui_airplane.DrawAirplane(PlatformUtils.GuiRect(60,225,200,200));
	}
	
	public virtual void OnGUI()
	{   
	    useGUILayout = false;
	    
        GUI.skin = mySkin;
		
		float alpha = 0;
		
		// iCade input is polled here, so the Resume check in GUIPauseMenu sees the state for this
		// frame.
		if (player_controller.s_controlls_type == (int)eControllsType.CTRL_ICADE)
		    iCadeBinding.updateState();
		
		if (m_level_loaded_screen)
		{
            // The plane-selection screen has no fade-in; it jumps straight to state 2.
            if (m_state == 0)
            {
                m_fade_in_start_time = Time.realtimeSinceStartup;
                m_state = 2;
            }
            
            if (m_state == 2)
            {
                int prev_blink_state = (int)(Time.realtimeSinceStartup * 2);
                GUI.color = new Color(1, 1, 1, 1);
                
                float b_height = globals.s_plane_selection_count <= 2 ? 0 : 160;

                if ((GuiHud.s_instance && GuiHud.s_instance.gui_plane_selection && GuiHud.s_instance.gui_plane_selection.in_game_plane_selection) || globals.s_plane_selection_ingame_allowed)
                {
                    int prev_idx = player_controller.s_plane_model_ix;

                    GUI.color = new Color(1, 1, 1, 0);

                    GUI.color = new Color(1, 1, 1, 1);
                }
                
                bool p2_ready = false;
                
                PlatformUtils.SetGuiOffsetY(0);
            }
            
            // State 3 is entered through OnGameStartedFromShop. A black overlay fades from 0.8
            // opacity to zero over 0.5 s, and the loading music fades with it. For example, 0.1 s
            // gives alpha 0.2, overlay 0.64 and volume at 80%.
            if (m_state == 3)
            {
                alpha = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
                if (alpha < 1)
                {
                    GUI.color = new Color(0, 0, 0, (1 - alpha) * 0.8f);
                    GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                    if (gui_loading_screen.s_music_go && gui_loading_screen.s_music_go.audio)
                        gui_loading_screen.s_music_go.audio.volume = m_loading_music_start_volume * (1 - alpha);
                }
                else
                {
                    // At the end of the fade the loading music object is stopped, destroyed and
                    // cleared, so a later pass cannot touch it.
                    if (gui_loading_screen.s_music_go)
                    {
                        if (gui_loading_screen.s_music_go.audio)
                            gui_loading_screen.s_music_go.audio.Stop();
                        DestroyObject(gui_loading_screen.s_music_go);
                        gui_loading_screen.s_music_go = null;
                    }
                
                    gui_airplane.Deactivate();
                    m_fade_in_start_time = Time.realtimeSinceStartup;
                    m_state = 6;
                    m_level_loaded_screen = false;
                    gameObject.active = false;
                    GUIMy.HideCursor();
                }
            }
		    
		    GUIMy.RenderCursor();
		}
		else
		{
            // Fade by real time: alpha = 2 × elapsed seconds. States 0 and 1 fade in, 3 and 4 fade
            // out. For example, 0.1 s into state 3 gives GUI alpha 0.8. Once alpha reaches 1 the
            // state advances by 2.
            if (m_state == 0 || m_state == 3 || m_state == 1 || m_state == 4)
            {//fade in
                alpha = 2 * (Time.realtimeSinceStartup - m_fade_in_start_time);
                if (alpha < 1)
                {
                    if (m_state == 1 || m_state == 3 || m_state == 4)
                        alpha = 1 - alpha;
                    GUI.color = new Color(1, 1, 1, alpha);
                }
                else
                {
                    m_fade_in_start_time = Time.realtimeSinceStartup;
                    ++m_state;
                    ++m_state;
                    
                    // The cursor appears only when the fade-in ends, which is also when buttons
                    // start acting.
                    if (m_state == 2)
                        GUIMy.ShowCursor();
                }
            }
            
            if (m_load_main_menu)
            {
                // Resets the time scale before leaving, in case the pause froze it.
                Time.timeScale = 1;
                if (gui_main_menu.s_initialized)
                {
                    PlayerInventory.SaveCoins();
                    // Scores are stored only for survival runs or event runs. An event's progress
                    // under its identifier takes precedence over the classic survival score.
                    if (globals.IsSurvival() || Achievements.s_event_playing)
                    {
                        string prefs_id = string.Empty;
                        int score = 0;
                        if (Achievements.s_event_playing)
                        {                            
                            prefs_id = Achievements.s_event_playing.GetIdentifier();
                            score = Achievements.s_event_playing.GetCurrentAchievementProgress();
                        }
                        else
                        {
                            prefs_id = ScoreTypes.CLASSIC.ToString();
                            score = (int)globals.s_player_score;
                        }

                        ScorePrefs.SetInt(prefs_id, score);
                        // Scores are written to the database only when local data changed.
                        if (ScorePrefs.LocalDataChanged)
                            StartCoroutine(ScorePrefs.SaveItemsToDB());

                        if (ChallengeManager.ActiveChallenges.Count > 0)
                        {
                            ObscuredPrefs.SetInt("last_played_score", score);

                            // Each active challenge for the event just played (or without an
                            // event, for a survival run) gets this run's score, finish time and the
                            // result-seen flag; going in reverse order keeps the indices valid if
                            // the list shrinks.
                            for (int i = ChallengeManager.ActiveChallenges.Count - 1; i >= 0; i--)
                            {
                                if (Achievements.s_event_playing)
                                {
                                    if (Achievements.s_event_playing.GetIdentifier() == ChallengeManager.ActiveChallenges[i].EventId)
                                    {
                                        ChallengeManager.ActiveChallenges[i].Finished = InternetTime.UTCNow;
                                        ChallengeManager.ActiveChallenges[i].RecipientScore = score;
                                        ChallengeManager.ActiveChallenges[i].RecipSawResult = true;
                                    }
                                }
                                else if (string.IsNullOrEmpty(ChallengeManager.ActiveChallenges[i].EventId))
                                {
                                    ChallengeManager.ActiveChallenges[i].Finished = InternetTime.UTCNow;
                                    ChallengeManager.ActiveChallenges[i].RecipientScore = score;
                                    ChallengeManager.ActiveChallenges[i].RecipSawResult = true;
                                }
                            }
                        }
                    }
                    
                    // Cleared even for runs that stored no score, so the main menu starts without
                    // an active event.
                    Achievements.s_event_playing = null;
                }
                globals.s_tutorial = false;
                Missions.LoadMainMenu();
            }
            else
            {
                // The menu is drawn during fade-in, while shown and during fade-out. Once state 5
                // is reached it is no longer drawn.
                if (m_state == 0 || m_state == 1 || m_state == 2 || m_state == 3)
                {
                    if (globals.s_debug && (m_debug_pos_changed || m_menu_type == ePauseMenuType.PAUSE_MENU_DEBUG_QUALITY))
                    {
                        // Debug view dims the page itself: 0.4 alpha on the quality page, 0.25
                        // otherwise.
                        float cur_a = m_menu_type != ePauseMenuType.PAUSE_MENU_DEBUG_QUALITY ? 0.25f : 0.4f;
                        Color cur_color = GUI.color;
                        cur_color.a = cur_a;
                        GUI.color = cur_color;
                    }
                    else
                    {
                        Color color = GUI.color;
                        // The black backdrop follows the fade: its alpha is 0.8 times the current
                        // GUI alpha.
                        GUI.color = new Color(0, 0, 0, 0.8f * color.a);
                        GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_gui_settings.white_texture);
                        GUI.color = color;
                    }
                        
                    switch (m_menu_type)
                    {
                        case ePauseMenuType.PAUSE_MENU_MAIN:
                            GUIPauseMenu();
                            break;
                            
                        case ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT:
                            GUIConfirmExit();
                            break;
                            
                        case ePauseMenuType.PAUSE_MENU_SETTINGS:
                            m_gui_settings.GUIPlayerSettings();
                            break;
                            
                        case ePauseMenuType.PAUSE_MENU_DEBUG_QUALITY:
                            GuiDebugQuality();
                            break;
                    }
                }
                
                // Closing finishes here, after the fade-out: the world and its audio resume and
                // the object disables itself.
                if (m_state == 5)
                {
                    m_state = 6;
                    gameObject.active = false;
                    player_controller.WorldPause(false);
                    player_controller.PlayMusicAndSounds(true);
                    GUIMy.HideCursor();
                }
                GUIMy.RenderCursor();
            }
        }
	}
	
	public virtual void UpdateChallengeCallback(VelvoNia.Objects.ChallengeDBO _challenge)
	{}
	
	/// <summary>
	/// Called when play starts from the shop. It hides the selection UI and saves the chosen plane
	/// for the next InitPauseMenu. It starts the state 3 fade while m_level_loaded_screen is still
	/// true, and unpauses the world.
	/// </summary>
	public virtual void OnGameStartedFromShop()
	{
	    Debug.Log("OnGameStartedFromShop: " + player_controller.s_plane_model_ix);
	    
	    GuiHud.HideTapToStart();
	    GuiHud.HidePlaneSelection();
	    AdsUtils.HideAds();
	    
	    m_state = 3;
		PlayerPrefs.SetInt("last_selected_plane", player_controller.s_plane_model_ix);
		player_controller.s_preview_model_weapon_ix = 0;
        player_controller.s_instance.UpdatePlaneModel();
        
        if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
        {
            player_controller.s_instance_player_2.transform.root.gameObject.SetActive(true);
            // In co-op, player 2 gets the same plane type as player 1.
            player_controller.s_instance_player_2.UpdatePlaneModelByType(player_controller.s_instance.GetActivePlaneModel().plane_type);
        }
        
        
        if (gui_main_menu.s_initialized)
            SceneResources.CollectResources();

        
		m_fade_in_start_time = Time.realtimeSinceStartup;
        GUIMy.HideCursor();
        
        DamageManager.Init();

        player_controller.WorldPause(false);
        player_controller.PlayMusicAndSounds(true);
        
        // Must run before the first state 3 frame, because OnGUI scales the music volume down from
        // this value.
        if (gui_loading_screen.s_music_go && gui_loading_screen.s_music_go.audio)
            m_loading_music_start_volume = gui_loading_screen.s_music_go.audio.volume;
	}
	
	/// <summary>
	/// Lists the achievements for the current mission, part, difficulty and mode, one 12-pixel row
	/// each. Row y is 380 + i × 12 with i starting at 1, so the third entry sits at y 416. Done
	/// entries show text_2 in an orange tint, the others show text_1.
	/// </summary>
	public virtual void GUIAchievements()
	{	    
	    Color color = GUI.color;
	    
		GUI.Box(PlatformUtils.GuiRect(0, 0 + 355, 320, 81), string.Empty, new GUIStyle("box_2_dark"));
		
		globals.EmbosedText(PlatformUtils.GuiRect(0, 5 + 355, 320, 30), (globals.s_game_mode != 0 ? "Survival" : "Arcade") + " - " + globals.GetDifficultyText(), new Color(0.2f, 0.1f, 0.05f, color.a), false);

		Achievement achievement = null;
		int i = 1;

		int j = 0;
		int text_idx = -1; 

		int ach_size = 12;
		Achievement[] achievements = Achievements.GetAchievementsForMission(Missions.s_mission_id, Missions.s_mission_part, globals.GetDifficultyModulo(), (eGameMode)globals.s_game_mode);
		if (achievements != null)
			for (j = 0; j < achievements.Length; j++)
			{
				achievement = achievements[j];
				int y = 380 + i * ach_size;
				if (achievement.done)
				{
				    GUI.color = new Color(1, 1, 1, color.a);
                    globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + ach_size + 5, y, 320 - ach_size - 5, ach_size), achievement.text_2, new Color(1.5f, 0.9f, 0.0f, 2));

					text_idx++;
				}
				else
				{
					GUI.color = new Color(0.3f, 0.3f, 0.3f, 0.75f * color.a);
					
					GUI.color = new Color(1, 1, 1, color.a);
					
					globals.ShadowTextSmall2(PlatformUtils.GuiRect(10 + ach_size + 5, y, 320 - ach_size - 5, ach_size), achievement.text_1, new Color(2, 2, 2, 2));
				}
				i++;
			}
	    
        GUI.color = color;
	}
	
	/// <summary>
	/// Draws the main pause page. Buttons act only in state 2, so clicks during a fade are ignored.
	/// The else-if chain handles at most one action per frame.
	/// </summary>
	public virtual void GUIPauseMenu()
	{	    
		GUI.Box(PlatformUtils.GuiRect(0, 77, 320, 306), string.Empty, new GUIStyle("box_2_dark"));
		globals.ShadowText(PlatformUtils.GuiRect(50, 80, 220, 50), "Pause", new Color(1, 1, 1, 1));
		
		if (m_state == 2 && globals.s_debug)
		{
		    GUI.Label(PlatformUtils.GuiRect(50, 10, 100, 50), "FPS");
            GUIMy.Rectangle(PlatformUtils.GuiRect(0, 10, 50, 50));
		    bool _prev_debug_fps = player_controller.s_fps_visible;
            player_controller.s_fps_visible = GUI.Toggle(PlatformUtils.GuiRect(0, 10, 50, 50), player_controller.s_fps_visible, " ");
            if (_prev_debug_fps != player_controller.s_fps_visible)
                PlayerPrefs.SetInt("s_fps_visible", !player_controller.s_fps_visible ? 0 : 1);
            if (GUI.Button(PlatformUtils.GuiRect(160, 10, 160, 50), "Quality", new GUIStyle("button_small")))
                m_menu_type = ePauseMenuType.PAUSE_MENU_DEBUG_QUALITY;
		}

		// Shifts the achievements block down by the height of a 40-unit rect, then resets the
		// offset so the buttons keep their layout.
		PlatformUtils.SetGuiOffsetY(PlatformUtils.GuiRect(0, 0, 10, 40).height);
        GUIAchievements();
        PlatformUtils.SetGuiOffsetY(0);
		
		m_gui_my.BeginKeys();
		// Cancel, Pause and Menu keys and any iCade button also resume.
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, 130, 220, 50), "Resume") || 
		    m_gui_my.GetCancelKeyDown() || 
		    m_gui_my.GetKeyDown(KeyCode.Pause) || 
            m_gui_my.GetKeyDown(KeyCode.Menu) ||
		    iCadeBinding.IsDownAnyButton())
		{
			// Resume starts the fade-out (state 3). In debug builds the camera triggers are sought
			// from offset 0 first.
			if (m_state == 2)
			{
				m_state = 3;
				if (globals.s_debug)
				    camera_movement.s_instance.SeekTriggers(true, 0);
				m_fade_in_start_time = Time.realtimeSinceStartup;
				if (pause_sound)
				{
				    pause_sound.Stop();
				    pause_sound.Play();
				}
			}
		}
		else
		if (!globals.s_apple_demo && m_gui_my.Button(PlatformUtils.GuiRect(50, 240, 220, 50), "Settings"))
		{
			if (m_state == 2)
				m_menu_type = ePauseMenuType.PAUSE_MENU_SETTINGS;
		}
		else
		if (m_gui_my.Button(PlatformUtils.GuiRect(50, !globals.s_apple_demo ? 300 : 280, 220, 50), "Exit to menu"))
		{
		    if (m_state == 2)
		    {
                m_menu_type = ePauseMenuType.PAUSE_MENU_CONFIRM_EXIT;
                m_gui_exit.InitFocus(1);
            }
		}
		else
		{
            // EndKeys runs only when no button fired this frame.
            m_gui_my.EndKeys();
            if (m_state == 2 && globals.s_debug)
            {
                float prev_debug_pos = m_debug_pos;
                m_debug_pos = GUI.HorizontalSlider(PlatformUtils.GuiRect(10, 384, 300, 22), m_debug_pos, 0, level_length);
			    // A change above 0.5 counts as a move and switches the backdrop to the dimmed
			    // debug view.
			    if (Mathf.Abs(prev_debug_pos - m_debug_pos) > 0.5f)
				    m_debug_pos_changed = true;
                camera_movement.s_instance.SetDebugPos(m_debug_pos);
		    }
		}
	}
	
	/// <summary>
	/// Confirm page using the horizontal m_gui_exit helper. Yes releases scene resources and leaves
	/// loading to the next OnGUI; No returns to the main page.
	/// </summary>
	public virtual void GUIConfirmExit()
	{		
		GUI.Box(PlatformUtils.GuiRect(17,97,286,206), string.Empty, new GUIStyle("box_2_dark"));
		GUIMy.Label(PlatformUtils.GuiRect(50,120,220,50), "Exit to menu?");
		m_gui_exit.BeginKeys();
		if (m_gui_exit.Button(PlatformUtils.GuiRect(30,220,100,50), "Yes"))
		{			
			SceneResources.ReleaseResources();
			m_load_main_menu = true;
		}
		else if (m_gui_exit.Button(PlatformUtils.GuiRect(190,220,100,50), "No"))
		{
			m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
		}
		else m_gui_exit.EndKeys();
	}
	
	public virtual void GuiDebugQuality()
	{
	    RenderSettingsMy.OnGuiQualitySettings();
        if (GUI.Button(PlatformUtils.GuiRect(80, 440, 160, 40), "Back", new GUIStyle("button_small")))
            m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
	}
	
	/// <summary>
	/// Returns to the main page and clears iCade state, so the button that closed settings does not
	/// also trigger Resume.
	/// </summary>
	public virtual void OnLeaveSettings()
	{
		m_menu_type = ePauseMenuType.PAUSE_MENU_MAIN;
        iCadeBinding.ClearState();
	}

	/// <summary>
	/// Opens the pause menu with a fade-in from state 0. Focus goes to index 0 and the world audio
	/// is paused. The slider starts at the camera's current distance from its start position.
	/// </summary>
	public virtual void OnShowPauseMenu()
	{
		print("OnShowPauseMenu()");
		m_debug_pos = camera_movement.s_camera_pos.z - player_controller.cam_start_position.z;
		m_state = 0;
		m_debug_pos_changed = false;

		m_gui_my.InitFocus(0);		

		m_fade_in_start_time = Time.realtimeSinceStartup;
		player_controller.PauseMusicAndSounds();
		if (pause_sound)
		{
		    pause_sound.Stop();
		    pause_sound.Play();
		}
	}
	
	public virtual void SetVehicleController(VehicleController7 _vehicle_controller)
	{
		m_vehicle_controller = _vehicle_controller;
	}
	
	public virtual void SetTailGunnerController(TailGunnerController _tail_gunner_controller)
	{
		m_tail_gunner_controller = _tail_gunner_controller;
	}
}
