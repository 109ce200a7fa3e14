/*
 * Steers a boat toward a touch point by way of screen space, then rolls its model into the turn.
 * Each UpdateInternal call limits how far the touch target sits from the boat's heading on screen,
 * smooths that point over time, casts it onto the horizontal plane at position_y and puts the boat
 * there. Two headings are kept: m_forward turns slowly and is the reference for the roll, while
 * the transform's own forward turns side_slide_factor times faster. ActivateBomb can re-aim the
 * torpedo cannons before the base class fires them.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerBoatAA2 : PlayerControllerBoatBase {
	/// <summary>
	/// Smoothing time in seconds and top speed in screen heights per second for the screen-space
	/// target, so the boat lags behind a moving finger.
	/// </summary>
	public float maxTime = 0.5f;
	public float maxSpeed = 1.0f;
	private Vector3 m_euler_rot = Vector3.zero;
	private float m_finger_touch_offset_y;
	public bool bomb_aim_to_target;
	private Vector3    m_cam_rotation = Vector3.zero;
	private Vector3 m_prev_model_dir = Vector3.forward;
	private Vector3 m_prev_cannon_dir = Vector3.forward;
	private int m_weapon_ix;
	private float m_camera_rotation_speed_2 = -5.0f;
	private Vector3 m_lastPos = Vector3.zero;
	private Vector3 m_velocity = Vector3.zero;
	private Vector3 m_acceleration = Vector3.zero;
	private float m_screen_speed;
	public float max_tilting_angle = 45;
	public float max_turning_angle = 45;
	public float side_slide_factor = 2.0f;
	/// <summary>
	/// Slowly turning reference heading, seeded from the transform in OnEnable; the angle between
	/// it and the touch direction sets the roll.
	/// </summary>
	private Vector3 m_forward = Vector3.zero;

	public virtual void OnEnable() {
		s_instance = this;
		m_transform = transform;

		float a = position_y;
		Vector3 b = m_transform.position;
		b.y = a;
		m_transform.position = b;

		m_forward = m_transform.forward;

		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}
	public virtual void OnDamage(float _damage) {

	}
	public virtual void Start() {
	}
	public override void UpdateInternal() {
		if(Time.timeScale == 0 || player_controller.s_paused) return;

		// Setup runs while m_initialized is false: it hides the player's active plane model and
		// switches off its weapons.
		if(!m_initialized) {
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );
			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();
			m_initialized = true;
		}

		m_screen_pos = player_controller.s_instance.GetScreenPos();

		Vector3 vec1 = camera_movement.s_camera.WorldToScreenPoint(m_transform.position);
		Vector3 vec2 = camera_movement.s_camera.WorldToScreenPoint(m_transform.position + m_transform.forward);
		// forward_screen is the boat's heading in pixels, found by projecting the boat and a point
		// one unit ahead; desired_dir runs from the boat's screen position to the touch.
		Vector3 forward_screen = vec2 - vec1;
		Vector2 desired_dir = m_screen_pos - (Vector2)vec1;
		float angle = Vector3.Angle(forward_screen, desired_dir);
		// Vector3.Angle is unsigned, so the z of the cross product gives the side; a target
		// counter-clockwise from the heading on screen gets a negative angle.
		if(Vector3.Cross(forward_screen, desired_dir).z > 0)
			angle *= -1;
		// Past the limit, the target is rebuilt at the same pixel distance but only
		// max_turning_angle from the heading: with a limit of 45, a touch 90 degrees off and 200
		// pixels away becomes a point 200 pixels away at 45 degrees. The screen heading is mapped
		// to x-z so AngleAxis about up can rotate it.
		if(Mathf.Abs(angle) > max_turning_angle) {
			angle = Mathf.Clamp(angle, -max_turning_angle, max_turning_angle);
			Vector3 forward_screen3_d = new Vector3(forward_screen.x, 0, forward_screen.y);
			Vector3 turned_forward = Quaternion.AngleAxis(angle, Vector3.up) * (forward_screen3_d.normalized * desired_dir.magnitude);
			desired_dir = new Vector2(turned_forward.x, turned_forward.z);
			m_screen_pos = vec1 + (Vector3)desired_dir;
		}

		m_smooth_screen_pos = Vector3.SmoothDamp(
			new Vector3(m_smooth_screen_pos.x, m_smooth_screen_pos.y, 0), 
			new Vector3(m_screen_pos.x, m_screen_pos.y, 0), 
			ref m_screen_speed_smooth, maxTime, maxSpeed * Screen.height, Time.unscaledDeltaTime);
		// The ray meets the plane y = position_y, because a plane with normal -up and distance d
		// holds the points whose y equals d.
		Ray ray = camera_movement.s_camera.ScreenPointToRay(m_smooth_screen_pos);

		Plane i_plane = new Plane();
		i_plane.distance = position_y;
		i_plane.normal = -Vector3.up;

		float result;
		result = 0;
		if(i_plane.Raycast(ray, out result)) {
			Vector3 point = ray.GetPoint(result);
			Vector3 diff = point - m_transform.position;

			// The turn angle is measured from m_forward, not the transform's forward, capped at
			// max_turning_angle and positive when the target lies to the right.
			angle = Vector3.Angle(m_forward, diff);
			angle = Mathf.Min(angle, max_turning_angle);
			if(Vector3.Cross(m_forward, diff).y < 0)
				angle *= -1;

			if(diff.sqrMagnitude > 0.001f) {
				diff.y = 0;
				diff.Normalize();
				// Roll scales linearly with the turn: a 22.5 degree turn with both limits at 45
				// gives 22.5, written below as -22.5 on the local z axis, after which pitch is
				// reset to zero.
				float tilting_angle = (angle/max_turning_angle)*max_tilting_angle;

				m_forward = Vector3.Slerp(m_forward, diff, m_rot_speed * Time.unscaledDeltaTime);
				// With side_slide_factor 2 the visible heading turns twice as fast as m_forward,
				// and the roll shrinks as m_forward catches up with the target direction.
				m_transform.forward = Vector3.Slerp(m_transform.forward, diff, side_slide_factor * m_rot_speed * Time.unscaledDeltaTime);

			 	var final_tilting_angle = -tilting_angle;
				var temp_localRotation = m_transform.localRotation;
				var temp_localEulerAngles = temp_localRotation.eulerAngles;
				temp_localEulerAngles.z = final_tilting_angle;
				temp_localRotation.eulerAngles = temp_localEulerAngles;
				m_transform.localRotation = temp_localRotation;
				var final_tilting_angle_x = 0;
				var temp_localRotation_x = m_transform.localRotation;
				var temp_localEulerAngles_x = temp_localRotation_x.eulerAngles;
				temp_localEulerAngles_x.x = final_tilting_angle_x;
				temp_localRotation_x.eulerAngles = temp_localEulerAngles_x;
				m_transform.localRotation = temp_localRotation_x;
			}
			// The boat is set straight onto the projected point; its lag comes only from the
			// screen-space smoothing above.
			m_transform.position = point;
		}

		if ( aim_to_top && canon_trans ) {
			// Cannon yaw follows the camera's yaw plus the shared perspective correction, not the
			// boat's heading.
			canon_trans.eulerAngles = new Vector3(0, camera_movement.s_camera_transform.eulerAngles.y + player_controller.s_perspective_correction_euler_angle_y, 0);
		}
	}
	public override void ActivateBomb() {
		// The aim point is 20 units ahead along the flattened heading; every non-null cannon is
		// turned along the unit direction from the camera to it before the base class fires.
		if(bomb_aim_to_target)
			if(weapons_torpedo != null) {
				var temp_dir = m_transform.forward;
				temp_dir.y = 0;
				temp_dir.Normalize();

				Vector3 target_pos = m_transform.position + temp_dir * 20 - camera_movement.s_camera_pos;
				target_pos.Normalize();
			
				for(var i = 0; i < weapons_torpedo.cannon_list.Length; ++i)
					if(weapons_torpedo.cannon_list[i] != null)
						weapons_torpedo.cannon_list[i].forward = target_pos;

			}
		base.ActivateBomb();
	}
}
