/*
 * Switches the game between normal flight and a tail-gunner mode and, while that mode is on,
 * steers a turret camera and the cannon models each frame. One persistent instance is kept in
 * s_instance, and Start hides it. TailGunnerActivate works at once, and the coroutine
 * TailGunnerActivateScreenFadeCR works behind a screen fade; either one turns the mode on or off
 * by changing the gameplay type, weapons, plane models, cabin, crosshairs and shooting state.
 * UpdateInternal reads each player's screen position, sways and aims the shared camera transform
 * in camera_movement, aims the cannons, and publishes cannon and camera positions through static
 * fields. In coop, the second player's screen position aims the second cannon and crosshair.
 */
using VelvoNia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TailGunnerController : MonoBehaviour
{
    /// <summary>
    /// Cannon transforms are moved to the camera position and aimed in UpdateInternal, and they
    /// receive the OnEnableShooting and OnDisableShooting messages. Outside coop, the second cannon
    /// copies the first cannon's rotation.
    /// </summary>
    public Transform canon_trans;
    public Transform canon_trans_player_2;
    public bool animated_camera;
    public Transform camera_trans;
    public Transform cabine_model_root;
    public Transform cannons_1_models_root;
    public Transform cannons_2_models_root;
    public Transform cross_hair_model_root;
    public Transform cross_hair_model_root_player_1;
    public Transform cross_hair_model_root_player_2;
    public Texture selection_texture;
    /// <summary>
    /// Sets how many degrees of camera aim come from each unit of m_euler_rot: x for pitch and y
    /// for yaw. With the default of 25, a pointer at the screen edge gives up to 25 degrees, plus
    /// the death-zone gain on yaw.
    /// </summary>
    public Vector3 camera_rot = new Vector3(25f, 25f, 0f);
    public bool plane_visible;
    public bool toggle;
    /// <summary>
    /// The coroutine starts this fade and uses its fade_out_len and fade_in_len to time the switch.
    /// </summary>
    public EventScreenFade screen_fade;
    public GameObject frame_left;
    public GameObject frame_right;
    public particle_damage_raycast particle_damager;
    public static int s_ground_layer_mask = 67108864;
    public static int s_tail_gunner_plane_ix = 1;
    /// <summary>
    /// Each activation copies this value into s_dogfight_cnt.
    /// </summary>
    public static int s_dogfight_freq = 5;
    /// <summary>
    /// These statics are written near the end of each UpdateInternal that gets past its early
    /// return. While the mode is paused or off, they keep the last values.
    /// </summary>
    public static Vector3 s_last_cam_pos = Vector3.zero;
    public static Vector3 s_last_cannon_pos = Vector3.zero;
    public static Vector3 s_last_cannon_dir = Vector3.one;
    public static Vector3 s_last_cannon_pos_player_2 = Vector3.zero;
    public static Vector3 s_last_cannon_dir_player_2 = Vector3.one;
    /// <summary>
    /// Holds the smoothed offset of the pointer from the screen centre, with each axis roughly in
    /// -1..1. It is scaled by camera_rot into degrees of camera aim.
    /// </summary>
    private Vector3 m_euler_rot = Vector3.zero;
    /// <summary>
    /// Holds player 1's screen position, then in coop is overwritten with player 2's later in the
    /// same frame.
    /// </summary>
    private Vector3 m_screen_pos = Vector3.zero;
    private float m_finger_touch_offset_y;
    /// <summary>
    /// Only the y component is used: a yaw sway angle that swings back and forth between about -45
    /// and +45 degrees.
    /// </summary>
    private Vector3 m_cam_rotation = Vector3.zero;
    /// <summary>
    /// These directions are eased toward the pointer ray each frame with Slerp, so the models and
    /// cannons follow the pointer smoothly instead of snapping to it.
    /// </summary>
    private Vector3 m_prev_model_dir = Vector3.forward;
    private Vector3 m_prev_model_dir_player_2 = Vector3.forward;
    private Vector3 m_prev_cannon_dir = Vector3.forward;
    private Vector3 m_prev_cannon_dir_player_2 = Vector3.forward;
    private Transform m_transform;
    private Camera m_camera;
    private int m_weapon_ix;
    private float m_default_camera_rotation_speed = 4.5f;
    /// <summary>
    /// The sign of this value sets which way the sway moves, and its size stays 4.5 degrees per
    /// second. Each activation flips the sign.
    /// </summary>
    private float m_camera_rotation_speed_2;
    public static bool s_plane_visible;
    public static TailGunnerController s_instance;
    public static int s_dogfight_cnt;
    /// <summary>
    /// Re-entry guards: one for the faded coroutine and one for the immediate switch.
    /// </summary>
    private static bool s_inside_activation_cr;
    private static bool s_inside_activation;
    /// <summary>
    /// While true, UpdateInternal does nothing, so the camera is not steered in the middle of an
    /// activation.
    /// </summary>
    private bool m_is_starting;

    /// <summary>
    /// The speed starts at -4.5 so that the sign flip in the first activation makes it +4.5.
    /// </summary>
    public TailGunnerController()
    {
        this.m_camera_rotation_speed_2 = this.m_default_camera_rotation_speed * -1f;
    }

    /// <summary>
    /// Keeps a single instance that survives scene loads and destroys any later duplicate. It
    /// caches the Camera component found on camera_trans.
    /// </summary>
    public virtual void Awake()
    {
        if (TailGunnerController.s_instance)
            UnityEngine.Object.Destroy(gameObject);
        else
        {
            TailGunnerController.s_instance = this;
            UnityEngine.Object.DontDestroyOnLoad(gameObject);
            this.m_transform = transform;
            this.m_camera = this.camera_trans.camera;
        }
    }

    public static void ClearStaticData()
    {
    }

    /// <summary>
    /// On non-standalone platforms, the finger offset is set to a quarter of the screen height. The
    /// object is then hidden, so the mode starts off after Awake has run.
    /// </summary>
    public virtual void Start()
    {
        if (!PlatformUtils.IsStandalone())
            this.m_finger_touch_offset_y = PlatformUtils.GetScreenHeight() * 0.25f;
        TailGunnerController.s_plane_visible = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does the same switch as TailGunnerActivate, but hidden behind screen_fade. It exits at once
    /// if a faded switch is already running. On activation, it shows the object and prepares camera
    /// state before the fade. The gameplay change happens after fade_out_len seconds, and the flag
    /// is cleared after fade_in_len seconds.
    /// </summary>
    public virtual IEnumerator TailGunnerActivateScreenFadeCR(bool _activate)
    {
        if (TailGunnerController.s_inside_activation_cr)
            yield break;
        if (_activate)
        {
            gameObject.SetActive(true);
            this.m_is_starting = true;
            this.m_cam_rotation = Vector3.zero;
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
            TailGunnerController.s_dogfight_cnt = TailGunnerController.s_dogfight_freq;
            // Landscape uses a fixed field of view of 32; portrait gets a value from
            // camera_movement.CalcPortraitFov, based on 35.
            this.m_camera.fov = PlatformUtils.IsLandscape() ? 32f : camera_movement.CalcPortraitFov(35f, this.m_camera);
            if (!PlatformUtils.IsStandalone())
                this.m_finger_touch_offset_y = PlatformUtils.GetScreenHeight() * (!PlatformUtils.IsLandscape() ? 0.25f : 0.1f);
        }
        TailGunnerController.s_inside_activation_cr = true;
        StartCoroutine(this.screen_fade.OnRunEvent());
        // The steps below run only after the fade-out length has passed.
        yield return new WaitForSeconds(this.screen_fade.fade_out_len);
        if (_activate)
        {
            globals.s_gameplay_type = (int)eGameplayType.TAIL_GUNNER;
            this.cabine_model_root.gameObject.SetActive(true);
            player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
            Stats.s_weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER;
            player_controller.s_instance.ActivatePlaneModelForTailGunner(false);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
            {
                player_controller.s_instance_player_2.GetActivePlaneModel().DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(false);
            }
            // DontRequireReceiver means no error is raised if nothing on the cannon handles the
            // message.
            this.canon_trans.SendMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
            this.canon_trans_player_2.SendMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
            // Single player shows the side frames and the shared crosshair; coop hides those and
            // shows one crosshair per player.
            this.frame_left.SetActive(!GlobalEx.s_coop);
            this.frame_right.SetActive(!GlobalEx.s_coop);
            this.cross_hair_model_root.gameObject.SetActive(!GlobalEx.s_coop);
            this.cross_hair_model_root_player_1.gameObject.SetActive(GlobalEx.s_coop);
            this.cross_hair_model_root_player_2.gameObject.SetActive(GlobalEx.s_coop);
            // Clearing this lets UpdateInternal start steering from the next frame.
            this.m_is_starting = false;
        }
        else
        {
            globals.s_gameplay_type = (int)eGameplayType.FLIGHT;
            this.cabine_model_root.gameObject.SetActive(false);
            player_controller.s_instance.ActivatePlaneModelForTailGunner(true);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(true);
            Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
            this.canon_trans.SendMessage("OnDisableShooting", null, SendMessageOptions.DontRequireReceiver);
            this.canon_trans_player_2.SendMessage("OnDisableShooting", null, SendMessageOptions.DontRequireReceiver);
        }
        yield return new WaitForSeconds(this.screen_fade.fade_in_len);
        TailGunnerController.s_inside_activation_cr = false;
        // The object is hidden only after a deactivating fade has fully finished.
        if (!_activate)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Switches the mode immediately, with no fade. It ignores a call made while another immediate
    /// switch is running, and a call that asks for the state activeSelf already has. The steps
    /// match the coroutine's. Deactivation also hides the object and clears the coroutine's flag.
    /// </summary>
    public virtual void TailGunnerActivate(bool _activate)
    {
        if (TailGunnerController.s_inside_activation)
            return;
        if (_activate == gameObject.activeSelf)
            return;
        if (_activate)
        {
            gameObject.SetActive(true);
            this.m_is_starting = true;
            this.m_cam_rotation = Vector3.zero;
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
            TailGunnerController.s_dogfight_cnt = TailGunnerController.s_dogfight_freq;
            this.m_camera.fov = PlatformUtils.IsLandscape() ? 32f : camera_movement.CalcPortraitFov(35f, this.m_camera);
            if (!PlatformUtils.IsStandalone())
                this.m_finger_touch_offset_y = PlatformUtils.GetScreenHeight() * (!PlatformUtils.IsLandscape() ? 0.25f : 0.1f);
        }
        TailGunnerController.s_inside_activation = true;
        if (_activate)
        {
            globals.s_gameplay_type = (int)eGameplayType.TAIL_GUNNER;
            this.cabine_model_root.gameObject.SetActive(true);
            player_controller.s_instance.GetActivePlaneModel()
                .DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
            Stats.s_weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER;
            player_controller.s_instance.ActivatePlaneModelForTailGunner(false);
            if (GlobalEx.s_coop
                && player_controller.s_instance_player_2 != null)
            {
                player_controller.s_instance_player_2.GetActivePlaneModel()
                    .DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
                player_controller.s_instance_player_2
                    .ActivatePlaneModelForTailGunner(false);
            }

            this.canon_trans.SendMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
            this.canon_trans_player_2.SendMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
            this.frame_left.SetActive(!GlobalEx.s_coop);
            this.frame_right.SetActive(!GlobalEx.s_coop);
            this.cross_hair_model_root.gameObject.SetActive(!GlobalEx.s_coop);
            this.cross_hair_model_root_player_1.gameObject.SetActive(GlobalEx.s_coop);
            this.cross_hair_model_root_player_2.gameObject.SetActive(GlobalEx.s_coop);
            this.m_is_starting = false;
        }
        else
        {
            globals.s_gameplay_type = (int)eGameplayType.FLIGHT;
            this.cabine_model_root.gameObject.SetActive(false);
            player_controller.s_instance.ActivatePlaneModelForTailGunner(true);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(true);
            Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
            this.canon_trans.SendMessage("OnDisableShooting", null, SendMessageOptions.DontRequireReceiver);
            this.canon_trans_player_2.SendMessage("OnDisableShooting", null, SendMessageOptions.DontRequireReceiver);
        }
        TailGunnerController.s_inside_activation = false;
        if (_activate)
            return;
        gameObject.SetActive(false);
        // Clears the faded switch's flag as well, so a later faded activation is not refused.
        TailGunnerController.s_inside_activation_cr = false;
    }

    /// <summary>
    /// Hard reset. It hides the cabin and the object, clears both re-entry flags and m_is_starting,
    /// and returns the sway speed to its constructor value of -4.5. It leaves the gameplay type,
    /// weapons and plane models as they are.
    /// </summary>
    public virtual void DeactivateStaticPlayer()
    {
        this.cabine_model_root.gameObject.SetActive(false);
        TailGunnerController.s_inside_activation = false;
        TailGunnerController.s_inside_activation_cr = false;
        this.m_is_starting = false;
        this.m_camera_rotation_speed_2 = this.m_default_camera_rotation_speed * -1f;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Per-frame steering, called from outside since it is not a Unity message name. It returns
    /// early when time is stopped, the player is paused, an activation is in progress, or the
    /// gameplay type is not tail gunner.
    /// </summary>
    public virtual void UpdateInternal()
    {
        if (Time.timeScale == 0.0 || player_controller.s_paused || this.m_is_starting || globals.s_gameplay_type != (int)eGameplayType.TAIL_GUNNER)
            return;
        this.m_screen_pos = player_controller.s_instance.GetScreenPos();
        // The target is the pointer's horizontal offset from centre as a fraction of half the
        // width. For example, a width of 1000 and x = 750 gives (750-500)/500 = 0.5. With t =
        // deltaTime*5, at 60 fps about 8% of the gap closes each frame.
        this.m_euler_rot.y = Mathf.Lerp(this.m_euler_rot.y,
            (float)((this.m_screen_pos.x - Screen.width * 0.5) / (Screen.width * 0.5)),
            Time.deltaTime * 5f);
        // The sign is flipped because screen y grows upward. A pointer above centre gives a
        // negative value, which as an x rotation pitches the camera up.
        this.m_euler_rot.x = Mathf.Lerp(this.m_euler_rot.x,
            (float)((Screen.height * 0.5 - this.m_screen_pos.y) / (Screen.height * 0.5)),
            Time.deltaTime * 5f);
        this.m_euler_rot.z = 0.0f;
        // Ping-pongs between ±45 degrees: at 4.5 degrees per second, one full sweep takes 90/4.5 =
        // 20 seconds. The sign flips only when the angle is past a limit and still moving outward,
        // so a one-frame overshoot cannot flip it back and forth.
        this.m_cam_rotation.y += Time.deltaTime * this.m_camera_rotation_speed_2;
        if (this.m_cam_rotation.y > 45.0 && this.m_camera_rotation_speed_2 > 0.0)
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
        else if (this.m_cam_rotation.y < -45.0 && this.m_camera_rotation_speed_2 < 0.0)
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
        // Stores the camera position from before this frame's changes.
        camera_movement.s_camera_pos = camera_movement.s_camera_transform.position;
        bool isPlayingAnimation = camera_movement.s_instance.IsPlayingAnimation();
        // Adds extra yaw gain from how far the camera is out of its death zone: 2 × value / max.
        // For example, half of max gives +1 degree on top of camera_rot.y.
        float death_zone_yaw_gain = (float)(2.0 * player_controller.s_camera_out_death_zone /
                            player_controller.s_camera_out_death_zone_max);
        // The sway is applied only when no camera animation is playing. In both branches, the
        // pointer aim is added on top.
        if (!isPlayingAnimation)
        {
            // Pitch grows with the size of the sway yaw; for example, 45 degrees of yaw gives 13.5
            // degrees of pitch.
            float sway_pitch = 0.3f * Mathf.Abs(this.m_cam_rotation.y <= 180.0
                ? this.m_cam_rotation.y
                : this.m_cam_rotation.y - 360f);
            // A point 300 units ahead is kept as the pivot. After rotating, the camera is placed
            // 300 units back along its new forward, so it orbits that point instead of turning in
            // place.
            Vector3 orbit_point = camera_movement.s_camera_transform.position
                                 + 300f * camera_movement.s_camera_transform.forward;
            Vector3 flat_forward = camera_movement.s_camera_transform.forward;
            flat_forward.y = 0.0f;
            float swayed_yaw = camera_movement.s_camera_transform.rotation.eulerAngles.y + this.m_cam_rotation.y;
            Quaternion yaw_rot = camera_movement.s_camera_transform.rotation;
            Vector3 yaw_euler = yaw_rot.eulerAngles;
            yaw_euler.y = swayed_yaw;
            yaw_rot.eulerAngles = yaw_euler;
            camera_movement.s_camera_transform.rotation = yaw_rot;
            float swayed_pitch = camera_movement.s_camera_transform.rotation.eulerAngles.x + sway_pitch;
            Quaternion pitch_rot = camera_movement.s_camera_transform.rotation;
            Vector3 pitch_euler = pitch_rot.eulerAngles;
            pitch_euler.x = swayed_pitch;
            pitch_rot.eulerAngles = pitch_euler;
            camera_movement.s_camera_transform.rotation = pitch_rot;
            // The camera is also pulled back along the level forward direction by the sway pitch ×
            // 3.33333; for example, a pitch of 13.5 moves it back about 45 units.
            camera_movement.s_camera_transform.position =
                orbit_point - 300f * camera_movement.s_camera_transform.forward -
                flat_forward.normalized * (sway_pitch * 3.33333f);
            camera_movement.s_camera_transform.Rotate(Vector3.right, this.m_euler_rot.x * this.camera_rot.x);
            camera_movement.s_camera_transform.Rotate(Vector3.up,
                this.m_euler_rot.y * (this.camera_rot.y + death_zone_yaw_gain));
        }
        else
        {
            camera_movement.s_camera_transform.Rotate(Vector3.right, this.m_euler_rot.x * this.camera_rot.x);
            camera_movement.s_camera_transform.Rotate(Vector3.up,
                this.m_euler_rot.y * (this.camera_rot.y + death_zone_yaw_gain));
        }

        // Saves the final camera rotation. The gunner root and cannons use it, and the shared
        // camera gets it back at the end of the method.
        Quaternion rotation = camera_movement.s_camera_transform.rotation;
        this.m_transform.position = camera_movement.s_camera_transform.position;
        this.m_transform.rotation = rotation;
        // With camera_trans at identity world rotation, the ray below comes out in an unrotated
        // frame. This makes the model direction relative to straight ahead, not to the camera's
        // current heading.
        this.camera_trans.rotation = Quaternion.identity;
        Ray ray = this.m_camera.ScreenPointToRay(this.m_screen_pos);
        this.m_prev_model_dir = Vector3.Slerp(this.m_prev_model_dir, ray.direction, Time.deltaTime * 5f);
        Quaternion model_rot = Quaternion.LookRotation(this.m_prev_model_dir);
        Vector3 model_euler = model_rot.eulerAngles;
        Vector3 model_euler_player_2 = Vector3.zero;
        // In coop, the cabin yaw is held at zero. Each cannon root turns by its own player's yaw
        // about its local z axis and by that player's pitch about x, and each crosshair takes its
        // player's yaw and pitch. In single player, the cabin takes the yaw and both cannon roots
        // and the crosshair share the pitch.
        if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
        {
            ray = this.m_camera.ScreenPointToRay(player_controller.s_instance_player_2.GetScreenPos());
            this.m_prev_model_dir_player_2 = Vector3.Slerp(this.m_prev_model_dir_player_2, ray.direction,
                Time.deltaTime * 5f);
            Quaternion model_rot_player_2 = Quaternion.LookRotation(this.m_prev_model_dir_player_2);
            model_euler_player_2 = model_rot_player_2.eulerAngles;
            Quaternion cabine_rot = this.cabine_model_root.localRotation;
            Vector3 cabine_euler = cabine_rot.eulerAngles;
            cabine_euler.y = 0.0f;
            cabine_rot.eulerAngles = cabine_euler;
            this.cabine_model_root.localRotation = cabine_rot;
            Quaternion cannons_1_yaw_rot = this.cannons_1_models_root.localRotation;
            Vector3 cannons_1_yaw_euler = cannons_1_yaw_rot.eulerAngles;
            cannons_1_yaw_euler.z = model_euler.y;
            cannons_1_yaw_rot.eulerAngles = cannons_1_yaw_euler;
            this.cannons_1_models_root.localRotation = cannons_1_yaw_rot;
            Quaternion cannons_1_pitch_rot = this.cannons_1_models_root.localRotation;
            Vector3 cannons_1_pitch_euler = cannons_1_pitch_rot.eulerAngles;
            cannons_1_pitch_euler.x = model_euler.x;
            cannons_1_pitch_rot.eulerAngles = cannons_1_pitch_euler;
            this.cannons_1_models_root.localRotation = cannons_1_pitch_rot;
            Quaternion cannons_2_yaw_rot = this.cannons_2_models_root.localRotation;
            Vector3 cannons_2_yaw_euler = cannons_2_yaw_rot.eulerAngles;
            cannons_2_yaw_euler.z = model_euler_player_2.y;
            cannons_2_yaw_rot.eulerAngles = cannons_2_yaw_euler;
            this.cannons_2_models_root.localRotation = cannons_2_yaw_rot;
            Quaternion cannons_2_pitch_rot = this.cannons_2_models_root.localRotation;
            Vector3 cannons_2_pitch_euler = cannons_2_pitch_rot.eulerAngles;
            cannons_2_pitch_euler.x = model_euler_player_2.x;
            cannons_2_pitch_rot.eulerAngles = cannons_2_pitch_euler;
            this.cannons_2_models_root.localRotation = cannons_2_pitch_rot;
            Quaternion cross_hair_1_yaw_rot = this.cross_hair_model_root_player_1.localRotation;
            Vector3 cross_hair_1_yaw_euler = cross_hair_1_yaw_rot.eulerAngles;
            cross_hair_1_yaw_euler.y = model_euler.y;
            cross_hair_1_yaw_rot.eulerAngles = cross_hair_1_yaw_euler;
            this.cross_hair_model_root_player_1.localRotation = cross_hair_1_yaw_rot;
            Quaternion cross_hair_1_pitch_rot = this.cross_hair_model_root_player_1.localRotation;
            Vector3 cross_hair_1_pitch_euler = cross_hair_1_pitch_rot.eulerAngles;
            cross_hair_1_pitch_euler.x = model_euler.x;
            cross_hair_1_pitch_rot.eulerAngles = cross_hair_1_pitch_euler;
            this.cross_hair_model_root_player_1.localRotation = cross_hair_1_pitch_rot;
            Quaternion cross_hair_2_yaw_rot = this.cross_hair_model_root_player_2.localRotation;
            Vector3 cross_hair_2_yaw_euler = cross_hair_2_yaw_rot.eulerAngles;
            cross_hair_2_yaw_euler.y = model_euler_player_2.y;
            cross_hair_2_yaw_rot.eulerAngles = cross_hair_2_yaw_euler;
            this.cross_hair_model_root_player_2.localRotation = cross_hair_2_yaw_rot;
            Quaternion cross_hair_2_pitch_rot = this.cross_hair_model_root_player_2.localRotation;
            Vector3 cross_hair_2_pitch_euler = cross_hair_2_pitch_rot.eulerAngles;
            cross_hair_2_pitch_euler.x = model_euler_player_2.x;
            cross_hair_2_pitch_rot.eulerAngles = cross_hair_2_pitch_euler;
            this.cross_hair_model_root_player_2.localRotation = cross_hair_2_pitch_rot;
        }
        else
        {
            Quaternion cabine_rot = this.cabine_model_root.localRotation;
            Vector3 cabine_euler = cabine_rot.eulerAngles;
            cabine_euler.y = model_euler.y;
            cabine_rot.eulerAngles = cabine_euler;
            this.cabine_model_root.localRotation = cabine_rot;
            Quaternion cannons_1_pitch_rot = this.cannons_1_models_root.localRotation;
            Vector3 cannons_1_pitch_euler = cannons_1_pitch_rot.eulerAngles;
            cannons_1_pitch_euler.x = model_euler.x;
            cannons_1_pitch_rot.eulerAngles = cannons_1_pitch_euler;
            this.cannons_1_models_root.localRotation = cannons_1_pitch_rot;
            Quaternion cannons_2_pitch_rot = this.cannons_2_models_root.localRotation;
            Vector3 cannons_2_pitch_euler = cannons_2_pitch_rot.eulerAngles;
            cannons_2_pitch_euler.x = model_euler.x;
            cannons_2_pitch_rot.eulerAngles = cannons_2_pitch_euler;
            this.cannons_2_models_root.localRotation = cannons_2_pitch_rot;
            Quaternion cross_hair_pitch_rot = this.cross_hair_model_root.localRotation;
            Vector3 cross_hair_pitch_euler = cross_hair_pitch_rot.eulerAngles;
            cross_hair_pitch_euler.x = model_euler.x;
            cross_hair_pitch_rot.eulerAngles = cross_hair_pitch_euler;
            this.cross_hair_model_root.localRotation = cross_hair_pitch_rot;
        }

        // Resets the shared camera to identity so its ray is taken in an unrotated frame.
        // Multiplying by the saved rotation then puts the cannon direction back into world space.
        this.camera_trans.localRotation = Quaternion.identity;
        camera_movement.s_camera_transform.rotation = Quaternion.identity;
        ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(this.m_screen_pos);
        this.canon_trans.position = camera_movement.s_camera_transform.position;
        this.canon_trans_player_2.position = camera_movement.s_camera_transform.position;
        this.m_prev_cannon_dir = Vector3.Slerp(this.m_prev_cannon_dir, ray.direction, Time.deltaTime * 5f);
        this.canon_trans.rotation = rotation * Quaternion.LookRotation(this.m_prev_cannon_dir);
        TailGunnerController.s_last_cannon_pos = this.canon_trans.position;
        TailGunnerController.s_last_cannon_dir = this.canon_trans.forward;
        // eulerAngles returns 0..360, so values above 180 are wrapped into a signed angle; for
        // example, 350 becomes -10.
        float cannon_1_pitch = this.canon_trans.localRotation.eulerAngles.x;
        if (cannon_1_pitch > 180.0)
            cannon_1_pitch -= 360f;
        else if (cannon_1_pitch < -180.0)
            cannon_1_pitch += 360f;
        // In landscape, the cannon pitch is enlarged by 1.8, so -10 becomes -18.
        if (PlatformUtils.IsLandscape())
            cannon_1_pitch *= 1.8f;
        float model_1_pitch = model_euler.x;
        if (model_1_pitch > 180.0)
            model_1_pitch -= 360f;
        else if (model_1_pitch < -180.0)
            model_1_pitch += 360f;
        // The model's pitch is set halfway between its own smoothed pitch and the cannon's.
        // LerpAngle takes the shorter way round, so a model pitch of -10 and a cannon pitch of -18
        // give -14.
        float blended_pitch_1 = Mathf.LerpAngle(model_1_pitch, cannon_1_pitch, 0.5f);
        Quaternion cannons_1_blend_rot = this.cannons_1_models_root.localRotation;
        Vector3 cannons_1_blend_euler = cannons_1_blend_rot.eulerAngles;
        cannons_1_blend_euler.x = blended_pitch_1;
        cannons_1_blend_rot.eulerAngles = cannons_1_blend_euler;
        this.cannons_1_models_root.localRotation = cannons_1_blend_rot;
        if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
        {
            // Overwrites m_screen_pos with player 2's position. It is read again from player 1 at
            // the start of the next frame.
            this.m_screen_pos = player_controller.s_instance_player_2.GetScreenPos();
            ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(this.m_screen_pos);
            this.m_prev_cannon_dir_player_2 = Vector3.Slerp(this.m_prev_cannon_dir_player_2, ray.direction,
                Time.deltaTime * 5f);
            this.canon_trans_player_2.rotation =
                rotation * Quaternion.LookRotation(this.m_prev_cannon_dir_player_2);
            TailGunnerController.s_last_cannon_pos_player_2 = this.canon_trans_player_2.position;
            TailGunnerController.s_last_cannon_dir_player_2 = this.canon_trans_player_2.forward;
            float cannon_2_pitch = this.canon_trans_player_2.localRotation.eulerAngles.x;
            if (cannon_2_pitch > 180.0)
                cannon_2_pitch -= 360f;
            else if (cannon_2_pitch < -180.0)
                cannon_2_pitch += 360f;
            if (PlatformUtils.IsLandscape())
                cannon_2_pitch *= 1.8f;
            float model_2_pitch = model_euler_player_2.x;
            if (model_2_pitch > 180.0)
                model_2_pitch -= 360f;
            else if (model_2_pitch < -180.0)
                model_2_pitch += 360f;
            float blended_pitch_2 = Mathf.LerpAngle(model_2_pitch, cannon_2_pitch, 0.5f);
            Quaternion cannons_2_blend_rot = this.cannons_2_models_root.localRotation;
            Vector3 cannons_2_blend_euler = cannons_2_blend_rot.eulerAngles;
            cannons_2_blend_euler.x = blended_pitch_2;
            cannons_2_blend_rot.eulerAngles = cannons_2_blend_euler;
            this.cannons_2_models_root.localRotation = cannons_2_blend_rot;
        }
        else
        {
            // Outside coop, the second cannon mirrors the first one's rotation and pitch.
            this.canon_trans_player_2.rotation = this.canon_trans.rotation;
            Quaternion cannons_2_blend_rot = this.cannons_2_models_root.localRotation;
            Vector3 cannons_2_blend_euler = cannons_2_blend_rot.eulerAngles;
            cannons_2_blend_euler.x = blended_pitch_1;
            cannons_2_blend_rot.eulerAngles = cannons_2_blend_euler;
            this.cannons_2_models_root.localRotation = cannons_2_blend_rot;
        }

        // Gives the shared camera back the rotation saved earlier, since it was set to identity
        // for the ray.
        camera_movement.s_camera_transform.rotation = rotation;
        Vector3 right = camera_movement.s_camera_transform.right;
        // The published camera position is 30 units ahead of the camera, 5 below it, and 4.5 units
        // sideways. The side is opposite the current sway direction: when the speed is zero or
        // positive, the offset is -4.5 along right, which is to the left.
        TailGunnerController.s_last_cam_pos =
            camera_movement.s_camera_transform.position +
            right * (this.m_camera_rotation_speed_2 >= 0.0
                ? -this.m_default_camera_rotation_speed
                : this.m_default_camera_rotation_speed) - camera_movement.s_camera_transform.up * 5f +
            camera_movement.s_camera_transform.forward * 30f;
    }

    /// <summary>
    /// Returns 0 on standalone platforms, since the offset is set only on non-standalone ones.
    /// </summary>
    public virtual float GetFingerTouchOffset()
    {
        return this.m_finger_touch_offset_y;
    }

    /// <summary>
    /// Does nothing if no damager is assigned; otherwise it replaces the damager's damage value.
    /// </summary>
    public virtual void SetSuperDamagePerSecond(float _super_damage_per_second)
    {
        if (this.particle_damager != null)
            this.particle_damager.damage = _super_damage_per_second;
    }
}
