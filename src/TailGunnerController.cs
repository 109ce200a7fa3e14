using VelvoNia;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton that switches the player in and out of the rear-gunner view and aims the cockpit,
/// cannons and crosshairs at each player's pointer every frame. It survives scene loads, and it
/// stays inactive while the mode is off.
/// </summary>
[Serializable]
public class TailGunnerController : MonoBehaviour
{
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
    public Vector3 camera_rot = new Vector3(25f, 25f, 0f);
    public bool plane_visible;
    public bool toggle;
    public EventScreenFade screen_fade;
    public GameObject frame_left;
    public GameObject frame_right;
    public particle_damage_raycast particle_damager;
    public static int s_ground_layer_mask = 67108864;
    public static int s_tail_gunner_plane_ix = 1;
    public static int s_dogfight_freq = 5;
    public static Vector3 s_last_cam_pos = Vector3.zero;
    public static Vector3 s_last_cannon_pos = Vector3.zero;
    public static Vector3 s_last_cannon_dir = Vector3.one;
    public static Vector3 s_last_cannon_pos_player_2 = Vector3.zero;
    public static Vector3 s_last_cannon_dir_player_2 = Vector3.one;
    private Vector3 m_euler_rot = Vector3.zero;
    private Vector3 m_screen_pos = Vector3.zero;
    private float m_finger_touch_offset_y;
    private Vector3 m_cam_rotation = Vector3.zero;
    private Vector3 m_prev_model_dir = Vector3.forward;
    private Vector3 m_prev_model_dir_player_2 = Vector3.forward;
    private Vector3 m_prev_cannon_dir = Vector3.forward;
    private Vector3 m_prev_cannon_dir_player_2 = Vector3.forward;
    private Transform m_transform;
    private Camera m_camera;
    private int m_weapon_ix;
    private float m_default_camera_rotation_speed = 4.5f;
    private float m_camera_rotation_speed_2;
    public static bool s_plane_visible;
    public static TailGunnerController s_instance;
    public static int s_dogfight_cnt;
    private static bool s_inside_activation_cr;
    private static bool s_inside_activation;
    private bool m_is_starting;

    public TailGunnerController()
    {
        // Stored negative because each activation flips the sign first. The first activation
        // therefore sways at +4.5 degrees per second, and later ones alternate direction.
        this.m_camera_rotation_speed_2 = this.m_default_camera_rotation_speed * -1f;
    }

    public virtual void Awake()
    {
        // A second instance, for example from reloading a scene that contains one, destroys itself
        // so the static fields keep pointing at the first.
        if (TailGunnerController.s_instance)
            UnityEngine.Object.Destroy((UnityEngine.Object)((Component)this).gameObject);
        else
        {
            TailGunnerController.s_instance = this;
            UnityEngine.Object.DontDestroyOnLoad((UnityEngine.Object)((Component)this).gameObject);
            this.m_transform = ((Component)this).transform;
            this.m_camera = ((Component)this.camera_trans).camera;
        }
    }

    public static void ClearStaticData()
    {
    }

    public virtual void Start()
    {
        if (!PlatformUtils.IsStandalone())
            this.m_finger_touch_offset_y = (float)PlatformUtils.GetScreenHeight() * 0.25f;
        TailGunnerController.s_plane_visible = false;
        ((Component)this).gameObject.SetActive(false);
    }

