/*
 * Places and steers a ground vehicle from the current touch or mouse position by raycasting from
 * the main camera onto ground colliders. Start registers the instance with the pause menu, and
 * UpdateGameType keeps the object only when the selected model index matches the vehicle index.
 * LateUpdate first counts down a start delay, then hands control to the vehicle: it plays the
 * camera animation, shows the linked model and hides the plane. After that it slides the vehicle
 * sideways toward the ground hit each frame. FixedUpdate writes the same transform every physics
 * step from its own raycast, whether or not the delay has finished.
 */
using UnityEngine;

using System;

[Serializable]
public class VehicleController7 : MonoBehaviour {
    public WheelCollider vehicle_wheel;
    public WheelCollider vehicle_wheel2;
    public WheelCollider vehicle_wheel3;
    public WheelCollider vehicle_wheel4;
    public Transform vehicle_model1;
    public Transform vehicle_model2;
    public bool reverse_enabled;
    public Animation cam_animation;
    public GameObject linked_model_root;
    public weapons weapons_ptr;
    public Texture selection_texture;
    public static int s_vehicle_plane_ix = 3;
    public static int s_ground_layer_mask = 0x10000000;
    
private float m_vehicle_speed;
    private Vector3 m_vehicle_prev_pos = Vector3.zero;
    private float m_vehicle_backward_time;
    private float cur_velocity;
    private float cur_velocity_x;
    private float cur_velocity_y;
    private float m_wheel_angle;
    private bool first_frame = true;
    /// <summary>
    /// Seconds of scaled time before the vehicle takes over. Zero marks the countdown as finished,
    /// and LateUpdate tests it for exactly zero.
    /// </summary>
    private float m_start_delay = 2.50f;
    /// <summary>
    /// Accumulates horizontal axis input at 50 units per second, clamped to [-30, 30]. For example,
    /// full input moves it from 0 to 30 in 0.6 s.
    /// </summary>
    private float m_left_right;
    public virtual void Start() {
        player_controller.s_gui_pause_menu.SendMessage("SetVehicleController",this);
    }
    public virtual void UpdateGameType() {
        // Deactivating the whole hierarchy stops this component's updates when another model is
        // selected.
        if (player_controller.s_plane_model_ix == s_vehicle_plane_ix) { globals.s_gameplay_type = (int)eGameplayType.LAND; } else { this.gameObject.SetActiveRecursively(false); }
    }
    public virtual void LateUpdate() {
        if (Time.timeScale != 0) {
            if (0 != m_start_delay) {
                m_start_delay -= Time.deltaTime;
                // Subtracting deltaTime can step past zero, so a small threshold catches that
                // frame and the value is snapped to exactly 0. For example, 0.1 minus a 0.3 s
                // frame gives -0.2, which becomes 0.
                if (m_start_delay <= 0.0001F) {
                    m_start_delay = 0;
                    if (cam_animation) { cam_animation.Play(); }
                    // Only the first AnimationState is slowed to quarter speed; the break leaves
                    // the loop after one state.
                    if (cam_animation) { foreach( AnimationState state in cam_animation) {
                        ((AnimationState)state).speed = 0.25F;
                        break;
                    } }
                    // The linked model takes this pose before it is activated, so it appears where
                    // the vehicle is rather than at its old place.
                    linked_model_root.transform.position = this.transform.position;
                    linked_model_root.transform.rotation = this.transform.rotation;
                    linked_model_root.SetActiveRecursively(true);
                    player_controller.s_instance.ActivatePlaneModel(false);
                    if (weapons_ptr) { weapons_ptr.EnableShooting(true); }
                }
            }
            else {
                if (Time.timeScale == 0) return;
                if (weapons_ptr) {
                    // The forward vector is flattened before normalizing, so the weapons only yaw
                    // and stay level.
                    var vdir = transform.forward;
                    vdir.y = 0;
                    weapons_ptr.transform.forward = vdir.normalized;
                }
                Vector3 touch_pos = PlatformUtils.GetMovingTouchPos();
                touch_pos.x = Mathf.Clamp(touch_pos.x,player_controller.s_min_touch_pos_x,player_controller.s_max_touch_pos_x);
                touch_pos.y = Mathf.Clamp(touch_pos.y,0,player_controller.s_max_touch_pos_y);
                float mv = Input.GetAxis("Horizontal");
                RaycastHit object_hit = new RaycastHit();
                Ray ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(touch_pos);
                // Both points are flattened to y = 0, and the offset is capped at 20 units. Only
                // its component along the vehicle's right axis is applied, so the vehicle strafes
                // without moving forward. For example, an offset of (30,0,0) with right = (1,0,0)
                // is cut to 20 units sideways.
                if (Physics.Raycast(ray, out object_hit, 1000,s_ground_layer_mask + 1)) {
                    var vpos = object_hit.point; vpos.y = 0;
                    var opos = this.transform.position; opos.y = 0;
                    var lpos = vpos - opos;
                    if (lpos.magnitude > 20) lpos = lpos.normalized * 20.0F;
                    this.transform.position = this.transform.position + Vector3.Project(lpos,this.transform.right);
                }
                if (mv != 0) { m_left_right = Mathf.Clamp(m_left_right + mv * Time.deltaTime * 50, -30, 30); }
                ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(touch_pos);
            }
        }
    }
    public virtual void FixedUpdate() {
        Vector3 touch_pos = PlatformUtils.GetMovingTouchPos();
        // Screen y grows upward, so the sample point sits 100 pixels above the touch.
        touch_pos.y = touch_pos.y + 100.0F;
        float mv = Input.GetAxis("Horizontal");
        RaycastHit object_hit = new RaycastHit();
        Ray ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(touch_pos);
        // The mask allows layers 0 and 28; the position is only taken on a ground (layer 28) hit.
        if (Physics.Raycast(ray, out object_hit, 2000,s_ground_layer_mask + 1) && object_hit.transform.gameObject.layer == 28) {
            this.transform.position = object_hit.point + new Vector3(0,0,0);
            var vdir = object_hit.point - linked_model_root.transform.position;
            vdir.y = 0;
            // The threshold is a squared length, so turning only happens beyond about 2.24
            // horizontal units. This keeps LookRotation off near-zero vectors. The slerp covers
            // 2*deltaTime of the remaining angle, which is 4% per 0.02 s step.
            if(vdir.sqrMagnitude>5.0F)this.transform.rotation = Quaternion.Slerp(this.transform.rotation,Quaternion.LookRotation(vdir), 2 * Time.deltaTime);
        }
    }
    public virtual void Main() {
    }
}
