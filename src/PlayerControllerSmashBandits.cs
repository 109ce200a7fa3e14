/*
 * Each frame this steers a boat across the horizontal plane at height position_y by touch, driving
 * it away from the touched point. Speed rises while a touch continues roughly along the current
 * motion, falls when the turn is sharp, and drops by 1.5 per frame with no touch. The position is
 * smoothed toward a target ahead of the boat. last_pos carries each frame's movement into the next
 * frame as inertia. On the first unpaused update, the shared player_controller instance is moved
 * to the boat's height, its plane model is hidden and its weapons are switched off.
 */
using UnityEngine;
using VelvoNia.Helpers;
using Logger = VelvoNia.Helpers.Logger;


[System.Serializable]
public class PlayerControllerSmashBandits : PlayerControllerBoatBase {

	private Vector3 direction = Vector3.zero;

	private float speed = 0.0f;	// it should be from 0.0f to maxSpeed;

	public int maxSpeed = 100;				//max speed of boat
	public float maxAngle = 45.0f;		//maximum shot angle. boat will not accelerate if shot angle is more then maxAngle
	public float motorTorque = 1;			//how fast boat will turn to needed direction. greater = faster turning 

	private Vector3 last_pos;

	public override void OnEnable() {
		rewrite_player_plane = true;
		m_transform = transform;
		s_instance = this;

		last_pos = m_transform.position;

		if ( screenPointTexture )
			NGUITools.SetActive( screenPointTexture.gameObject, showLastTouchPoint );
	}

	public override void UpdateInternal() {
		if ( Time.timeScale == 0 || player_controller.s_paused )
			return;

		if ( !m_initialized ) {
			float y = position_y;
			Vector3 pos = player_controller.s_instance.transform.position;
			pos.y = y;
			player_controller.s_instance.transform.position = pos;
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );

			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();
			
			m_initialized = true;
		}

		bool pressed = false;

		Vector3 cur_pos = m_transform.forward;
		// This is the previous frame's displacement scaled by speed/maxSpeed; for example, a
		// 2-unit move at speed 50 of 100 gives an inertia of length 1.
		Vector3 inertia = ((m_transform.position - last_pos) * speed) / maxSpeed;

		if ( PlatformUtils.GetTouchFingerId() != -1 ) {
			already_touched = true;

			pressed = true;

			//moving finger has absolute priority
			m_screen_pos = PlatformUtils.GetMovingTouchPos();

			Ray ray = camera_movement.s_camera.ScreenPointToRay( m_screen_pos );
			// A downward normal with distance position_y gives the plane y = position_y.
			Plane plane = new Plane {
				distance = position_y,
				normal = Vector3.down
			};
			float enter = 0.0f;
			if ( plane.Raycast( ray, out enter ) ) {
				Vector3 t_pos = ray.GetPoint( enter );

				// The vector points from the touch point to the boat, so the boat moves away from
				// the finger.
				direction = ( m_transform.position - t_pos ).normalized * motorTorque;
				cur_pos = direction;
				//mixing target direction and inertia to achieve smoothing turning
				direction = ( ( direction + inertia ) / 2 ).normalized;
			}
		}

		float angle = 0;
		if ( inertia.sqrMagnitude > 0.1f )
			angle = Vector3.Angle( inertia, direction );
		else
			angle = 0;//for little values conversion to vector.normalize will lead to non-stable direction

		angle = Mathf.Min( maxAngle, angle );

		// An angle of 0 gives a ratio of 1 and speed +2; an angle of 22.5 gives 0.5 and no change;
		// an angle of maxAngle gives 0 and speed −2.
		float ratio = ( maxAngle - angle ) / maxAngle;
		if ( pressed )
			speed += ( ratio - 0.5f ) * 4;
		else
			speed -= 1.5f;
		speed = Mathf.Clamp( speed, 0, maxSpeed );

		Logger.LogInfo( speed + " ratio " + ratio + " angle " + angle + " inertia " + inertia + " inertia.magnitude " + inertia.magnitude + " m_transform.forward " + m_transform.forward );

		Vector3 touch_pos = m_transform.position + ( direction * speed );
		m_smooth_touch_pos = Vector3.SmoothDamp( new Vector3( m_transform.position.x, position_y, m_transform.position.z ),
			 new Vector3( touch_pos.x, position_y, touch_pos.z ), ref m_screen_speed_smooth,
			0.5f, 0.1f * Screen.height * maxSpeed, Time.unscaledDeltaTime );

		// last_pos is stored before the move, so next frame's inertia measures this frame's
		// movement.
		last_pos = m_transform.position;

		m_transform.forward = Vector3.Slerp( m_transform.forward,
			cur_pos, m_rot_speed * Time.unscaledDeltaTime );

		//moving
		m_transform.position = m_smooth_touch_pos;

		//rotation
		{
			// Only the yaw is kept, which removes any pitch or roll left by the Slerp toward
			// cur_pos.
			Vector3 rot = new Vector3( 0, m_transform.rotation.eulerAngles.y, 0 );

			Quaternion new_rot = m_transform.rotation;
			new_rot.eulerAngles = rot;
			m_transform.rotation = new_rot;
		}

		if ( aim_to_top && canon_trans ) {
			var y = 0.0f + player_controller.s_perspective_correction_euler_angle_y;

			Vector3 euler = canon_trans.eulerAngles;
			euler.y = y;
			canon_trans.eulerAngles = euler;
		}

		m_smooth_screen_pos = camera_movement.s_camera.WorldToScreenPoint( m_transform.position );

		UpdateCameraSmoothFollow();
	}
}
