/*
 * Moves the player as a boat on a horizontal plane. Each update, the player's screen point is
 * smoothed and cast from the camera onto the plane y = position_y, and the object turns toward the
 * hit point and then jumps onto it. OnEnable registers this object as
 * PlayerControllerBoatBase.s_instance. The first unpaused update hides the plane model, clears
 * invulnerability and turns off its weapons. ComboBoxChanged swaps which controller object is
 * active according to a popup label.
 */
using System;
using UnityEngine;

[Serializable]
public class PlayerControllerBoat : PlayerControllerBoatBase
{

	/// <summary>
	/// Alternative controllers switched on by ComboBoxChanged; each must be assigned for its label
	/// to work.
	/// </summary>
	public PlayerControllerBoatBase testComboTest1;
	public PlayerControllerBoatBase testComboTest2;
	public PlayerControllerSkyCombatAbs testComboSkyCombatAbs;
	public PlayerControllerSkyCombatAbs testComboSkyCombatAbsTop;
	public PlayerControllerSkyCombatRel testComboSkyCombatRel;
	public PlayerControllerSkyCombatRel testComboSkyCombatRelTop;
	public PlayerControllerBoatBase testComboSmashBandits;
	public PlayerControllerBoatBase testComboArena;
	public PlayerControllerBoatBase testComboArenaStatic;
	public PlayerControllerBoatBase testSubmarine;

	private Vector3 m_euler_rot = Vector3.zero;
	private float m_finger_touch_offset_y = 0.0f;
	private Vector3 m_cam_rotation = Vector3.zero;

	private Vector3 m_prev_model_dir = Vector3.forward;
	private Vector3 m_prev_cannon_dir = Vector3.forward;

	private int m_weapon_ix = 0;

	private float m_camera_rotation_speed_2 = -5.0f;

	public override void OnEnable()
	{	
		m_transform = transform;
		
		// The most recently enabled controller becomes the shared instance.
		PlayerControllerBoatBase.s_instance = this;

		// The touch-point marker is shown or hidden according to showLastTouchPoint.
		if (screenPointTexture)
			NGUITools.SetActive(screenPointTexture.gameObject, showLastTouchPoint);
	}

	public override void OnDamage(float _damage)
	{

	}

	public override void UpdateInternal()
	{
		// Nothing moves while time is frozen or the player controller is paused.
		if (Time.timeScale == 0 || player_controller.s_paused)
			return;

		// init
		if (!m_initialized)
		{
			player_controller.s_instance.GetActivePlaneModel().gameObject.SetActive(false);

			player_controller.s_instance.SetInvulnerable(false);
			player_controller.s_instance.GetActivePlaneModel().DeactivateAllWeapons();

			m_initialized = true;
		}

		// movement/rotation control

		m_screen_pos = player_controller.s_instance.GetScreenPos();
		// Smoothing ignores z, uses a 1 s smooth time and is capped at half the screen height per
		// second, on unscaled time.
		m_smooth_screen_pos = Vector3.SmoothDamp
		(
			new Vector3(m_smooth_screen_pos.x, m_smooth_screen_pos.y, 0), 
			new Vector3(m_screen_pos.x, m_screen_pos.y, 0), 
			ref m_screen_speed_smooth, 1.0f, 0.5f * Screen.height,
			Time.unscaledDeltaTime
		);

		Ray ray = camera_movement.s_camera.ScreenPointToRay(m_smooth_screen_pos);
		
		// With normal -up and distance position_y, the plane holds the points where -y +
		// position_y = 0, that is y = position_y.
		Plane p = new Plane();
		p.distance = position_y;
		p.normal = -Vector3.up;

		float t = 0.0f;
		
		// If the ray misses the plane (parallel, or the plane is behind the camera), the boat
		// holds still this frame.
		if (p.Raycast(ray, out t))
		{
			Vector3 point = ray.GetPoint(t);

			// Direction is taken from the old position, before the move below.
			Vector3 dir = point - m_transform.position;

			// workaround for dir {NaN,NaN,NaN} error (called sometimes in landscape with 2nd person)
			if (dir.sqrMagnitude > 0.1f)
			{
				dir.y = 0;
				dir.Normalize();
				m_transform.forward = Vector3.Slerp(m_transform.forward, dir, m_rot_speed * Time.unscaledDeltaTime);
			}
			else
				m_transform.forward = Vector3.Slerp(m_transform.forward, Vector3.forward, 1.0f * Time.unscaledDeltaTime);

			m_transform.position = point;
		}

		if (aim_to_top && canon_trans)
		{
			// The cannon's yaw follows only the perspective correction angle; its x and z rotation
			// are kept.
			float result_angle = 0 + player_controller.s_perspective_correction_euler_angle_y;
			canon_trans.eulerAngles = new Vector3(canon_trans.eulerAngles.x, result_angle, canon_trans.eulerAngles.z);
		}
	}

	// debug
	public override void ComboBoxChanged()
	{		
		// The currently registered controller, possibly this one, is hidden before the chosen one
		// is shown.
		if (PlayerControllerBoatBase.s_instance)
			NGUITools.SetActive(PlayerControllerBoatBase.s_instance.gameObject, false);

		// Labels must match exactly; an unknown label leaves no controller switched on.
		if (UIPopupList.current.value == "Test 1")
			NGUITools.SetActive(this.testComboTest1.gameObject, true);
		else if (UIPopupList.current.value == "Test 2")
			NGUITools.SetActive(this.testComboTest2.gameObject, true);
		else if (UIPopupList.current.value == "Sky Combat Abs")
			NGUITools.SetActive(this.testComboSkyCombatAbs.gameObject, true);
		else if (UIPopupList.current.value == "Sky Combat Abs Top")
			NGUITools.SetActive(this.testComboSkyCombatAbsTop.gameObject, true);
		else if (UIPopupList.current.value == "Sky Combat Rel")
			NGUITools.SetActive(this.testComboSkyCombatRel.gameObject, true);
		else if (UIPopupList.current.value == "Sky Combat Rel Top")
			NGUITools.SetActive(this.testComboSkyCombatRelTop.gameObject, true);
		else if (UIPopupList.current.value == "Smash Bandits")
			NGUITools.SetActive(this.testComboSmashBandits.gameObject, true);
		else if (UIPopupList.current.value == "Arena")
			NGUITools.SetActive(this.testComboArena.gameObject, true);
		else if (UIPopupList.current.value == "Arena Static")
			NGUITools.SetActive(this.testComboArenaStatic.gameObject, true);
		else if (UIPopupList.current.value == "Submarine")
			NGUITools.SetActive(this.testSubmarine.gameObject, true);
	}
}
