/*
 * Runs a tail-gunner mode in which a screen crosshair follows the touch, aims a cannon at what the
 * camera ray hits, and turns the camera toward the touch. Start caches the transform and camera,
 * works out a per-platform vertical finger offset, and clears the shared plane-visible flag.
 * UpdateGameType may set that flag again from the instance field. On the first unpaused frame,
 * Update calls PrepareScene once; unless toggle is set, this activates gunner mode and sizes the
 * crosshair. With toggle set, the right mouse button switches the mode on and off instead. Each
 * active LateUpdate positions the crosshair, aims canon_root, places bullet_particler and rotates
 * the camera, in that order.
 */
using UnityEngine;

using System;

[Serializable]
public class VehicleGunnerController : MonoBehaviour {
    public Transform canon_root;
    public Transform bullet_particler;
    public Transform canon_trans;
    public Transform canon2_trans;
    public GUITexture crosshair_texture;
    public bool animated_camera;
    public Transform camera_trans;
    public Transform cannons_1_models_root;
    public Transform cannons_2_models_root;
    public Transform cross_hair_model_root;
    public Texture selection_texture;
    /// <summary>
    /// Degrees per unit of the smoothed screen offsets held in m_euler_rot. The x component scales
    /// the pitch turn and the y component scales the yaw turn.
    /// </summary>
    public Vector3 camera_rot = new Vector3(25.0F, 25.0F, 0);
    
