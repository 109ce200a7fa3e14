/*
 * Drives a boat that follows the finger over a horizontal plane, with the camera held at a fixed
 * world offset. A touch is cast onto the plane y = position_y; the boat turns toward the hit and,
 * when ableToMove is set, glides to it. After every unpaused update the boat's screen position is
 * stored in m_smooth_screen_pos and the camera is placed behind and above it.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerBoatArena : PlayerControllerBoatBase {
	public float maxSpeed = 1;
	public bool ableToMove = true;

	public virtual void OnEnable() {
		// Only one controller stays in the shared s_instance: a different, earlier instance has
		// its object switched off before this one takes over.
		if(s_instance && s_instance != this)
			NGUITools.SetActive(s_instance.gameObject, false);
		m_transform = transform;
		s_instance = this;
		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}
	public override void OnDisable() {
		// Clearing the flag makes the next update rerun setup, which places the boat under the
		// camera again.
		m_initialized = false;
	}
	public override void UpdateInternal() {
		if(Time.timeScale == 0 || player_controller.s_paused) return;

		Vector2 screen_pos;

		if(!m_initialized) {
			var player_pos = player_controller.s_instance.transform.position;
			player_pos.y = position_y;
			player_controller.s_instance.transform.position = player_pos;
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );
			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();
			// The boat starts position_y above the camera's position, not at the player's previous
			// spot.
			m_transform.position = camera_movement.s_camera_transform.position + new Vector3(0, position_y, 0);
			m_initialized = true;
		}

		Vector3 boat_pos = m_transform.position;
		boat_pos.y = position_y;
		m_transform.position = boat_pos;

		if(PlatformUtils.GetTouchFingerId() != -1) {
			screen_pos = PlatformUtils.GetMovingTouchPos();

			VelvoNia.Helpers.Logger.LogInfo(screen_pos + "");

			Ray touch_ray = camera_movement.s_camera.ScreenPointToRay(screen_pos);

			Plane touch_plane = new Plane();

			touch_plane.distance = position_y;
			touch_plane.normal = -Vector3.up;

			float hit_distance = 0;
			if(touch_plane.Raycast(touch_ray, out hit_distance)) {
				var point = touch_ray.GetPoint(hit_distance);

				var diff = point - m_transform.position;

				if(diff.sqrMagnitude > 0.001f) {
					diff.y = 0;
					diff.Normalize();

					m_transform.forward = Vector3.Slerp(	m_transform.forward, diff, 
															m_rot_speed * Time.unscaledDeltaTime);
				}
				
				// SmoothDamp with a half-second smoothing time caps speed at 0.1 times the screen
				// height times maxSpeed units per second.
				if(ableToMove) {
					m_smooth_touch_pos = Vector3.SmoothDamp(	new Vector3(m_transform.position.x, position_y, m_transform.position.z), 
															new Vector3(point.x, position_y, point.z), 
															ref m_screen_speed_smooth, 
															0.5f, 
															0.1f*Screen.height*maxSpeed,
															Time.unscaledDeltaTime);
					m_transform.position = m_smooth_touch_pos;
				}
			}

			if(aim_to_top && canon_trans) {
				var canon_euler = canon_trans.eulerAngles;
				canon_euler.y = 0 + player_controller.s_perspective_correction_euler_angle_y;
				canon_trans.eulerAngles = canon_euler;
			}
		}

		player_controller.s_player_pos.y = position_y;

		m_smooth_screen_pos = camera_movement.s_camera.WorldToScreenPoint(m_transform.position);

		// The offset is fixed in world axes, so the camera never turns with the boat: a boat at
		// (10, 0, 20) with height 100 and distance 150 puts the camera at (10, 100, -130).
		camera_movement.s_camera_transform.position = m_transform.position + new Vector3(0, camera_height, -camera_distance);
		camera_movement.s_camera_transform.LookAt(m_transform);
	}

}