    /// <summary>
    /// Activation with a screen fade. The world is swapped while the screen is fully faded out, and
    /// the flag blocks overlapping calls until the fade back in ends.
    /// </summary>
    public virtual IEnumerator TailGunnerActivateScreenFadeCR(bool _activate)
    {
        // The flag is set below before the first yield, so a second call made during the fade
        // exits here.
        if (TailGunnerController.s_inside_activation_cr)
            yield break;
        if (_activate)
        {
            ((Component)this).gameObject.SetActive(true);
            this.m_is_starting = true;
            this.m_cam_rotation = Vector3.zero;
            // Alternates the sway direction on every activation.
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
            TailGunnerController.s_dogfight_cnt = TailGunnerController.s_dogfight_freq;
            // Fixed 32 degree field of view in landscape; in portrait it is derived from 35
            // degrees.
            this.m_camera.fov = PlatformUtils.IsLandscape() ? 32f : camera_movement.CalcPortraitFov(35f, this.m_camera);
            if (!PlatformUtils.IsStandalone())
                this.m_finger_touch_offset_y = (float)PlatformUtils.GetScreenHeight() * (!PlatformUtils.IsLandscape() ? 0.25f : 0.1f);
        }
        // Set after the activation setup but before the first yield, with no suspension in
        // between.
        TailGunnerController.s_inside_activation_cr = true;
        StartCoroutine(this.screen_fade.OnRunEvent());
        // The models and weapons below are switched only once the fade-out has finished, so the
        // swap is not visible.
        yield return (object)new WaitForSeconds(this.screen_fade.fade_out_len);
        if (_activate)
        {
            // Gameplay type 1 is what lets UpdateInternal run.
            globals.s_gameplay_type = 1;
            ((Component)this.cabine_model_root).gameObject.SetActive(true);
            player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
            Stats.s_weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER;
            player_controller.s_instance.ActivatePlaneModelForTailGunner(false);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
            {
                player_controller.s_instance_player_2.GetActivePlaneModel().DeactivateAllWeaponsExcept(eSpecialWeaponType.SW_TAIL_GUNNER);
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(false);
            }
            ((Component)this.canon_trans).SendMessage("OnEnableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            ((Component)this.canon_trans_player_2).SendMessage("OnEnableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            // The side frames and the shared crosshair are for solo play only. In co-op each
            // player gets their own crosshair instead.
            this.frame_left.SetActive(!GlobalEx.s_coop);
            this.frame_right.SetActive(!GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root).gameObject.SetActive(!GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root_player_1).gameObject.SetActive(GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root_player_2).gameObject.SetActive(GlobalEx.s_coop);
            // Cleared last so UpdateInternal never aims with a half-configured cockpit.
            this.m_is_starting = false;
        }
        else
        {
            globals.s_gameplay_type = 0;
            ((Component)this.cabine_model_root).gameObject.SetActive(false);
            player_controller.s_instance.ActivatePlaneModelForTailGunner(true);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(true);
            Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
            ((Component)this.canon_trans).SendMessage("OnDisableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            ((Component)this.canon_trans_player_2).SendMessage("OnDisableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
        }
        yield return (object)new WaitForSeconds(this.screen_fade.fade_in_len);
        TailGunnerController.s_inside_activation_cr = false;
        // Deactivating the object also stops this coroutine, so it must stay the final step after
        // the flag has been cleared.
        if (!_activate)
            ((Component)this).gameObject.SetActive(false);
    }

    /// <summary>
    /// Instant switch with no fade. It does nothing if the object is already in the requested
    /// state.
    /// </summary>
    public virtual void TailGunnerActivate(bool _activate)
    {
        if (TailGunnerController.s_inside_activation)
            return;
        if (_activate == ((Component)this).gameObject.activeSelf)
            return;
        if (_activate)
        {
            ((Component)this).gameObject.SetActive(true);
            this.m_is_starting = true;
            this.m_cam_rotation = Vector3.zero;
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
            TailGunnerController.s_dogfight_cnt = TailGunnerController.s_dogfight_freq;
            this.m_camera.fov = PlatformUtils.IsLandscape() ? 32f : camera_movement.CalcPortraitFov(35f, this.m_camera);
            if (!PlatformUtils.IsStandalone())
                this.m_finger_touch_offset_y = (float)PlatformUtils.GetScreenHeight() * (!PlatformUtils.IsLandscape() ? 0.25f : 0.1f);
        }
        // The flag is set and cleared within this same call, so only a nested call made during the
        // switch sees it and returns.
        TailGunnerController.s_inside_activation = true;
        if (_activate)
        {
            globals.s_gameplay_type = 1;
            ((Component)this.cabine_model_root).gameObject.SetActive(true);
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

            ((Component)this.canon_trans).SendMessage("OnEnableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            ((Component)this.canon_trans_player_2).SendMessage("OnEnableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            this.frame_left.SetActive(!GlobalEx.s_coop);
            this.frame_right.SetActive(!GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root).gameObject.SetActive(!GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root_player_1).gameObject.SetActive(GlobalEx.s_coop);
            ((Component)this.cross_hair_model_root_player_2).gameObject.SetActive(GlobalEx.s_coop);
            this.m_is_starting = false;
        }
        else
        {
            globals.s_gameplay_type = 0;
            ((Component)this.cabine_model_root).gameObject.SetActive(false);
            player_controller.s_instance.ActivatePlaneModelForTailGunner(true);
            if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
                player_controller.s_instance_player_2.ActivatePlaneModelForTailGunner(true);
            Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
            ((Component)this.canon_trans).SendMessage("OnDisableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
            ((Component)this.canon_trans_player_2).SendMessage("OnDisableShooting", (object)null, SendMessageOptions.DontRequireReceiver);
        }
        TailGunnerController.s_inside_activation = false;
        if (_activate)
            return;
        ((Component)this).gameObject.SetActive(false);
        // Deactivating the object stops any fade coroutine running on it, which would leave its
        // flag set. Clearing it here lets the next faded activation run.
        TailGunnerController.s_inside_activation_cr = false;
    }

    /// <summary>
    /// Hard reset. It clears both guards and restores the constructor's sway speed, so the next
    /// activation starts swaying at +4.5 again.
    /// </summary>
    public virtual void DeactivateStaticPlayer()
    {
        ((Component)this.cabine_model_root).gameObject.SetActive(false);
        TailGunnerController.s_inside_activation = false;
        TailGunnerController.s_inside_activation_cr = false;
        this.m_is_starting = false;
        this.m_camera_rotation_speed_2 = this.m_default_camera_rotation_speed * -1f;
        ((Component)this).gameObject.SetActive(false);
    }

    public virtual void UpdateInternal()
    {
        // No aiming while time is frozen, the game is paused, activation is still configuring, or
        // the mode is not tail gunner.
        if (Time.timeScale == 0.0 || player_controller.s_paused || this.m_is_starting || globals.s_gameplay_type != 1)
            return;
        this.m_screen_pos = player_controller.s_instance.GetScreenPos();
        // Normalises pointer x to -1 at the left edge, 0 at the centre and +1 at the right. For
        // example, width 1920 and x 1440 gives 0.5. At 60 fps the lerp moves about 8% of the way
        // per frame.
        this.m_euler_rot.y = Mathf.Lerp(this.m_euler_rot.y,
            (float)(((double)this.m_screen_pos.x - (double)Screen.width * 0.5) / ((double)Screen.width * 0.5)),
            Time.deltaTime * 5f);
        // Screen y grows upward, so the top edge gives -1 and the bottom +1.
        this.m_euler_rot.x = Mathf.Lerp(this.m_euler_rot.x,
            (float)(((double)Screen.height * 0.5 - (double)this.m_screen_pos.y) / ((double)Screen.height * 0.5)),
            Time.deltaTime * 5f);
        this.m_euler_rot.z = 0.0f;
        this.m_cam_rotation.y += Time.deltaTime * this.m_camera_rotation_speed_2;
        // Ping-pongs the sway between -45 and +45 degrees. The sign flips only while still moving
        // outward, so an overshoot cannot flip it back and forth. At 4.5 degrees per second one
        // full sweep takes 20 s.
        if (this.m_cam_rotation.y > 45.0 && (double)this.m_camera_rotation_speed_2 > 0.0)
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
        else if (this.m_cam_rotation.y < -45.0 && (double)this.m_camera_rotation_speed_2 < 0.0)
            this.m_camera_rotation_speed_2 = -this.m_camera_rotation_speed_2;
        camera_movement.s_camera_pos = camera_movement.s_camera_transform.position;
        bool isPlayingAnimation = camera_movement.s_instance.IsPlayingAnimation();
        // Extra yaw gain from the death-zone value. For example, half of the maximum gives 1,
        // which raises the yaw gain from 25 to 26.
        float num = (float)(2.0 * (double)player_controller.s_camera_out_death_zone /
                            (double)player_controller.s_camera_out_death_zone_max);
        if (!isPlayingAnimation)
        {
            // Pitch added in proportion to the size of the sway. At 45 degrees of sway this gives
            // 13.5 degrees.
            float _xr = 0.3f * Mathf.Abs(this.m_cam_rotation.y <= 180.0
                ? this.m_cam_rotation.y
                : this.m_cam_rotation.y - 360f);
            // Point 300 units ahead. After rotating, the camera is put back 300 units behind it,
            // so the camera orbits this point instead of turning in place.
            Vector3 _vector3_1 = camera_movement.s_camera_transform.position
                                 + 300f * camera_movement.s_camera_transform.forward;
            // Flattened to horizontal before normalising. A camera looking straight up or down
            // gives a zero vector and no backward offset.
            Vector3 _vector3_2 = camera_movement.s_camera_transform.forward;
            _vector3_2.y = 0.0f;
            float y = camera_movement.s_camera_transform.rotation.eulerAngles.y + this.m_cam_rotation.y;
            Quaternion _q_1 = camera_movement.s_camera_transform.rotation;
            Vector3 _v_1 = _q_1.eulerAngles;
            _v_1.y = y;
            // Quaternion is a struct, so the modified copy has to be assigned back to the
            // transform. The same pattern repeats below.
            Vector3 vector3_3 = (_q_1.eulerAngles = _v_1);
            camera_movement.s_camera_transform.rotation = _q_1;
            float x = camera_movement.s_camera_transform.rotation.eulerAngles.x + _xr;
            Quaternion _q_2 = camera_movement.s_camera_transform.rotation;
            Vector3 _v_2 = _q_2.eulerAngles;
            _v_2.x = x;
            Vector3 vector3_4 = (_q_2.eulerAngles = _v_2);
            camera_movement.s_camera_transform.rotation = _q_2;
            camera_movement.s_camera_transform.position =
                _vector3_1 - 300f * camera_movement.s_camera_transform.forward -
                _vector3_2.normalized * (_xr * 3.33333f);
            // Pointer look is applied on top of the sway. A pointer at the screen edge adds
            // camera_rot degrees, 25 by default.
            camera_movement.s_camera_transform.Rotate(Vector3.right, this.m_euler_rot.x * this.camera_rot.x);
            camera_movement.s_camera_transform.Rotate(Vector3.up,
                this.m_euler_rot.y * (this.camera_rot.y + num));
        }
        else
        {
            camera_movement.s_camera_transform.Rotate(Vector3.right, this.m_euler_rot.x * this.camera_rot.x);
            camera_movement.s_camera_transform.Rotate(Vector3.up,
                this.m_euler_rot.y * (this.camera_rot.y + num));
        }

        // Final camera rotation for this frame. It is used to turn the cannons' local aim into
        // world space and to restore the camera at the end.
        Quaternion rotation = camera_movement.s_camera_transform.rotation;
        this.m_transform.position = camera_movement.s_camera_transform.position;
        this.m_transform.rotation = rotation;
        ((Transform)this.camera_trans).rotation = Quaternion.identity;
        Ray ray = this.m_camera.ScreenPointToRay(this.m_screen_pos);
        this.m_prev_model_dir = Vector3.Slerp(this.m_prev_model_dir, ray.direction, Time.deltaTime * 5f);
        Quaternion quaternion = Quaternion.LookRotation(this.m_prev_model_dir);
        Vector3 vector3 = quaternion.eulerAngles;
        Vector3 eulerAngles = Vector3.zero;
        // In co-op each player's cannons follow their own pointer. The cabin yaw is then held at
        // zero and the cannon roots take yaw on z. In solo play the cabin yaws with player 1 and
        // the cannons only pitch.
        if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
        {
            ray = this.m_camera.ScreenPointToRay(player_controller.s_instance_player_2.GetScreenPos());
            this.m_prev_model_dir_player_2 = Vector3.Slerp(this.m_prev_model_dir_player_2, ray.direction,
                Time.deltaTime * 5f);
            Quaternion _q = Quaternion.LookRotation(this.m_prev_model_dir_player_2);
            eulerAngles = _q.eulerAngles;
            Quaternion _q_3 = this.cabine_model_root.localRotation;
            Vector3 _v_3 = _q_3.eulerAngles;
            _v_3.y = 0.0f;
            Vector3 vector3_5 = (_q_3.eulerAngles = _v_3);
            this.cabine_model_root.localRotation = _q_3;
            float z1 = vector3.y;
            Quaternion _q_4 = this.cannons_1_models_root.localRotation;
            Vector3 _v_4 = _q_4.eulerAngles;
            _v_4.z = z1;
            Vector3 vector3_6 = (_q_4.eulerAngles = _v_4);
            this.cannons_1_models_root.localRotation = _q_4;
            float x1 = vector3.x;
            Quaternion _q_5 = this.cannons_1_models_root.localRotation;
            Vector3 _v_5 = _q_5.eulerAngles;
            _v_5.x = x1;
            Vector3 vector3_7 = (_q_5.eulerAngles = _v_5);
            this.cannons_1_models_root.localRotation = _q_5;
            float z2 = eulerAngles.y;
            Quaternion _q_6 = this.cannons_2_models_root.localRotation;
            Vector3 _v_6 = _q_6.eulerAngles;
            _v_6.z = z2;
            Vector3 vector3_8 = (_q_6.eulerAngles = _v_6);
            this.cannons_2_models_root.localRotation = _q_6;
            float x2 = eulerAngles.x;
            Quaternion _q_7 = this.cannons_2_models_root.localRotation;
            Vector3 _v_7 = _q_7.eulerAngles;
            _v_7.x = x2;
            Vector3 vector3_9 = (_q_7.eulerAngles = _v_7);
            this.cannons_2_models_root.localRotation = _q_7;
            float y1 = vector3.y;
            Quaternion _q_8 = this.cross_hair_model_root_player_1.localRotation;
            Vector3 _v_8 = _q_8.eulerAngles;
            _v_8.y = y1;
            Vector3 vector3_10 = (_q_8.eulerAngles = _v_8);
            this.cross_hair_model_root_player_1.localRotation = _q_8;
            float x3 = vector3.x;
            Quaternion _q_9 = this.cross_hair_model_root_player_1.localRotation;
            Vector3 _v_9 = _q_9.eulerAngles;
            _v_9.x = x3;
            Vector3 vector3_11 = (_q_9.eulerAngles = _v_9);
            this.cross_hair_model_root_player_1.localRotation = _q_9;
            float y2 = eulerAngles.y;
            Quaternion _q_10 = this.cross_hair_model_root_player_2.localRotation;
            Vector3 _v_10 = _q_10.eulerAngles;
            _v_10.y = y2;
            Vector3 vector3_12 = (_q_10.eulerAngles = _v_10);
            this.cross_hair_model_root_player_2.localRotation = _q_10;
            float x4 = eulerAngles.x;
            Quaternion _q_11 = this.cross_hair_model_root_player_2.localRotation;
            Vector3 _v_11 = _q_11.eulerAngles;
            _v_11.x = x4;
            Vector3 vector3_13 = (_q_11.eulerAngles = _v_11);
            this.cross_hair_model_root_player_2.localRotation = _q_11;
        }
        else
        {
            float y = vector3.y;
            Quaternion _q_12 = this.cabine_model_root.localRotation;
            Vector3 _v_12 = _q_12.eulerAngles;
            _v_12.y = y;
            Vector3 vector3_14 = (_q_12.eulerAngles = _v_12);
            this.cabine_model_root.localRotation = _q_12;
            float x5 = vector3.x;
            Quaternion _q_13 = this.cannons_1_models_root.localRotation;
            Vector3 _v_13 = _q_13.eulerAngles;
            _v_13.x = x5;
            Vector3 vector3_15 = (_q_13.eulerAngles = _v_13);
            this.cannons_1_models_root.localRotation = _q_13;
            float x6 = vector3.x;
            Quaternion _q_14 = this.cannons_2_models_root.localRotation;
            Vector3 _v_14 = _q_14.eulerAngles;
            _v_14.x = x6;
            Vector3 vector3_16 = (_q_14.eulerAngles = _v_14);
            this.cannons_2_models_root.localRotation = _q_14;
            float x7 = vector3.x;
            Quaternion _q_15 = this.cross_hair_model_root.localRotation;
            Vector3 _v_15 = _q_15.eulerAngles;
            _v_15.x = x7;
            Vector3 vector3_17 = (_q_15.eulerAngles = _v_15);
            this.cross_hair_model_root.localRotation = _q_15;
        }

        // The camera is reset to identity so the rays below come out in camera-local directions.
        // They are then composed with the saved rotation.
        this.camera_trans.localRotation = Quaternion.identity;
        camera_movement.s_camera_transform.rotation = Quaternion.identity;
        ray = ((Component)camera_movement.s_camera_transform).camera.ScreenPointToRay(this.m_screen_pos);
        this.canon_trans.position = camera_movement.s_camera_transform.position;
        this.canon_trans_player_2.position = camera_movement.s_camera_transform.position;
        this.m_prev_cannon_dir = Vector3.Slerp(this.m_prev_cannon_dir, ray.direction, Time.deltaTime * 5f);
        this.canon_trans.rotation = rotation * Quaternion.LookRotation(this.m_prev_cannon_dir);
        TailGunnerController.s_last_cannon_pos = this.canon_trans.position;
        TailGunnerController.s_last_cannon_dir = this.canon_trans.forward;
        // Wraps to -180..180, so 350 becomes -10 before scaling and blending.
        float _x1 = ((Transform)this.canon_trans).localRotation.eulerAngles.x;
        if ((double)_x1 > 180.0)
            _x1 -= 360f;
        else if ((double)_x1 < -180.0)
            _x1 += 360f;
        // Pitch is exaggerated in landscape, so -10 becomes -18.
        if (PlatformUtils.IsLandscape())
            _x1 *= 1.8f;
        float _y = vector3.x;
        if ((double)_y > 180.0)
            _y -= 360f;
        else if ((double)_y < -180.0)
            _y += 360f;
        // Halfway between model pitch and cannon pitch. For example, 10 and -18 give -4.
        float num1 = Mathf.LerpAngle(_y, _x1, 0.5f);
        Quaternion _q_16 = this.cannons_1_models_root.localRotation;
        Vector3 _v_16 = _q_16.eulerAngles;
        _v_16.x = num1;
        Vector3 vector3_18 = (_q_16.eulerAngles = _v_16);
        this.cannons_1_models_root.localRotation = _q_16;
        if (GlobalEx.s_coop && player_controller.s_instance_player_2 != null)
        {
            // Overwrites player 1's position for the rest of this frame. It is reloaded at the top
            // of the next call.
            this.m_screen_pos = player_controller.s_instance_player_2.GetScreenPos();
            ray = ((Component)camera_movement.s_camera_transform).camera.ScreenPointToRay(this.m_screen_pos);
            this.m_prev_cannon_dir_player_2 = Vector3.Slerp(this.m_prev_cannon_dir_player_2, ray.direction,
                Time.deltaTime * 5f);
            this.canon_trans_player_2.rotation =
                rotation * Quaternion.LookRotation(this.m_prev_cannon_dir_player_2);
            TailGunnerController.s_last_cannon_pos_player_2 = this.canon_trans_player_2.position;
            TailGunnerController.s_last_cannon_dir_player_2 = this.canon_trans_player_2.forward;
            float _x2 = ((Transform)this.canon_trans_player_2).localRotation.eulerAngles.x;
            if ((double)_x2 > 180.0)
                _x2 -= 360f;
            else if ((double)_x2 < -180.0)
                _x2 += 360f;
            if (PlatformUtils.IsLandscape())
                _x2 *= 1.8f;
            float _y_2 = eulerAngles.x;
            if ((double)_y_2 > 180.0)
                _y_2 -= 360f;
            else if ((double)_y_2 < -180.0)
                _y_2 += 360f;
            float num2 = Mathf.LerpAngle(_y_2, _x2, 0.5f);
            Quaternion _q_17 = this.cannons_2_models_root.localRotation;
            Vector3 _v_17 = _q_17.eulerAngles;
            _v_17.x = num2;
            Vector3 vector3_19 = (_q_17.eulerAngles = _v_17);
            this.cannons_2_models_root.localRotation = _q_17;
        }
        else
        {
            // In solo play the second cannon mirrors the first in both aim and model pitch.
            this.canon_trans_player_2.rotation = this.canon_trans.rotation;
            float num2 = num1;
            Quaternion _q_18 = this.cannons_2_models_root.localRotation;
            Vector3 _v_18 = _q_18.eulerAngles;
            _v_18.x = num2;
            Vector3 vector3_20 = (_q_18.eulerAngles = _v_18);
            this.cannons_2_models_root.localRotation = _q_18;
        }

        // Restores the camera rotation that was cleared for the ray casts.
        camera_movement.s_camera_transform.rotation = rotation;
        Vector3 right = camera_movement.s_camera_transform.right;
        // Sits 4.5 units to the side opposite the sway direction, 5 units down and 30 units ahead
        // of the camera.
        TailGunnerController.s_last_cam_pos =
            camera_movement.s_camera_transform.position +
            right * (this.m_camera_rotation_speed_2 >= 0.0
                ? -this.m_default_camera_rotation_speed
                : this.m_default_camera_rotation_speed) - camera_movement.s_camera_transform.up * 5f +
            camera_movement.s_camera_transform.forward * 30f;
    }

    public virtual float GetFingerTouchOffset()
    {
        return this.m_finger_touch_offset_y;
    }

    public virtual void SetSuperDamagePerSecond(float _super_damage_per_second)
    {
        if (this.particle_damager != null)
            this.particle_damager.damage = _super_damage_per_second;
    }
}
