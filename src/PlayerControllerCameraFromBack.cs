/*
 * Moves a boat toward the current touch point on the plane y = position_y, with the turn toward
 * the target limited to 30 degrees, then lets the base chase camera follow. The touch position is
 * read on every update without checking for an active finger, and already_touched is set so the
 * base marker uses its touch-relative direction.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerCameraFromBack : PlayerControllerBoatBase {
	public int maxSpeed = 100;

	public virtual void OnEnable() {
		m_transform = transform;
		s_instance = this;
		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}
	public override void UpdateInternal() {
		if(Time.timeScale == 0 || player_controller.s_paused) return;
		if(!m_initialized) {
			var player_pos = player_controller.s_instance.transform.position;
			player_pos.y = position_y;
			player_controller.s_instance.transform.position = player_pos;
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );
			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();
			m_initialized = true;
		}
		Vector2 touch_pos = PlatformUtils.GetMovingTouchPos();
		already_touched = true;

		Ray touch_ray = camera_movement.s_camera.ScreenPointToRay(touch_pos);

		Plane touch_plane = new Plane();

		touch_plane.distance = position_y;
		touch_plane.normal = -Vector3.up;

		float hit_distance = 0;
		if(touch_plane.Raycast(touch_ray, out hit_distance)) {
			Vector3 point = touch_ray.GetPoint(hit_distance);

			// The angle is unsigned, so the cross product below picks the side: positive y means
			// the target is to the right.
			var angle = Vector3.Angle(m_transform.forward, point - m_transform.position);
			Debug.Log(angle + " " + point + " " + m_transform.position);
			// A target more than 30 degrees off the heading is placed along a vector turned 30 degrees
			// from forward, at the target's distance, which limits how sharply the boat turns.
			if(angle > 30) {
				var turn_cross = Vector3.Cross(m_transform.forward, point - m_transform.position);
				if(turn_cross.y < 0)
					angle = -30;
				else
					angle = 30;
				// A target 50 degrees right and 10 units away becomes a point 10 units away, 30
				// degrees right of the heading.
				point = m_transform.position + Quaternion.Euler(0, angle, 0) * (m_transform.forward * (point - m_transform.position).magnitude);
			}
			// Half-second smoothing; with maxSpeed 100 on a 1080-pixel-high screen the cap is
			// 10800 units per second.
			m_smooth_touch_pos = Vector3.SmoothDamp(
													new Vector3(m_transform.position.x, position_y, m_transform.position.z), 
													new Vector3(point.x, position_y, point.z), 
													ref m_screen_speed_smooth, 
													0.5f, 0.1f*Screen.height*maxSpeed, Time.unscaledDeltaTime);


			// The heading is aimed from the position before this frame's move, which is written
			// only after the turn.
			Vector3 diff = point - m_transform.position;

			if(diff.sqrMagnitude > 0.001f) {
				diff.y = 0;
				diff.Normalize();

				m_transform.forward = Vector3.Slerp(	m_transform.forward, diff, 
														m_rot_speed * Time.unscaledDeltaTime);
			}
			m_transform.position = m_smooth_touch_pos;
		}

		if(aim_to_top && canon_trans) {
			var canon_euler = canon_trans.eulerAngles;
			canon_euler.y = 0 + player_controller.s_perspective_correction_euler_angle_y;
			canon_trans.eulerAngles = canon_euler;
		}

		// Runs last so the camera follows this frame's position.
		UpdateCameraSmoothFollow();
	}
}
