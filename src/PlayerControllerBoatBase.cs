/*
 * Shared state and defaults for the touch-driven vehicle controllers. Subclasses register in the
 * static s_instance, cache m_transform and override UpdateInternal, which is empty here.
 * UpdateCameraSmoothFollow is a chase camera a subclass may call after moving, and ActivateBomb
 * fires the torpedo weapons when they are assigned.
 */
using UnityEngine;
using System;
using UnityScript.Lang;

[Serializable]
public class PlayerControllerBoatBase : MonoBehaviour {
	public Transform canon_trans;
	public float position_y;
	public bool aim_to_top = true;
	public weapons weapons_torpedo;
	public bool affectingCamera = true;
	protected Vector3 m_smooth_touch_pos = Vector3.zero;
	protected Vector2 m_screen_pos = Vector2.zero;
	[NonSerialized]
	public static PlayerControllerBoatBase s_instance;

	protected bool m_initialized;

	protected Transform m_transform;
	[NonSerialized]
	public Vector3 m_smooth_screen_pos = Vector3.zero;
	[NonSerialized]
	public Vector3 m_screen_speed_smooth = Vector3.zero;

	public int camera_distance = 150;
	public int camera_height = 100;
	public float camera_heightDamping = 2.0f;
	public float camera_rotationDamping = 2.0f;

	public UITexture screenPointTexture;
	public bool showLastTouchPoint;
	protected bool already_touched;

	public float m_rot_speed = 4.0f;
	[NonSerialized]
	public bool rewrite_player_plane = false;

	public virtual void OnEnable() {}
	public virtual void Start() {}
	public virtual void OnDisable() {
		if(screenPointTexture) NGUITools.SetActive(screenPointTexture.gameObject, false);
	}
	public virtual void OnDamage(float _damage) {}
	public virtual void ComboBoxChanged() {}
	public virtual void UpdateInternal() {}
	public virtual void ActivateBomb() {
		if(weapons_torpedo) weapons_torpedo.OnCannonFire();
	}
	/// <summary>
	/// Needs m_transform already cached by the subclass.
	/// </summary>
	protected virtual void UpdateCameraSmoothFollow() {
		if(screenPointTexture) {
			Vector2 vehicle_screen_pos = camera_movement.s_camera.WorldToScreenPoint(m_transform.position);
			Vector2 marker_dir;
			// Before the first touch the marker direction points straight down the screen;
			// afterwards it points from the vehicle's screen position toward m_screen_pos.
			if(!already_touched)
				marker_dir = (-Vector2.up).normalized;
			else
				marker_dir = (m_screen_pos - vehicle_screen_pos).normalized;
			screenPointTexture.transform.position = marker_dir * 0.5f;
		}

		// Calculate the current rotation angles
		var wantedRotationAngle = m_transform.eulerAngles.y;
		var wantedHeight = m_transform.position.y + camera_height;

		var currentRotationAngle = camera_movement.s_camera_transform.eulerAngles.y;
		var currentHeight = camera_movement.s_camera_transform.position.y;

		// Damp the rotation around the y-axis
		currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, camera_rotationDamping * Time.deltaTime);


		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, wantedHeight, camera_heightDamping * Time.deltaTime);

		// Convert the angle into a rotation
		var currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		camera_movement.s_camera_transform.position = m_transform.position;
		// With yaw 90 and distance 150, once the damped yaw has caught up, the camera ends 150
		// units toward negative x from the boat.
		camera_movement.s_camera_transform.position -= currentRotation * Vector3.forward * camera_distance;

		// Set the height of the camera
		var camera_pos = camera_movement.s_camera_transform.position;
		camera_pos.y = currentHeight;
		camera_movement.s_camera_transform.position = camera_pos;

		camera_movement.s_camera_transform.LookAt(m_transform);
	}
	public virtual void Main() {}
}
