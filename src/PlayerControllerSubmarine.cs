using UnityEngine;
using VelvoNia.Helpers;
using Logger = VelvoNia.Helpers.Logger;

/// <summary>
/// Submarine steering: follows the finger in screen space, caps turning at max_turning_angle, tilts
/// into turns and aims torpedoes ahead.
/// </summary>
[System.Serializable]
public class PlayerControllerSubmarine : PlayerControllerBoatBase {
	public float maxTime = 0.5f;
	public float maxSpeed = 1f;

	public bool bomb_aim_to_target = false;
	public float no_turning_area = 1.5f;

	Vector3 m_euler_rot = Vector3.zero;
	float m_finger_touch_offset_y;

	Vector3 m_cam_rotation = Vector3.zero;
	Vector3 m_prev_model_dir = Vector3.forward;
	Vector3 m_prev_cannon_dir = Vector3.forward;

	int m_weapon_ix;

	float m_camera_rotation_speed_2 = -5f;

	Vector3 m_lastPos = Vector3.zero;
	Vector3 m_velocity = Vector3.zero;
	Vector3 m_acceleration = Vector3.zero;

	float m_screen_speed = 0;

	public float max_tilting_angle = 45;
	public float max_turning_angle = 45;
	public float side_slide_factor = 2.0f;//boat will slide along its X axis, this factor determines how fast it will slide

	Vector3 m_forward = Vector3.zero;
	Vector3 m_forward_long_dist = Vector3.zero;

	Vector3 m_new_forward = Vector3.forward;

	public override void OnEnable() {
		s_instance = this;

		m_transform = transform;

		Vector3 pos = m_transform.position;
		pos.y = position_y;
		m_transform.position = pos;

		m_forward = m_transform.forward;

		if ( screenPointTexture )
			NGUITools.SetActive( screenPointTexture.gameObject, showLastTouchPoint );
	}

	public override void OnDamage( float _damage ) {
	}

	public override void Start() {
	}

