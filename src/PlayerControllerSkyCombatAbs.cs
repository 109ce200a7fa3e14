/*
 * Keeps a ship a set distance ahead of the camera while steering it sideways toward the touch.
 * Each update sets camera_movement.s_speed from maxSpeed, finds dir_z, the z gap to the line
 * camera_distance ahead of the camera, and turns the touch into a sideways step scaled to that
 * gap. The ship then glides toward the stepped target, turns toward the touch, is kept within the
 * viewport width when ship_collider is set, and stores its screen position.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerSkyCombatAbs : PlayerControllerBoatBase {
	private float last_x_touch;
	private float side_step;
	public int maxSpeed = 100;
	public Collider ship_collider;
	private Vector3 forward_direction = Vector3.forward;
	private bool initialized;

	public virtual void OnEnable() {
		m_transform = transform;
		s_instance = this;
		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}
	public override void OnDisable() {
		// Clearing the flag makes the next update rerun setup, placing the ship position_y above
		// the camera again.
		m_initialized = false;
	}
	public override void UpdateInternal() {
		if(Time.timeScale == 0 || player_controller.s_paused) return;

		float dir_z;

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

		Vector3 ship_pos = m_transform.position;
		ship_pos.y = position_y;
		m_transform.position = ship_pos;

		// With the camera at z 0, camera_distance 150 and the ship at z 110, dir_z is 40.
		dir_z = camera_movement.s_camera_transform.position.z + camera_distance - m_transform.position.z;

		Vector3 touch_dir = Vector3.forward;

		if(PlatformUtils.GetTouchFingerId() != -1) {
			m_screen_pos = PlatformUtils.GetMovingTouchPos();

			if(aim_to_top) {
				var ship_screen_pos = camera_movement.s_camera.WorldToScreenPoint(m_transform.position);
				// With aim_to_top set, a touch below the ship on screen is moved one pixel above
				// it, so the target stays above the ship on screen.
				if(m_screen_pos.y < ship_screen_pos.y) m_screen_pos.y = ship_screen_pos.y + 1;
			}

			Ray touch_ray = camera_movement.s_camera.ScreenPointToRay(m_screen_pos);

			Plane touch_plane = new Plane();

			touch_plane.distance = position_y;
			touch_plane.normal = -Vector3.up;

			float hit_distance = 0;

			if(touch_plane.Raycast(touch_ray, out hit_distance)) {
				var point = touch_ray.GetPoint(hit_distance);

				// Setting the hit 20 units ahead makes diff.z 20 up to rounding, so side_step is
				// diff.x scaled by dir_z / 20: a hit 10 units right with dir_z 40 gives a step of
				// 20.
				point.z = m_transform.position.z + 20;

				var diff = point - m_transform.position;

				if(dir_z == 0)
					side_step = 0;
				else 
					side_step = (diff / diff.z * dir_z).x;
				// The turn direction uses the unmodified hit, not the point moved 20 units ahead.
				touch_dir = touch_ray.GetPoint(hit_distance) - m_transform.position;
			}
		}
		else
			side_step = 0;

		var target_point = m_transform.position + new Vector3(side_step, 0, dir_z);
		m_smooth_touch_pos = Vector3.SmoothDamp(
												new Vector3(m_transform.position.x, position_y, m_transform.position.z), 
												new Vector3(target_point.x, position_y, target_point.z), 
												ref m_screen_speed_smooth, 
												0.2f, 0.1f*Screen.width*maxSpeed, Time.unscaledDeltaTime);
		m_transform.position = m_smooth_touch_pos;

		var rot = Quaternion.LookRotation(touch_dir);
		m_transform.forward = Vector3.Slerp(	m_transform.forward, rot * Vector3.forward, 
												m_rot_speed * Time.unscaledDeltaTime);

		// Viewport x is clamped to 5 to 95 percent; converting back with the same viewport y and z
		// keeps the ship's depth and changes only its sideways place.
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
