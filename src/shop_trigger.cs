/*
 * Moves this object along z relative to the camera through a small state machine. It is placed
 * ahead at the clip distance (-1), eased in to camera_distance (0), held in front of the camera
 * for stay_time_2 seconds (1), then eased back out and deactivated (2 or 3). Survival spawning is
 * off while it approaches and back on when it leaves or the shop opens. OnPlayerTriggerEnter
 * pauses the game and opens the shop, and OnGameStartShowShop starts the object directly in the
 * fly-back state.
 */
using System;
using UnityEngine;

[Serializable]
public class shop_trigger : MonoBehaviour
{
	public float camera_distance = 150;
	public float camera_clip_dist = 200;
	public float stay_time_2 = 3;
	
	Transform m_transform;
	
	float m_lerp_start_position;
	int m_state = -1;
	float m_lerp = 1;
	
	public virtual void Awake()
	{
		m_transform = transform;
		
		// landscape ?
		if (PlatformUtils.IsLandscape())
		{
			camera_distance += camera_movement.s_landscape_z_offset;
			camera_clip_dist += camera_movement.s_landscape_z_offset;
		}
	}

	public virtual void Update()
	{
		// A zero timeScale gives deltaTime 0, so the sequence freezes while the shop has the game
		// paused.
		if (Time.deltaTime == 0 || player_controller.s_paused)
			return;

		// show shop after Start()
		if (m_state == -1) {
			m_transform.position = new Vector3(player_controller.cam_start_position.x, player_controller.s_player_height, camera_movement.s_camera_pos.z + camera_clip_dist);

			m_lerp_start_position = m_transform.position.z;
			m_state = 0;
			m_lerp = 1.0f;
			
			if (globals.IsSurvival() && GameplaySurvival.s_instance)
				GameplaySurvival.s_instance.SetSpawningEnabled(false);
		}

		// lerp
		if (m_state == 0) {
			if (m_lerp > 0) {
				// m_lerp counts down from 1, so SmoothStep gives 1 first (the start z) and 0 last
				// (camera z plus camera_distance); at 0.75 per second the approach takes about
				// 1.33 seconds.
				float _z = Mathf.Lerp(camera_movement.s_camera_pos.z + camera_distance, m_lerp_start_position, Mathf.SmoothStep(0, 1, m_lerp));
				Vector3 _pos = m_transform.position;
				_pos.z = _z;
				m_transform.position = _pos;
				
				m_lerp -= Time.deltaTime * 0.75f;
			} else {
				m_lerp = stay_time_2;
				m_state = 1;
			}
		}	
		
		if (m_state == 1) {
			if (m_lerp > 0) {
				m_lerp -= Time.deltaTime;
				
				float _z = camera_movement.s_camera_pos.z + camera_distance;
				Vector3 _pos = m_transform.position;
				_pos.z = _z;
				m_transform.position = _pos;
			
			} else {
				m_lerp = 1.0f;
				m_lerp_start_position = m_transform.position.z;
				m_state = 2;
				
				// restart spawning
				if (globals.IsSurvival() && GameplaySurvival.s_instance)
					GameplaySurvival.s_instance.SetSpawningEnabled(true);
				
				// tutorial
				if (globals.s_gameplay_type == (int) eGameplayType.TUTORIAL)
					OnPlayerTriggerEnter();	
			}
		}	

		// lerp back
		if (m_state == 2 || m_state == 3) {
			if (m_lerp > 0) {
				float _z = Mathf.Lerp(camera_movement.s_camera_pos.z + camera_clip_dist, m_lerp_start_position, Mathf.SmoothStep(0, 1, m_lerp));
				Vector3 _pos = m_transform.position;
				_pos.z = _z;
				m_transform.position = _pos;
				
				// At 0.35 per second the fly-back takes about 2.9 seconds, after which the object
				// resets to state -1 for its next activation.
				m_lerp -= Time.deltaTime * 0.35f;
			} else {
				m_state = -1;
				gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// State 3 is excluded, so the shop opens at most once per pass; the fly-back starts from the
	/// object's current z.
	/// </summary>
	public virtual void OnPlayerTriggerEnter()
	{
		// activate shop
		if (GuiShop.GetInstance() && m_state <= 2)
		{
			// pause game
			Time.timeScale = 0;
			player_controller.s_paused = true;
			player_controller.PauseMusicAndSounds();
				
			PlatformUtils.TouchInternalReset();
				
			// fly back
			m_lerp_start_position = m_transform.position.z;
			m_state = 3;
			m_lerp = 1.0f;
			
			// set full health
			player_controller.s_instance.SetFullHealth();
			
			if (globals.IsSurvival() && GameplaySurvival.s_instance)
				GameplaySurvival.s_instance.SetSpawningEnabled(true);
			
			GuiShop.GetInstance().gameObject.SetActive(true);
			GuiShop.GetInstance().OnShowShop();
		}
	}
	
	public virtual void OnGameStartShowShop()
	{
		if (GuiShop.GetInstance())
		{
			m_transform.position = new Vector3(player_controller.cam_start_position.x, player_controller.s_player_height, camera_movement.s_camera_pos.z + camera_distance);

			m_lerp_start_position = m_transform.position.z;
			m_state = 3;
			m_lerp = 1.0f;
		}
	}
}