	public override void UpdateInternal() {

		if ( Time.timeScale == 0 || player_controller.s_paused )
			return;

		if ( !m_initialized ) {
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive( false );

			player_controller.s_instance.SetInvulnerable( false );
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();

			m_initialized = true;
		}

		m_screen_pos = player_controller.s_instance.GetScreenPos();

		// Both points are projected so the turn limit is measured as seen on screen, not in world
		// space.
		Vector3 cur_pos_screen = camera_movement.s_camera.WorldToScreenPoint( m_transform.position );
		Vector3 new_pos_screen = camera_movement.s_camera.WorldToScreenPoint( m_transform.position + m_forward_long_dist );
		
		Vector3 dir_screen = new_pos_screen - cur_pos_screen;
		Vector2 finger_dir_screen = m_screen_pos - new Vector2( cur_pos_screen.x, cur_pos_screen.y );

		//calculating angle between vector from sub screen-position to touch screen-position and sub-to-new-screen-position
		float angle_screen = Vector3.Angle( dir_screen, finger_dir_screen );

		//determining whether our screen-angle is positive or negative
		//the maneuver is needed because that algorythm alway returns positive angle (ontably we get 180-angle )
		if ( Vector3.Cross( dir_screen, finger_dir_screen ).z > 0 )
			angle_screen *= -1;

		Vector2 cur_pos_screen_2d = new Vector2( cur_pos_screen.x, cur_pos_screen.y );

		// Radius scales with screen height; with no_turning_area 1.5 and a 1080 px screen, a
		// finger within 162 px disables the turn cap.
		bool no_turning_mode = ( cur_pos_screen_2d - m_screen_pos ).magnitude < no_turning_area * Screen.height / 10;

		//do not give boat to turn to target if its angle is more then maxAngle
		if ( !no_turning_mode && Mathf.Abs( angle_screen ) > max_turning_angle ) {

			// Replaces the finger target with a point at the same distance but rotated only
			// max_turning_angle from the heading, so the sub arcs instead of snapping round.
			angle_screen = Mathf.Clamp( angle_screen, -max_turning_angle, max_turning_angle );

			Vector3 vector_boat_sight = new Vector3( dir_screen.x, 0, dir_screen.y );//lying in xz-plane
			vector_boat_sight = Quaternion.AngleAxis( angle_screen, Vector3.up ) * ( vector_boat_sight.normalized * finger_dir_screen.magnitude );
			Vector2 vector_corrected_boat_sight = new Vector2( vector_boat_sight.x, vector_boat_sight.z );
			m_screen_pos = new Vector3( cur_pos_screen.x, cur_pos_screen.y, 0 ) + new Vector3( vector_corrected_boat_sight.x, vector_corrected_boat_sight.y, 0 );
		}

		// Smoothing runs on the screen target; maxSpeed is in screen heights per second, e.g. 1 on
		// a 1080 px screen allows 1080 px/s.
		m_smooth_screen_pos = Vector3.SmoothDamp( new Vector3( m_smooth_screen_pos.x, m_smooth_screen_pos.y, 0 ),
			new Vector3( m_screen_pos.x, m_screen_pos.y, 0 ), ref m_screen_speed_smooth,
			maxTime, maxSpeed * Screen.height, Time.unscaledDeltaTime );

		Ray ray = camera_movement.s_camera.ScreenPointToRay( m_smooth_screen_pos );
		Plane plane = new Plane();
		// Same water plane as the other controller, so touches map to the sub's height.
		plane.distance = position_y;
		plane.normal = Vector3.down;

		float hit = 0.0f;
		if ( plane.Raycast( ray, out hit ) ) {
			Vector3 touch_pos = ray.GetPoint( hit );
			Vector3 sight_vec = touch_pos - m_transform.position;
			Logger.LogInfo( sight_vec.sqrMagnitude );
			// Below this squared distance the direction is unstable, so the previous forward is
			// kept.
			if ( sight_vec.sqrMagnitude > 0.1f ) {
				sight_vec.y = 0;
				m_new_forward = sight_vec.normalized;
			}

			//calculating angle to rotate boat. It will be angle from vector directed into m_transform.forward direction to m_sight_direction
			float angle = Vector3.Angle( m_forward, m_new_forward );

			//if no-turn zone engaged and user chose to turn back abruptly - we make an arc turn
			if ( no_turning_mode && angle > 90.0f )
				angle = 180 - angle;

			//checking max turname angle, not rewriting angle for future calculations
			float clamped_angle = Mathf.Min( angle, max_turning_angle );


			//detecting angle sign
			if ( Vector3.Cross( m_forward, m_new_forward ).y < 0 ) {
				// Signed angle and clamped angle flip together so tilt leans into the turn.
				angle *= -1;
				clamped_angle *= -1;
			}

			//calculating inclination coefficient
			float tilt = clamped_angle / max_turning_angle * max_tilting_angle;


			//rotating boat
			m_forward = Vector3.Slerp( m_forward, m_new_forward, m_rot_speed * Time.unscaledDeltaTime );

			// Inside the no-turn zone the heading drifts back to world forward; outside it follows
			// the target side_slide_factor times faster than m_forward.
			if ( no_turning_mode )
				m_forward_long_dist = Vector3.Slerp( m_forward_long_dist, Vector3.forward, m_rot_speed * Time.unscaledDeltaTime );
			else
				m_forward_long_dist = Vector3.Slerp( m_forward_long_dist, m_new_forward,
					side_slide_factor * m_rot_speed * Time.unscaledDeltaTime );


			// The model faces m_forward_long_dist, while m_forward only feeds the tilt angle.
			m_transform.forward = m_forward_long_dist;

			//tilting boat
			{
				Quaternion rotation = m_transform.localRotation;
				Vector3 rot = rotation.eulerAngles;
				rot.z = -tilt;
				rotation.eulerAngles = rot;
				m_transform.localRotation = rotation;
			}

			//preventing x-axis rotation
			{
				// Zeroing pitch after the roll is set, since assigning forward can leave an x
				// rotation.
				var x_tilt = 0;
				Quaternion rotation = m_transform.localRotation;
				Vector3 rot = rotation.eulerAngles;
				rot.x = x_tilt;
				rotation.eulerAngles = rot;
				m_transform.localRotation = rotation;
			}


			//calculating touch-3d-position
			m_transform.position = touch_pos;
		}

		//aiming cannon
		if ( aim_to_top && canon_trans )
			canon_trans.eulerAngles = new Vector3(
				0,
				camera_movement.s_camera_transform.eulerAngles.y + player_controller.s_perspective_correction_euler_angle_y, 0 );

	}

	public override void ActivateBomb() {
		if ( bomb_aim_to_target && weapons_torpedo ) {
			// Flattened so torpedoes point at a spot 20 units ahead on the water, not along any
			// pitch.
			Vector3 m_boat_sight_plane = m_transform.forward;
			m_boat_sight_plane.y = 0;
			m_boat_sight_plane.Normalize();

			// Aimed from the camera, so shots travel toward the point the player sees ahead of the
			// sub.
			Vector3 dir = ( m_transform.position + ( m_boat_sight_plane * 20 ) ) - camera_movement.s_camera_pos;
			dir.Normalize();

			for ( int ix = 0; ix < weapons_torpedo.cannon_list.Length; ++ix )
				if ( weapons_torpedo.cannon_list[ix] )
					weapons_torpedo.cannon_list[ix].forward = dir;
		}

		// Directions must be set before the base fires the bomb.
		base.ActivateBomb();
	}

	public override void Main()
	{
	}
}