    public static int s_tail_gunner_plane_ix = 1;
    public static int s_ground_layer_mask = 0x04000000;
    public static int s_raycast_layer_mask = 1245697;
    /// <summary>
    /// Static, so it is shared by every instance. Start resets it and UpdateGameType copies
    /// plane_visible into it. In LateUpdate it switches touch mapping to the doubled range.
    /// </summary>
    public static bool s_plane_visible;
    public bool plane_visible;
    /// <summary>
    /// When true, PrepareScene does not activate gunner mode and UpdateGameType returns at once.
    /// The mode is then switched only by the right mouse button.
    /// </summary>
    public bool toggle;
    private Vector3 m_euler_rot = Vector3.zero;
    private Vector3 touch_pos = Vector3.zero;
    /// <summary>
    /// Pixels added to touch y so the crosshair sits above the finger. For example, an iPad 1536
    /// pixels tall gives 64*1536/768 = 128, and an Android screen 1080 tall gives 108. Standalone
    /// builds keep 0.
    /// </summary>
    private float m_finger_touch_offset_y = 0;
    private Vector3 m_cam_rotation = Vector3.zero;
    private Vector3 m_prev_model_dir = Vector3.forward;
    private Transform m_transform;
    private Camera m_camera;
    private int m_weapon_ix;
    private bool first_frame = true;
    private float m_start_delay = 0.50F;
    private bool m_is_active;
    public virtual void Start() {
        m_transform = transform;
        m_camera = camera_trans.camera;
        if (PlatformUtils.IsiPad()) { m_finger_touch_offset_y = 64.0F * PlatformUtils.GetScreenHeight()/768.0F; } else if (PlatformUtils.IsIPhone()) { m_finger_touch_offset_y = 64.0F * PlatformUtils.GetScreenHeight()/480.0F; } else if (PlatformUtils.IsAndroid()) { m_finger_touch_offset_y = PlatformUtils.GetScreenHeight()*0.1F; } else if (!PlatformUtils.IsStandalone()) { m_finger_touch_offset_y = 64.0F * Mathf.Min(PlatformUtils.GetScreenWidth(),PlatformUtils.GetScreenHeight())/768.0F; }
        s_plane_visible = false;
    }
    public virtual void PrepareScene() {
        if (toggle) {
        }
        else {
            // If the plane is flagged visible, only its shooting is turned off here; otherwise its
            // model is deactivated. Either way, TailGunnerActivate then runs.
            if (s_plane_visible) { player_controller.s_instance.EnableShooting(false); } else { player_controller.s_instance.ActivatePlaneModel(false); }
            TailGunnerActivate(true);
        }
        // The crosshair is 64 pixels per 768 of the shorter screen side, so a 1080-pixel side
        // gives 90. Rect is a struct and must be copied, changed and assigned back. The width is
        // copied from the new height to keep the crosshair square.
        var size = 64.0F * Mathf.Min(PlatformUtils.GetScreenWidth(),PlatformUtils.GetScreenHeight())/768.0F;
        Rect rect = crosshair_texture.pixelInset;
        rect.height = size;
        crosshair_texture.pixelInset = rect;
        size = crosshair_texture.pixelInset.height;
        rect = crosshair_texture.pixelInset;
        rect.width = size;
        crosshair_texture.pixelInset = rect;
        // A zero position makes pixelInset measure from the bottom-left screen corner, which
        // matches the touch coordinates used in LateUpdate.
        crosshair_texture.transform.position = Vector3.zero;
        if (animated_camera) {
            camera_movement.s_camera_transform.animation.Play();
            camera_movement.s_speed = 0;
        }
    }
    public virtual void TailGunnerActivate(bool _activate) {
        if (_activate) {
            globals.s_gameplay_type = (int)eGameplayType.TAIL_GUNNER;
            player_controller.s_instance.ActivatePlaneModel(false);
            // In gunner mode only the first cannon fires. Deactivating turns off both cannons and
            // shows the plane model again.
            canon_trans.SendMessage("OnEnableShooting");
            canon2_trans.SendMessage("OnDisableShooting");
        } else {
            globals.s_gameplay_type = (int)eGameplayType.FLIGHT;
            player_controller.s_instance.ActivatePlaneModel(true);
            canon_trans.SendMessage("OnDisableShooting");
            canon2_trans.SendMessage("OnDisableShooting");
        }
        m_is_active = _activate;
    }
    public virtual void UpdateGameType() {
        if (toggle) return;
        if (player_controller.s_plane_model_ix == s_tail_gunner_plane_ix) {
            globals.s_gameplay_type = (int)eGameplayType.TAIL_GUNNER;
            s_plane_visible = plane_visible;
        } else { gameObject.SetActive(false); }
    }
    public virtual void Update() {
        if (Time.timeScale != 0 && first_frame && !player_controller.s_paused) {
            first_frame = false;
            PrepareScene();
        }
    }
    public virtual void LateUpdate() {
        if (Time.timeScale == 0 || player_controller.s_paused) return;
        if (toggle) {
            // Mouse button 1 is the right button. Each press flips m_is_active, and frames where
            // it is false skip all aiming.
            if (Input.GetMouseButtonDown(1)) TailGunnerActivate(!m_is_active);
            if (!m_is_active) return;
        }
        if (PlatformUtils.IsStandalone()) { PlatformUtils.UpdateMovingTouch(); }
        var touch_ix = -1;
        if (PlatformUtils.GetTouchBegan()) {
        }
        if (s_plane_visible) {
            // The touch's distance from half the touch range is doubled, so half the screen covers
            // the whole range. For example, with min 0 and max 1024, an x of 600 becomes
            // (600-512)*2+512 = 688, and a y of 300 becomes 600. The finger offset and clamping
            // follow.
            touch_pos.x = (PlatformUtils.GetMovingTouchPos().x - (player_controller.s_max_touch_pos_x - player_controller.s_min_touch_pos_x) * 0.5F) * 2.0F + (player_controller.s_max_touch_pos_x - player_controller.s_min_touch_pos_x) * 0.5F;
            touch_pos.y = PlatformUtils.GetMovingTouchPos().y * 2.0F;
        } else {
            touch_pos = PlatformUtils.GetMovingTouchPos();
        }
        touch_pos.y = touch_pos.y + m_finger_touch_offset_y;
        touch_pos.x = Mathf.Clamp(touch_pos.x,player_controller.s_min_touch_pos_x,player_controller.s_max_touch_pos_x);
        touch_pos.y = Mathf.Clamp(touch_pos.y,0,player_controller.s_max_touch_pos_y);
        // Subtracting half the size centres the crosshair on the touch point. The same
        // copy-and-assign pattern is used because Rect is a struct.
        var cr_xs = touch_pos.x - crosshair_texture.pixelInset.width*0.5F;
        Rect rect = crosshair_texture.pixelInset;
        rect.x = cr_xs;
        crosshair_texture.pixelInset = rect;
        var cr_xy = touch_pos.y - crosshair_texture.pixelInset.height*0.5F;
        rect = crosshair_texture.pixelInset;
        rect.y = cr_xy;
        crosshair_texture.pixelInset = rect;
        RaycastHit object_hit = new RaycastHit();
        // Outside camera animations, the camera's world z is pinned 350 units below canon_root's
        // z.
        if (!camera_movement.s_instance.IsPlayingAnimation()) {
            var dst = canon_root.position.z - 350;
            var rot = camera_movement.s_camera_transform.position;
            rot.z = dst;
            camera_movement.s_camera_transform.position = rot;
        }
        Ray ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(touch_pos);
        // The cannon looks at the hit point raised by 0.1 unit. When nothing is hit, it keeps its
        // last rotation.
        if (Physics.Raycast(ray, out object_hit, 1500,s_raycast_layer_mask)) {
            canon_root.rotation = Quaternion.LookRotation((object_hit.point + new Vector3(0, 0.1F, 0) - canon_root.position).normalized, Vector3.up);
        }
        // This second ray runs from the camera through the cannon. The emitter goes where it meets
        // player_controller.s_player_plane, using yaw only from the cannon.
        ray.origin = camera_movement.s_camera_transform.position;
        var vdir = canon_root.position - ray.origin;
        vdir.Normalize();
        ray.direction = vdir;
        var dist = 0.0F;
        if(player_controller.s_player_plane.Raycast(ray,out dist)) {
         bullet_particler.position = ray.GetPoint(dist);
         bullet_particler.rotation = Quaternion.Euler(0,canon_root.eulerAngles.y,0);
        }
        // The offsets are normalized to about [-1, 1]: a touch at screen centre gives 0, and the
        // right edge gives y = 1. A touch at the top gives x = -1, because the pitch term is
        // inverted. Lerping by 5*deltaTime moves 10% of the way per 0.02 s frame.
        m_euler_rot.y = Mathf.Lerp(m_euler_rot.y, (touch_pos.x - Screen.width * 0.5F) / (Screen.width * 0.5F), Time.deltaTime * 5);
        m_euler_rot.x = Mathf.Lerp(m_euler_rot.x, (Screen.height * 0.5F - touch_pos.y) / (Screen.height * 0.5F), Time.deltaTime * 5);
        m_euler_rot.z = 0;
        // The angle is folded into [-180, 180], so the speed grows from 2 at zero to 27 at 180
        // degrees per second. For example, both 90 and 270 give 2+25*90/180 = 14.5.
        var rspeed = 2.0F + 25 * Mathf.Abs((m_cam_rotation.y <= 180.0F) ? m_cam_rotation.y: m_cam_rotation.y - 360.0F)/180;
        m_cam_rotation.y = Mathf.Repeat(m_cam_rotation.y + Time.deltaTime * rspeed,360.0F);
        // The position is saved before rotating, and Rotate changes only orientation.
        camera_movement.s_camera_pos = camera_movement.s_camera_transform.position;
        // Transform.Rotate adds to the current orientation. For example, with camera_rot.x 25 and
        // m_euler_rot.x 0.5, the camera pitches a further 12.5 degrees in this frame.
        camera_movement.s_camera_transform.Rotate(Vector3.right,m_euler_rot.x * camera_rot.x);
        camera_movement.s_camera_transform.Rotate(Vector3.up,m_euler_rot.y * camera_rot.y);
    }
    public virtual void Main() {
    }
}
