/*
 * Holds a ship a fixed distance ahead of the camera and moves it sideways according to how far the
 * finger is from where the touch began. side_step is both the sideways target offset and the yaw
 * in degrees, so moving right also turns the ship right; lifting the finger resets it to zero. The
 * ship is kept within the viewport width when ship_collider is set, and its screen position is
 * stored.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerSkyCombatRel : PlayerControllerBoatBase {
	private float last_x_touch;
	private float side_step;
	public float max_side_angle = 45;
	public int maxSpeed = 100;
	public Collider ship_collider;
	private Vector3 forward_direction = Vector3.forward;
	private bool initialized;

	public virtual void OnEnable() {
		m_transform = transform;
		s_instance = this;
		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}
	public override void UpdateInternal() {
		if(Time.timeScale == 0 || player_controller.s_paused) return;

		bool rotate;

		if(!m_initialized) {
			var player_pos = player_controller.s_instance.transform.position;
			player_pos.y = position_y;
			player_controller.s_instance.transform.position = player_pos;
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );
			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();
			m_transform.position = camera_movement.s_camera_transform.position + new Vector3(0, position_y, 0);
			m_initialized = true;
		}

		camera_movement.s_speed = maxSpeed;

		// The start x is taken only when a touch begins and stays fixed while the finger moves.
		if ( PlatformUtils.GetTouchBegan() )
			last_x_touch = PlatformUtils.GetBeganTouchPos().x;

		Vector3 ship_pos = m_transform.position;
		ship_pos.y = position_y;
		m_transform.position = ship_pos;

		Vector3 pinned_pos = m_transform.position;
		// z is pinned camera_distance ahead of the camera on every frame, so only x is smoothed
		// below.
		pinned_pos.z = camera_movement.s_camera_transform.position.z + camera_distance;
		m_transform.position = pinned_pos;

		if(PlatformUtils.GetTouchFingerId() != -1) {
			m_screen_pos = PlatformUtils.GetMovingTouchPos();

			rotate = true;

			// The finger's offset from the start is added on every frame: held 10 pixels right
			// with max_side_angle 45, side_step goes 10, 20, 30, 40, then stops at 45.
			side_step += (m_screen_pos.x - last_x_touch);
			side_step = Mathf.Clamp(side_step, -max_side_angle, max_side_angle);

			if(rotate) {
				var target_point = m_transform.position + new Vector3(side_step, 0, 0);
				// Half-second smoothing, with speed capped at 0.1 times the screen height times
				// maxSpeed.
				m_smooth_touch_pos = Vector3.SmoothDamp(
														new Vector3(m_transform.position.x, position_y, m_transform.position.z), 
														new Vector3(target_point.x, position_y, target_point.z), 
														ref m_screen_speed_smooth, 
														0.5f, 0.1f*Screen.height*maxSpeed, Time.unscaledDeltaTime);
				m_transform.position = m_smooth_touch_pos;
			}
		}
		else
			side_step = 0;

		// Yaw eases toward side_step degrees from world forward; at zero the ship turns back to
		// straight ahead.
		m_transform.forward = Vector3.Slerp(	m_transform.forward, 
												Quaternion.Euler(0, side_step, 0) * Vector3.forward, 
												m_rot_speed * Time.unscaledDeltaTime);

		// Keeps the ship between 5 and 95 percent of the viewport width, keeping its depth from
		// the camera.
		if(ship_collider) {
			var viewport_pos = camera_movement.s_camera.WorldToViewportPoint(m_transform.position);
			var x = viewport_pos.x;
			x = Mathf.Clamp(x, 0.05f, 0.95f);
			if(x != viewport_pos.x) {
				viewport_pos.x = x;
				m_transform.position = camera_movement.s_camera.ViewportToWorldPoint(viewport_pos);
			}
		}

		m_smooth_screen_pos = camera_movement.s_camera.WorldToScreenPoint(m_transform.position);

		if ( aim_to_top && canon_trans ) {
			var canon_euler = canon_trans.eulerAngles;
			canon_euler.y = 0 + player_controller.s_perspective_correction_euler_angle_y;
			canon_trans.eulerAngles = canon_euler;
		}
	}
}
