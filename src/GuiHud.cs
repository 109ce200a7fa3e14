/*
 * Drives the in-game HUD as a single persistent instance. Awake keeps the first copy, builds a
 * pool of enemy health bars and caches child weapon slots. StartInit resets every panel for a new
 * run and queues a challenge banner. Static wrappers forward outside calls to s_instance and do
 * nothing when it is missing. LateUpdate moves the pooled health bars over their enemies and fades
 * the tall-screen border. Coroutines on the shared achievement label and the challenger banner
 * play queued items one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelvoNia.Objects;

/// <summary>
/// Most static members check s_instance and forward to it, so calls made before Awake or after the
/// instance is gone have no effect.
/// </summary>
public class GuiHud : MonoBehaviour
{
    #region vars
    public UILabel score_label;
    public UISprite score_sprite;
    public UITexture score_event_texture;
    public UILabel coins_label;
    public UILabel lifes_label;
    public UILabel debug_label;
    public UILabel score_mp_label;
    public EmojiLabel achievement_label;
    public UILabel tutorial_label;
    /// <summary>
    /// Indexed by the integer value of TutorialActionType in ShowTutorialText; entries may be null.
    /// </summary>
    public GameObject[] tutorial_gos;
    public UISlider health_progress;
    public UISlider health_progress_landscape;
    public UIWidget health_root_widget;
    public GuiRevive gui_revive;
    public GuiPauseMenu gui_pause_menu;
    public GuiActivateFullGame gui_activate_full_game;
    public GuiEvents gui_events;
    public GameObject super_weapon_ammo;
    public UISprite super_weapon_ammo_sprite;
    public GameObject buy_coins_dialog;
    public GameObject buy_gems_dialog;
    public GameObject iap_shop_dialog;
    /// <summary>
    /// StartInit shows or hides every entry by Missions.IsIAPUnlocked; SelectCoinsPlusButtonCR
    /// gives focus to element 0.
    /// </summary>
    public GameObject[] iap_shop_buttons;
    public GameObject iap_shop_header;
    public GuiBillingDialog gui_billing_dialog;
    public GameObject tap_to_start_label;
    public GameObject tap_to_start_fade;
    public UIToggle fps_toggle;
    public UIToggle hud_visible_toggle;
    public GuiShop gui_shop;
    public GuiPlaneSelection gui_plane_selection;
    public UIWidget weapon_selection;
    public GuiHudWeaponSelectionDynamic weapon_selection_dynamic;
    public UIWidget bomb_loaded;
    public UIWidget bomb_reloading;
    public GameObject loading_root;
    public UITexture challenger_photo;
    public UILabel challenger_score;
    public UIWidget challenger_score_parent;
    public UIPanel hud_icons_ui_panel;
    /// <summary>
    /// UpdateButtonsLayout treats the array index as the layout number and activates only the entry
    /// equal to gui_settings.s_buttons_layout.
    /// </summary>
    public GameObject[] buttons_layout_list;
    /// <summary>
    /// Indexed by the integer value of InputMy.s_controller_type; an index past the end clears the
    /// replacement on controller_atlas_ref.
    /// </summary>
    public UIAtlas[] controllers_atlas_list;
    public UIAtlas controller_atlas_ref;
    public GameObject cursor_panel;
    /// <summary>
    /// Template that Awake clones into the enemy health pool; the clones are parented next to it.
    /// </summary>
    public GameObject enemy_health_root;
    public GameObject borders_18_9_root;
    public GameObject borders_9_18_root;
    public UIWidget border_9_18_bottom_ui_widget;

    /// <summary>
    /// Set by the first HUD to run Awake; any later HUD destroys itself.
    /// </summary>
    public static GuiHud s_instance;
    /// <summary>
    /// Read from PlayerPrefs only when globals.s_debug is set, so outside debug it stays true.
    /// </summary>
    public static bool s_hud_visible = true;
    /// <summary>
    /// Time scale applied while the weapon selection is open; ShowWeaponSelectionCR also scales its
    /// wait by it.
    /// </summary>
    private static float s_weapon_selection_time_scale = 1f;

    /// <summary>
    /// Filled once in Awake with GetComponentsInChildren, which skips inactive children; slots
    /// added later are not seen.
    /// </summary>
    private GuiHudWeaponSlot[] m_gui_hud_weapons;
    private UITweener m_tutorial_tween;
    private Camera m_ui_camera;
    /// <summary>
    /// Fixed pool; an entry whose m_enemy_destroyable is null is free for
    /// AddEnemyHealthHudInternal.
    /// </summary>
    private EnemyHealthHud[] m_enemy_health_hud;
    /// <summary>
    /// Starts at 2 on tall screens and drops by 2 per second, so the clamped alpha holds at 1 for
    /// about 0.5 s and then fades over the next 0.5 s.
    /// </summary>
    private float m_border_bottom_alpha = 1f;
    /// <summary>
    /// Element 0 is the message on screen; only the ShowInfoText call that added the first element
    /// runs the display loop.
    /// </summary>
    private List<string> m_info_messages_queue = new List<string>();
    /// <summary>
    /// A null entry hides the current banner and shows nothing new.
    /// </summary>
    private List<ChallengeDBO> m_info_challenges_queue = new List<ChallengeDBO>();
    /// <summary>
    /// ID of the last requested challenger, or null; a repeat request with the same value is
    /// ignored.
    /// </summary>
    private string current_chall_to_beat;
    /// <summary>
    /// Set only by HideTutorialText, so OnTutorialTweenFinished hides the panel after a reverse
    /// play and not after a forward play.
    /// </summary>
    private bool m_wait_hide_tutorial_finish;
    /// <summary>
    /// Weapon waiting for an ammo purchase; set when the dialog opens and cleared on confirm or
    /// cancel.
    /// </summary>
    private PlayerSpecialWeapon m_buy_ammo_weapon;
    #endregion

    #region MonoBehaviour

    public void Awake()
    {
        // A HUD created after the first destroys its own GameObject, so the static references keep
        // pointing at the first one.
        if (s_instance)
        {
            Destroy(gameObject);
        }
        else
        {
            s_instance = this;
            DontDestroyOnLoad(gameObject);
            // Slots must already sit under the HUD, and be active, when Awake runs.
            m_gui_hud_weapons = gameObject.GetComponentsInChildren<GuiHudWeaponSlot>();
            if (debug_label)
            {
                debug_label.gameObject.SetActive(globals.s_debug);
            }
            if (tutorial_label)
            {
                // The tween sits on the label's parent, and that parent is what ShowTutorialText
                // and OnTutorialTweenFinished switch on and off.
                m_tutorial_tween = tutorial_label.transform.parent.GetComponent<UITweener>();
            }
            m_ui_camera = gameObject.GetComponentInChildren<Camera>();
            if (globals.s_debug)
            {
                // A missing key defaults to 1, which means visible.
                s_hud_visible = PlayerPrefs.GetInt("s_hud_visible", 1) == 1;
                if (hud_icons_ui_panel)
                {
                    // Hidden uses a near-zero alpha, not 0.
                    hud_icons_ui_panel.alpha = s_hud_visible ? 1f : 0.00125f;
                }
            }
            if (enemy_health_root)
            {
                // The pool has 20 entries; once all are taken, more enemies get no bar.
                m_enemy_health_hud = new EnemyHealthHud[20];
                for (int i = 0; i < m_enemy_health_hud.Length; i++)
                {
                    GameObject health_go = (GameObject)Instantiate(enemy_health_root);
                    // Local position, rotation and scale are copied after reparenting, so each
                    // clone sits exactly where the template does.
                    health_go.transform.parent = enemy_health_root.transform.parent;
                    health_go.transform.localPosition = enemy_health_root.transform.localPosition;
                    health_go.transform.localRotation = enemy_health_root.transform.localRotation;
                    health_go.transform.localScale = enemy_health_root.transform.localScale;
                    health_go.SetActive(true);
                    m_enemy_health_hud[i] = new EnemyHealthHud();
                    m_enemy_health_hud[i].m_enemy_health_root = health_go.transform;
                    m_enemy_health_hud[i].m_enemy_health_slider = health_go.GetComponentInChildren<UISlider>();
                    m_enemy_health_hud[i].m_enemy_health_label = health_go.GetComponentInChildren<UILabel>();
                    // Only the slider is shown; the text label of each clone stays off.
                    m_enemy_health_hud[i].m_enemy_health_label.gameObject.SetActive(false);
                    // Clones start hidden; LateUpdate shows one only after an enemy is assigned
                    // and the bar is positioned.
                    health_go.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Resets the HUD for a new run; it relies on the caches built in Awake.
    /// </summary>
    public void StartInit()
    {
        int i = 0;
        HideRevive();
        if (m_tutorial_tween)
        {
            m_tutorial_tween.gameObject.SetActive(false);
        }
        // Tap-to-start is shown only when no gui_loading_main_menu instance exists.
        if (gui_loading_main_menu.s_instance == null)
        {
            ShowTapToStart();
        }
        else
        {
            HideTapToStart();
        }
        if (health_progress != null && health_progress_landscape != null)
        {
            // Exactly one of the portrait and landscape health bars is left active.
            health_progress.gameObject.SetActive(!PlatformUtils.IsLandscape());
            health_progress_landscape.gameObject.SetActive(PlatformUtils.IsLandscape());
        }
        if (globals.s_debug && fps_toggle)
        {
            fps_toggle.gameObject.SetActive(true);
            fps_toggle.value = player_controller.s_fps_visible;
        }
        if (globals.s_debug && hud_visible_toggle)
        {
            hud_visible_toggle.gameObject.SetActive(true);
            hud_visible_toggle.value = s_hud_visible;
        }
        UpdateButtonsLayout();
        if (weapon_selection)
        {
            weapon_selection.gameObject.SetActive(true);
            if (weapon_selection.collider)
            {
                // Re-enabled here because UpdateGuiInternal turns this collider off when no weapon
                // is activable.
                weapon_selection.collider.enabled = true;
            }
            if (m_gui_hud_weapons != null)
            {
                // Hides the parent object of every cached weapon slot.
                for (i = 0; i < m_gui_hud_weapons.Length; i++)
                {
                    if (m_gui_hud_weapons[i].transform.parent)
                    {
                        m_gui_hud_weapons[i].transform.parent.gameObject.SetActive(false);
                    }
                }
            }
        }
        if (weapon_selection_dynamic)
        {
            weapon_selection_dynamic.gameObject.SetActive(false);
        }
        if (bomb_loaded)
        {
            bomb_loaded.gameObject.SetActive(true);
        }
        if (bomb_reloading)
        {
            bomb_reloading.gameObject.SetActive(false);
        }
        if (loading_root)
        {
            loading_root.SetActive(false);
        }
        EventScreenFade.s_enabled = true;
        ResetChallengeToBeat();
        ResetInfoText();
        GuiEvents.s_instance = gui_events;
        // Beaten challenges only set has_beaten. During an event, the first unbeaten challenge
        // whose EventId matches the event identifier is shown. Otherwise it is the first unbeaten
        // one with an empty EventId. Example without an event: [A beaten, B EventId empty, C] sets
        // has_beaten on A, then shows B and stops.
        if (globals.IsSurvival() || Achievements.s_event_playing)
        {
            bool challenge_shown = false;
            bool has_beaten = false;
            for (i = 0; i < ChallengeManager.SortedActiveChallenges.Count; i++)
            {
                if (ChallengeManager.SortedActiveChallenges[i].Beaten)
                {
                    has_beaten = true;
                }
                else if (Achievements.s_event_playing)
                {
                    if (Achievements.s_event_playing.GetIdentifier() == ChallengeManager.SortedActiveChallenges[i].EventId)
                    {
                        StartCoroutine(ShowNextChallengeToBeat(ChallengeManager.SortedActiveChallenges[i]));
                        challenge_shown = true;
                        break;
                    }
                }
                else if (string.IsNullOrEmpty(ChallengeManager.SortedActiveChallenges[i].EventId))
                {
                    StartCoroutine(ShowNextChallengeToBeat(ChallengeManager.SortedActiveChallenges[i]));
                    challenge_shown = true;
                    break;
                }
            }
            if (challenge_shown)
            {
                // Counted only when a challenge banner was started.
                Stats.AddStats(eEnemyType.CHALLENGE_PLAYED);
            }
            else if (has_beaten)
            {
                StartCoroutine(ShowNextChallengeToBeat(null));
            }
        }
        if (gui_billing_dialog)
        {
            gui_billing_dialog.Init();
        }
        if (iap_shop_buttons != null)
        {
            bool iap_unlocked = Missions.IsIAPUnlocked();
            for (i = 0; i < iap_shop_buttons.Length; i++)
            {
                if (iap_shop_buttons[i])
                {
                    iap_shop_buttons[i].SetActive(iap_unlocked);
                }
            }
        }
        // True except in debug with the HUD hidden; the panel then starts near transparent so
        // ShowHudSmooth can fade it in.
        if (!globals.s_debug || s_hud_visible)
        {
            if (hud_icons_ui_panel)
            {
                hud_icons_ui_panel.alpha = 0.00125f;
            }
        }
        if (borders_18_9_root != null)
        {
            // The height check prevents division by zero. Example: 2160x1080 gives 2.0 > 1.8, so
            // the borders show; 1920x1080 gives about 1.78, so they do not.
            if (Screen.height > 0 && 1f * Screen.width / Screen.height > 1.8f)
            {
                borders_18_9_root.SetActive(true);
            }
            else
            {
                borders_18_9_root.SetActive(false);
            }
        }
        if (borders_9_18_root != null)
        {
            // Example: 1080x2160 gives 0.5 < 0.53, so the tall borders show; 1080x1920 gives
            // 0.5625, so they do not.
            if (Screen.height > 0 && 1f * Screen.width / Screen.height < 0.53f)
            {
                borders_9_18_root.SetActive(true);
                if (border_9_18_bottom_ui_widget)
                {
                    border_9_18_bottom_ui_widget.gameObject.SetActive(true);
                    m_border_bottom_alpha = 2f;
                    border_9_18_bottom_ui_widget.alpha = 1f;
                }
            }
            else
            {
                borders_9_18_root.SetActive(false);
            }
        }
        // Calls ResetAnchors on components in the HUD hierarchy that define it;
        // DontRequireReceiver stops Unity from raising an error where none does.
        gameObject.BroadcastMessage("ResetAnchors", null, SendMessageOptions.DontRequireReceiver);
    }

    public void OnApplicationPause(bool _pause)
    {
        if (_pause)
        {
            // Opens the pause menu only if the game is not already paused and the menu is not
            // already showing, so it is never opened twice.
            if (!player_controller.s_paused && gui_pause_menu != null && !gui_pause_menu.gameObject.active)
            {
                WorldPause();
            }
        }
        else
        {
            // On resume this calls player_controller.PauseMusicAndSounds.
            player_controller.PauseMusicAndSounds();
        }
    }

    /// <summary>
    /// Runs after Update, so bars follow the enemy positions of the current frame.
    /// </summary>
    public void LateUpdate()
    {
        // Both the UI camera and the game camera are needed to convert positions between the two
        // views.
        if (!UICamera.currentCamera)
        {
            return;
        }
        if (!camera_movement.s_camera)
        {
            return;
        }
        for (int i = 0; i < m_enemy_health_hud.Length; i++)
        {
            if (m_enemy_health_hud[i].m_enemy_destroyable != null)
            {
                Vector3 world_pos = m_enemy_health_hud[i].m_enemy_destroyable.transform.position;
                // Enemy position goes to game-camera viewport space, is raised in viewport units,
                // then goes back to world space through the UI camera.
                Vector3 hud_pos = camera_movement.s_camera.WorldToViewportPoint(world_pos);
                // Depth is cleared so the game camera's distance does not carry into the UI camera
                // conversion.
                hud_pos.z = 0;
                // health_hud_offset is in hundredths of the screen height: 10 raises the bar by
                // 0.1, and 0 falls back to 0.05.
                hud_pos.y = hud_pos.y + (m_enemy_health_hud[i].m_enemy_destroyable.health_hud_offset != 0 ? m_enemy_health_hud[i].m_enemy_destroyable.health_hud_offset * 0.01f : 0.05f);
                hud_pos = UICamera.currentCamera.ViewportToWorldPoint(hud_pos);
                // The floor keeps a sliver visible; a percentage of 0 is shown as 0.02.
                float health = Mathf.Max(0.02f, m_enemy_health_hud[i].m_enemy_destroyable.GetHealthPercentage());
                m_enemy_health_hud[i].m_enemy_health_root.position = hud_pos;
                m_enemy_health_hud[i].m_enemy_health_slider.value = health;
                // Assigned bars are switched on every frame here; they are switched off only by
                // Add and Remove.
                m_enemy_health_hud[i].m_enemy_health_root.gameObject.SetActive(true);
            }
        }
        // The fade advances only while game time runs and the game is not paused.
        if (Time.deltaTime != 0 && !player_controller.s_paused
            && borders_9_18_root != null && borders_9_18_root.active
            && border_9_18_bottom_ui_widget != null && border_9_18_bottom_ui_widget.gameObject.active)
        {
            m_border_bottom_alpha -= 2f * Time.deltaTime;
            border_9_18_bottom_ui_widget.alpha = Mathf.Clamp01(m_border_bottom_alpha);
            // Once below 0.01 the widget is deactivated, which also ends the fade because the
            // condition requires it to be active.
            if (border_9_18_bottom_ui_widget.alpha <= 0.01f)
            {
                border_9_18_bottom_ui_widget.gameObject.SetActive(false);
            }
        }
    }

    #endregion

    #region enemy health

    public static void ClearStaticData()
    {
    }

    /// <summary>
    /// Skipped while the HUD object is inactive.
    /// </summary>
    public static void UpdateGui()
    {
        if (s_instance && s_instance.gameObject.active)
        {
            s_instance.UpdateGuiInternal();
        }
    }

    /// <summary>
    /// The first loop keeps one entry per enemy; the second takes the first free entry. The bar
    /// stays hidden until the next LateUpdate positions it.
    /// </summary>
    public void AddEnemyHealthHudInternal(destroyable _destroyable)
    {
        if (_destroyable == null)
        {
            return;
        }
        int i;
        for (i = 0; i < m_enemy_health_hud.Length; i++)
        {
            if (m_enemy_health_hud[i].m_enemy_destroyable == _destroyable)
            {
                return;
            }
        }
        for (i = 0; i < m_enemy_health_hud.Length; i++)
        {
            if (m_enemy_health_hud[i].m_enemy_destroyable == null)
            {
                m_enemy_health_hud[i].m_enemy_destroyable = _destroyable;
                m_enemy_health_hud[i].m_enemy_health_root.gameObject.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Frees and hides the matching entry; an enemy with no entry is ignored.
    /// </summary>
    public void RemoveEnemyHealthHudInternal(destroyable _destroyable)
    {
        if (_destroyable == null)
        {
            return;
        }
        for (int i = 0; i < m_enemy_health_hud.Length; i++)
        {
            if (m_enemy_health_hud[i].m_enemy_destroyable == _destroyable)
            {
                m_enemy_health_hud[i].m_enemy_destroyable = null;
                m_enemy_health_hud[i].m_enemy_health_root.gameObject.SetActive(false);
                break;
            }
        }
    }

    public static void RemoveEnemyHealthHud(destroyable _destroyable)
    {
        if (s_instance)
        {
            s_instance.RemoveEnemyHealthHudInternal(_destroyable);
        }
    }

    public static void AddEnemyHealthHud(destroyable _destroyable)
    {
        if (s_instance)
        {
            s_instance.AddEnemyHealthHudInternal(_destroyable);
        }
    }

    #endregion

    #region weapons

    /// <summary>
    /// Activates the weapon on the local plane. In coop it also activates the same weapon type on
    /// player 2's active plane, except the tail gunner. The GUI is refreshed even when the argument
    /// is null.
    /// </summary>
    public void WeaponActivated(PlayerSpecialWeapon _special_weapon)
    {
        if (_special_weapon)
        {
            _special_weapon.ActivateWeapon();
            player_controller.s_instance.ResetLastTouchTime();
            if (VelvoNia.GlobalEx.s_coop && player_controller.s_instance_player_2 && _special_weapon.weapon_type != eSpecialWeaponType.SW_TAIL_GUNNER)
            {
                player_controller.s_instance_player_2.GetActivePlaneModel().ActivateWeapon(_special_weapon.weapon_type);
            }
        }
        UpdateGuiInternal();
    }

    /// <summary>
    /// Every slot with a matching slot_ix receives the weapon, not only the first.
    /// </summary>
    public void SetGuiWeapon(int _slot_ix, PlayerSpecialWeapon _special_weapon)
    {
        if (m_gui_hud_weapons != null)
        {
            for (int i = 0; i < m_gui_hud_weapons.Length; i++)
            {
                if (m_gui_hud_weapons[i].slot_ix == _slot_ix)
                {
                    m_gui_hud_weapons[i].SetSpecialWeapon(_special_weapon);
                }
            }
        }
    }

    /// <summary>
    /// Copies current game values into the labels, bars and weapon button. It reads
    /// player_controller.s_instance directly, so the player must exist when it runs.
    /// </summary>
    private void UpdateGuiInternal()
    {
        if (score_label)
        {
            // During an event the score label shows event progress instead of the player score.
            if (Achievements.s_event_playing)
            {
                score_label.text = Achievements.s_event_playing.GetCurrentAchievementProgress().ToString();
            }
            else
            {
                score_label.text = globals.s_player_score.ToString();
            }
        }
        if (score_sprite && score_event_texture && gui_events)
        {
            // For events not counted in SCORE, the score sprite is swapped for the event icon from
            // gui_events.
            if (Achievements.s_event_playing != null && Achievements.s_event_playing.enemy_type != eEnemyType.SCORE)
            {
                score_sprite.gameObject.SetActive(false);
                score_event_texture.gameObject.SetActive(true);
                score_event_texture.mainTexture = gui_events.GetEventIcon(Achievements.s_event_playing.enemy_type);
            }
            else
            {
                score_sprite.gameObject.SetActive(true);
                score_event_texture.gameObject.SetActive(false);
            }
        }
        if (coins_label)
        {
            coins_label.text = PlayerInventory.GetCoins().ToString();
        }
        if (lifes_label)
        {
            lifes_label.text = player_controller.s_instance.lifes_cnt.ToString();
        }
        if (score_mp_label)
        {
            score_mp_label.transform.parent.gameObject.SetActive(true);
            // Format "f1" keeps one decimal: 1.5 shows "x1.5" and 2 shows "x2.0".
            score_mp_label.text = "x" + PlayerInventory.GetScoreMP().ToString("f1");
        }
        if (health_progress)
        {
            // Health runs 0–100 while the slider runs 0–1, so 75 becomes 0.75; at 0.001 or below
            // the bar is hidden.
            health_progress.value = player_controller.s_instance.health * 0.01f;
            health_progress.alpha = player_controller.s_instance.health > 0.001f ? 1f : 0;
        }
        if (health_progress_landscape)
        {
            health_progress_landscape.value = player_controller.s_instance.health * 0.01f;
            health_progress_landscape.alpha = player_controller.s_instance.health > 0.001f ? 1f : 0;
        }
        if (health_root_widget)
        {
            // The health bar is hidden while the player is invulnerable.
            health_root_widget.alpha = PlayerSpecialWeapon.IsPlayerInvulnerable() ? 0 : 1f;
        }
        bool any_activable = false;
        for (int i = 0; i < m_gui_hud_weapons.Length; i++)
        {
            m_gui_hud_weapons[i].UpdateGui();
            // The button counts as usable if any slot is activable or any slot has slot_ix 666.
            if (m_gui_hud_weapons[i].GetSpecialWeapon().IsActivable() || m_gui_hud_weapons[i].slot_ix == 666)
            {
                any_activable = true;
            }
        }
        if (weapon_selection)
        {
            // The event flag overrides the slots and always disables the button.
            if (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SPECIAL_WEAPONS))
            {
                any_activable = false;
            }
            // With nothing usable, the button dims to 0.25 and its collider is switched off, so
            // taps are ignored.
            weapon_selection.alpha = any_activable ? 1f : 0.25f;
            if (weapon_selection.collider)
            {
                weapon_selection.collider.enabled = any_activable;
            }
        }
    }

    #endregion

    #region messages

    public static void SetDebugText(string _debug_text)
    {
        if (s_instance && s_instance.debug_label)
        {
            s_instance.debug_label.text = _debug_text;
        }
    }

    /// <summary>
    /// Shows the localized text for the achievement identifier for 4 s on the label that
    /// ShowInfoText also uses. It checks s_instance after the wait before touching the label.
    /// </summary>
    public IEnumerator ShowAchievement(Achievement _achievement)
    {
        if (!achievement_label)
        {
            yield break;
        }
        achievement_label.transform.parent.gameObject.SetActive(true);
        achievement_label.EmojiText = Localization.Get(_achievement.GetIdentifier());
        yield return new WaitForSeconds(4f);
        if (s_instance)
        {
            achievement_label.transform.parent.gameObject.SetActive(false);
        }
    }

    public IEnumerator ShowInfoText(string _info_text)
    {
        if (!achievement_label)
        {
            yield break;
        }
        // Each call adds its message; a call that finds earlier messages queued returns, and the
        // running loop shows the message later.
        m_info_messages_queue.Add(_info_text);
        if (m_info_messages_queue.Count > 1)
        {
            yield break;
        }
        achievement_label.transform.parent.gameObject.SetActive(true);
        TweenAlpha tween = achievement_label.transform.parent.gameObject.GetComponent<TweenAlpha>();
        // Each message lasts as long as the tween, or 4 s without one. Example: three quick calls
        // with d = 4 show all three in order over about 3 × 4.2 = 12.6 s.
        float duration = tween ? tween.duration : 4f;
        while (m_info_messages_queue.Count > 0)
        {
            achievement_label.EmojiText = m_info_messages_queue[0];
            if (!achievement_label.transform.parent.gameObject.active)
            {
                achievement_label.transform.parent.gameObject.SetActive(true);
            }
            yield return new WaitForSeconds(duration);
            // Stops if the HUD is gone after the wait.
            if (!s_instance)
            {
                yield break;
            }
            // ResetInfoText may have replaced the list during the wait; the new list is empty, so
            // nothing is removed and the loop ends.
            if (m_info_messages_queue.Count > 0)
            {
                m_info_messages_queue.RemoveAt(0);
            }
            achievement_label.transform.parent.gameObject.SetActive(false);
            // A 0.2 s gap with the label hidden separates consecutive messages.
            yield return new WaitForSeconds(0.2f);
        }
        if (s_instance)
        {
            achievement_label.transform.parent.gameObject.SetActive(false);
        }
    }

    public void ResetChallengeToBeat()
    {
        // A new list is assigned instead of clearing the old one; a running
        // ShowNextChallengeToBeat loop reads the field, finds it empty and exits.
        m_info_challenges_queue = new List<ChallengeDBO>();
        current_chall_to_beat = null;
        // The tween is rewound before the banner is hidden, so the next show starts from its first
        // state.
        TweenAlpha tween = challenger_score_parent ? challenger_score_parent.gameObject.GetComponent<TweenAlpha>() : null;
        if (tween)
        {
            tween.ResetToBeginning();
        }
        if (challenger_score_parent)
        {
            challenger_score_parent.gameObject.SetActive(false);
        }
    }

    public void ResetInfoText()
    {
        // A running ShowInfoText loop sees the new empty list and stops after its current wait.
        m_info_messages_queue = new List<string>();
        TweenAlpha tween = achievement_label ? achievement_label.transform.parent.gameObject.GetComponent<TweenAlpha>() : null;
        if (tween)
        {
            tween.ResetToBeginning();
        }
        if (achievement_label)
        {
            achievement_label.transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Queues a challenger banner; only the call that queued the first entry runs the loop. For
    /// each entry it first retires any visible banner: it waits, plays the tween in reverse and
    /// hides the banner. Then, if the entry is not null, it waits 0.2 s, fills photo and score and
    /// plays the tween forward.
    /// </summary>
    public IEnumerator ShowNextChallengeToBeat(ChallengeDBO challenger)
    {
        if (!challenger_photo || !challenger_score)
        {
            yield break;
        }
        string chal_id = challenger == null ? null : challenger.ID;
        // A repeat of the last requested ID is dropped, and so is null after null.
        if (chal_id == current_chall_to_beat)
        {
            yield break;
        }
        current_chall_to_beat = chal_id;
        TweenAlpha messageBox_tween = achievement_label ? achievement_label.transform.parent.gameObject.GetComponent<TweenAlpha>() : null;
        float messageBox_duration = messageBox_tween ? messageBox_tween.duration : 4f;
        TweenAlpha alpha_tween = challenger_score_parent ? challenger_score_parent.gameObject.GetComponent<TweenAlpha>() : null;
        float showing_duration = alpha_tween ? alpha_tween.duration : 1f;
        float hiding_duration = alpha_tween ? alpha_tween.duration : 1f;
        // Defaults give 4 − 1 − 1 = 2 s, so a shown banner stays about 3 s before hiding starts,
        // then takes 1 s to hide.
        float min_visible_duration = messageBox_duration - showing_duration - hiding_duration;
        m_info_challenges_queue.Add(challenger);
        if (m_info_challenges_queue.Count > 1)
        {
            yield break;
        }
        while (m_info_challenges_queue.Count > 0)
        {
            // The photo object being active marks a banner from an earlier entry as still up.
            if (s_instance && challenger_photo.gameObject.active)
            {
                yield return new WaitForSeconds(showing_duration + min_visible_duration);
                alpha_tween.PlayReverse();
                yield return new WaitForSeconds(hiding_duration);
                challenger_score_parent.gameObject.SetActive(false);
            }
            if (s_instance && m_info_challenges_queue[0] != null)
            {
                ChallengeDBO chall = m_info_challenges_queue[0];
                yield return new WaitForSeconds(0.2f);
                if (s_instance && chall != null)
                {
                    challenger_photo.mainTexture = (Texture)chall.SenderPlayerInfo.Photo;
                    challenger_score.text = chall.SenderScore.ToString();
                    challenger_score_parent.gameObject.SetActive(true);
                    alpha_tween.PlayForward();
                }
            }
            // The entry is removed only after it has been handled, so later calls keep returning
            // early until the loop ends.
            if (m_info_challenges_queue.Count > 0)
            {
                m_info_challenges_queue.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// Hides every tutorial object, then shows the one indexed by the action unless it is TA_NONE
    /// or out of range. It clears the pending-hide flag so a reverse play still running will not
    /// deactivate the text just shown.
    /// </summary>
    public void ShowTutorialText(TutorialActionType _tutorial_action, string _info_text)
    {
        if (!tutorial_label || !m_tutorial_tween)
        {
            return;
        }
        if (tutorial_gos != null)
        {
            for (int i = 0; i < tutorial_gos.Length; i++)
            {
                if (tutorial_gos[i] != null)
                {
                    tutorial_gos[i].SetActive(false);
                }
            }
            if (_tutorial_action != TutorialActionType.TA_NONE && (int)_tutorial_action < tutorial_gos.Length && tutorial_gos[(int)_tutorial_action] != null)
            {
                tutorial_gos[(int)_tutorial_action].SetActive(true);
            }
        }
        m_tutorial_tween.gameObject.SetActive(true);
        m_tutorial_tween.PlayForward();
        tutorial_label.text = _info_text;
        m_wait_hide_tutorial_finish = false;
    }

    public void HideTutorialText()
    {
        if (s_instance && m_tutorial_tween)
        {
            // The panel is deactivated only after the reverse play finishes, in
            // OnTutorialTweenFinished.
            m_tutorial_tween.PlayReverse();
            m_wait_hide_tutorial_finish = true;
        }
    }

    public void OnTutorialTweenFinished()
    {
        // Acts only after HideTutorialText, so a finished forward play leaves the panel up.
        if (m_tutorial_tween && m_wait_hide_tutorial_finish)
        {
            m_wait_hide_tutorial_finish = false;
            m_tutorial_tween.gameObject.SetActive(false);
        }
    }

    #endregion

    #region ammo & shop

    /// <summary>
    /// Does nothing, and stores nothing, unless the ammo dialog exists. It copies the weapon's
    /// sprite onto the dialog and pauses the world until confirm or cancel.
    /// </summary>
    public void ShowBuyWeaponAmmoDialog(PlayerSpecialWeapon _special_weapon)
    {
        if (super_weapon_ammo)
        {
            m_buy_ammo_weapon = _special_weapon;
            super_weapon_ammo.SetActive(true);
            if (super_weapon_ammo_sprite && m_buy_ammo_weapon.GetUISprite())
            {
                super_weapon_ammo_sprite.atlas = m_buy_ammo_weapon.GetUISprite().atlas;
                super_weapon_ammo_sprite.spriteName = m_buy_ammo_weapon.GetUISprite().spriteName;
            }
            globals.WorldPause(true, true);
        }
    }

    public void OnBuyWeaponAmmoConfirmed()
    {
        if (!super_weapon_ammo)
        {
            return;
        }
        // One ammo costs 5 gems: with 7 gems the player ends with 2 and the world resumes.
        if (PlayerInventory.GetGems() >= 5)
        {
            Analytics.OnBuyItemForGems(m_buy_ammo_weapon.weapon_type.ToString(), 1, "Ammo", 5);
            PlayerInventory.AddGems(-5);
            m_buy_ammo_weapon.AddAmmo(1);
            m_buy_ammo_weapon = null;
            super_weapon_ammo.SetActive(false);
            UpdateGui();
            globals.WorldPause(false, true);
        }
        else if (globals.HasFullGame())
        {
            ShowBuyGemsDialog();
        }
    }

    /// <summary>
    /// Resumes the world even if the dialog object is missing.
    /// </summary>
    public void OnBuyWeaponAmmoCanceled()
    {
        m_buy_ammo_weapon = null;
        if (super_weapon_ammo)
        {
            super_weapon_ammo.SetActive(false);
        }
        globals.WorldPause(false, true);
    }

    public void OnShowShopIAPClick()
    {
        ShowShopIAP();
    }

    /// <summary>
    /// Goes back to the revive screen if it is open, otherwise moves focus to the first shop
    /// button.
    /// </summary>
    public void OnBuyCoinsBack()
    {
        HideShopIAP();
        if (gui_revive && gui_revive.gameObject.active)
        {
            gui_revive.OnBuyCoinsBack();
        }
        else
        {
            StartCoroutine(SelectCoinsPlusButtonCR());
        }
    }

    private IEnumerator SelectCoinsPlusButtonCR()
    {
        // Waits one frame after the shop closes, then checks activeInHierarchy before sending the
        // selection message.
        yield return null;
        if (iap_shop_buttons != null && iap_shop_buttons.Length > 0 && iap_shop_buttons[0] != null && iap_shop_buttons[0].activeInHierarchy)
        {
            iap_shop_buttons[0].SendMessage("OnSelectLanvora", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    #endregion

    #region toggles

    public void OnToggleFPS()
    {
        if (fps_toggle)
        {
            player_controller.s_fps_visible = fps_toggle.value;
            // Stored as 1 or 0 under "s_fps_visible".
            PlayerPrefs.SetInt("s_fps_visible", player_controller.s_fps_visible ? 1 : 0);
        }
    }

    public void OnToggleHudVisible()
    {
        if (hud_visible_toggle)
        {
            // Applied right away and stored, with the same near-zero alpha for hidden as Awake
            // uses.
            s_hud_visible = hud_visible_toggle.value;
            PlayerPrefs.SetInt("s_hud_visible", s_hud_visible ? 1 : 0);
            if (hud_icons_ui_panel)
            {
                hud_icons_ui_panel.alpha = s_hud_visible ? 1f : 0.00125f;
            }
        }
    }

    #endregion

    #region weapon selection

    /// <summary>
    /// Locks the finger id and closes the dynamic selector before changing the time scale.
    /// </summary>
    public void OnWeaponSelectionClick()
    {
        PlatformUtils.LockFingerId();
        HideWeaponSelectionDynamic();
        StartCoroutine(ShowWeaponSelectionCR());
    }

    public IEnumerator ShowWeaponSelectionCR()
    {
        Time.timeScale = s_weapon_selection_time_scale;
        // WaitForSeconds runs on scaled time, so the wait is scaled by the same factor: at 0.5 it
        // waits 1 scaled second, which is 2 real seconds.
        yield return new WaitForSeconds(2f * s_weapon_selection_time_scale);
        // The game time scale is restored only if no timewarp is active and nothing else has
        // changed timeScale in the meantime (within 0.01).
        if (!PlayerSpecialWeapon.IsWeaponActive(eSpecialWeaponType.SW_TIMEWARP) && Mathf.Abs(Time.timeScale - s_weapon_selection_time_scale) < 0.01f)
        {
            Time.timeScale = globals.s_game_time_scale;
        }
    }

    public void ShowWeaponSelectionDynamicInternal()
    {
        ShowWeaponSelectionDynamicCR();
    }

    /// <summary>
    /// Runs synchronously. In the tail-gunner tutorial the selector sits at screen centre, 15% up
    /// from the bottom, for example (540, 288) on 1080x1920. Otherwise it follows the player's
    /// screen position.
    /// </summary>
    public void ShowWeaponSelectionDynamicCR()
    {
        if (globals.s_tutorial && player_controller.s_instance.GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER)
        {
            weapon_selection_dynamic.transform.position = m_ui_camera.ScreenToWorldPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.15f));
        }
        else
        {
            weapon_selection_dynamic.transform.position = m_ui_camera.ScreenToWorldPoint(new Vector2(player_controller.s_instance.GetScreenPos().x, player_controller.s_instance.GetScreenPos().y));
        }
        weapon_selection_dynamic.gameObject.SetActive(true);
        UpdateGui();
        GUIMy.ShowCursor();
    }

    public void UpdateButtonsLayout()
    {
        if (buttons_layout_list != null)
        {
            for (int i = 0; i < buttons_layout_list.Length; i++)
            {
                if (buttons_layout_list[i] != null)
                {
                    // Example: layout 1 with three entries activates only index 1; a value outside
                    // the range hides them all.
                    buttons_layout_list[i].SetActive(gui_settings.s_buttons_layout == i);
                }
            }
        }
    }

    public static bool IsWeaponSelectionDynamicActive()
    {
        return s_instance && s_instance.weapon_selection_dynamic && s_instance.weapon_selection_dynamic.gameObject.active;
    }

    public static void ShowWeaponSelectionDynamic()
    {
        if (s_instance && s_instance.weapon_selection_dynamic)
        {
            s_instance.ShowWeaponSelectionDynamicInternal();
        }
    }

    public static void HideWeaponSelectionDynamic()
    {
        if (IsWeaponSelectionDynamicActive())
        {
            // The cursor is hidden before the selector is deactivated.
            GUIMy.HideCursor();
            s_instance.weapon_selection_dynamic.gameObject.SetActive(false);
        }
    }

    #endregion

    #region plane selection

    public static void ShowPlaneSelection()
    {
        if (s_instance != null && s_instance.gui_plane_selection != null)
        {
            s_instance.gui_plane_selection.gameObject.SetActive(true);
            // The object is activated before initialisation, so InitPlaneSelection runs on an
            // active object.
            s_instance.gui_plane_selection.InitPlaneSelection();
        }
    }

    public static void HidePlaneSelection()
    {
        if (s_instance != null && s_instance.gui_plane_selection != null)
        {
            s_instance.gui_plane_selection.gameObject.SetActive(false);
            // Closing plane selection also clears PlayerSpecialWeapon static data.
            PlayerSpecialWeapon.ClearStaticData();
        }
    }

    public static void PlaneSelectionUpdateGui()
    {
        if (s_instance != null && s_instance.gui_plane_selection != null && s_instance.gui_plane_selection.gameObject.active)
        {
            s_instance.gui_plane_selection.UpdateGui();
        }
    }

    public static void PlaneSelectionActivateMainWeapon()
    {
        if (s_instance && s_instance.gui_plane_selection)
        {
            s_instance.gui_plane_selection.ActivateMainWeapon();
        }
    }

    public static void PlaneSelectionSelectBuyPlayButton()
    {
        if (s_instance != null)
        {
            s_instance.PlaneSelectionSelectBuyPlayButtonInternal();
        }
    }

    public void PlaneSelectionSelectBuyPlayButtonInternal()
    {
        StartCoroutine(PlaneSelectionSelectBuyPlayButtonCR());
    }

    /// <summary>
    /// Waits five frames, then focuses the upgrade button for a purchased plane or the buy button
    /// otherwise.
    /// </summary>
    public IEnumerator PlaneSelectionSelectBuyPlayButtonCR()
    {
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        yield return null;
        if (gui_plane_selection != null && gui_plane_selection.upgrade_button_root != null)
        {
            if (player_controller.s_instance.GetActivePlaneModel().IsPurchased())
            {
                gui_plane_selection.upgrade_button_root.SendMessage("OnSelectLanvora", null, SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                gui_plane_selection.buy_button_root.SendMessage("OnSelectLanvora", null, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    #endregion

    #region dialogs

    public static void ShowBuyGemsDialog()
    {
        if (s_instance && s_instance.buy_gems_dialog)
        {
            s_instance.buy_gems_dialog.SetActive(true);
            // Refreshes the dialog after activating it, so its UpdateGui runs on an active object.
            s_instance.buy_gems_dialog.SendMessage("UpdateGui", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    public static void HideBuyGemsDialog()
    {
        if (s_instance && s_instance.buy_gems_dialog)
        {
            s_instance.buy_gems_dialog.SetActive(false);
        }
    }

    public static void ShowRevive()
    {
        if (s_instance && s_instance.gui_revive)
        {
            s_instance.gui_revive.ShowRevive();
        }
    }

    public static void HideRevive()
    {
        if (s_instance && s_instance.gui_revive)
        {
            s_instance.gui_revive.HideRevive();
        }
    }

    /// <summary>
    /// Opens the pause menu through its own click handler; OnApplicationPause uses this.
    /// </summary>
    public static void WorldPause()
    {
        if (s_instance && s_instance.gui_pause_menu)
        {
            s_instance.gui_pause_menu.OnPauseClick();
        }
    }

    public static void ShowActivateFullGame()
    {
        if (s_instance && s_instance.gui_activate_full_game)
        {
            s_instance.gui_activate_full_game.ShowDialog();
        }
    }

    public static void HideTapToStart()
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.tap_to_start_label)
        {
            s_instance.tap_to_start_label.SetActive(false);
        }
        if (s_instance.tap_to_start_fade)
        {
            s_instance.tap_to_start_fade.SetActive(false);
        }
    }

    public static void ShowTapToStart()
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.tap_to_start_label)
        {
            s_instance.tap_to_start_label.SetActive(true);
        }
        if (s_instance.tap_to_start_fade)
        {
            s_instance.tap_to_start_fade.SetActive(true);
        }
    }

    /// <summary>
    /// The loaded and reloading widgets are always set opposite to each other.
    /// </summary>
    public static void ShowBombReloadBar(bool _show)
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.bomb_loaded)
        {
            s_instance.bomb_loaded.gameObject.SetActive(!_show);
        }
        if (s_instance.bomb_reloading)
        {
            s_instance.bomb_reloading.gameObject.SetActive(_show);
        }
    }

    public static void ShowLoading()
    {
        if (!s_instance)
        {
            return;
        }
        GUIMy.HideCursor();
        if (s_instance.loading_root)
        {
            s_instance.loading_root.SetActive(true);
        }
    }

    public static void ShowShopIAP()
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.iap_shop_dialog)
        {
            s_instance.iap_shop_dialog.SetActive(true);
            if (s_instance.iap_shop_header)
            {
                s_instance.iap_shop_header.SetActive(true);
            }
        }
    }

    public static void HideShopIAP()
    {
        if (!s_instance)
        {
            return;
        }
        // The header follows the dialog and is touched only when the dialog exists.
        if (s_instance.iap_shop_dialog)
        {
            s_instance.iap_shop_dialog.SetActive(false);
            if (s_instance.iap_shop_header)
            {
                s_instance.iap_shop_header.SetActive(false);
            }
        }
    }

    public static void ShowCursor()
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.cursor_panel)
        {
            s_instance.cursor_panel.SetActive(true);
        }
    }

    public static void HideCursor()
    {
        if (!s_instance)
        {
            return;
        }
        if (s_instance.cursor_panel)
        {
            s_instance.cursor_panel.SetActive(false);
        }
    }

    #endregion

    #region hud fade & controller

    public static void ShowHudSmooth()
    {
        if (!s_instance)
        {
            return;
        }
        s_instance.ShowHudSmoothInternal();
    }

    public void ShowHudSmoothInternal()
    {
        StartCoroutine(ShowHudSmoothCR());
    }

    public IEnumerator ShowHudSmoothCR()
    {
        // Skipped in debug while the HUD is hidden, so the panel keeps its near-zero alpha.
        if (!globals.s_debug || s_hud_visible)
        {
            if (hud_icons_ui_panel)
            {
                float lerp_time = 1f;
                // Counts down one second of unscaled time, so the fade also runs at timeScale 0.
                // lerp_time 1 gives 0.00125, and 0.5 gives about 0.5; the alpha is then set to
                // exactly 1.
                while (lerp_time > 0)
                {
                    hud_icons_ui_panel.alpha = Mathf.Lerp(1f, 0.00125f, lerp_time);
                    lerp_time -= Time.unscaledDeltaTime;
                    yield return null;
                }
                hud_icons_ui_panel.alpha = 1f;
            }
        }
    }

    public static void UpdateControllerButtons()
    {
        // Finds the HUD through GlobalPlayerData.s_instance.hud_instance, not s_instance.
        if (GlobalPlayerData.s_instance != null && GlobalPlayerData.s_instance.hud_instance != null)
        {
            GuiHud hud = GlobalPlayerData.s_instance.hud_instance.GetComponent<GuiHud>();
            if (hud != null)
            {
                hud.UpdateControllerButtonsInternal();
            }
        }
    }

    private void UpdateControllerButtonsInternal()
    {
        if (controller_atlas_ref == null || controllers_atlas_list == null)
        {
            return;
        }
        // The controller type is used as an array index; an index past the end clears the
        // replacement atlas.
        if ((int)InputMy.s_controller_type < controllers_atlas_list.Length)
        {
            controller_atlas_ref.replacement = controllers_atlas_list[(int)InputMy.s_controller_type];
        }
        else
        {
            controller_atlas_ref.replacement = null;
        }
    }

    #endregion
}
