using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

/// <summary>
/// Draws one particle stretched from this object to target. While destroyable_ptr is set, it sends
/// OnPlayerTriggerEnter when a ray along the bolt hits the player layer, at most once per
/// damage_delay.
/// </summary>
[Serializable]
public class LightingBoltSimple : MonoBehaviour
{
	#region Variables

	public Transform target; // the end point to target
	public destroyable destroyable_ptr; // the destroyable which can be damaged
	public float damage_delay = 1.0f; // the delay in between repeated damage calls to the destroyable object
	public float first_damage_delay = 1.0f; // the delay after which a damage call occurs to the destroyable object
	public bool target_player_height = false; // True to target the height of the player, false to use target's height
	public bool damage_projected = false; // True to damage the projected point on the target (e.g. for the surveillance camera lens)
	public float movement_time = 0; // The time it takes for a bolt to move into position (sets the transform position of this object at a constant speed)
	public float movement_dist = 0; // The distance ahead of the target to start the movement from if movement_time is greater than zero

	private ParticleRenderer m_particle_renderer;
	private Particle[] m_particles;
	private Transform m_transform;
	private ParticleEmitter m_particle_emitter;
	private float m_inv_particle_size = 1.0f;
	private float m_damage_timer;

	[NonSerialized]
	private static Ray s_bullet_ray;
	[NonSerialized]
	private static RaycastHit s_raycast_hit;
	#endregion

	public void Awake()
	{
		m_transform = transform;

		m_particle_emitter = particleEmitter;
		m_particle_renderer = gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;

		// Scales lengthScale so the particle spans the bolt distance. A zero max size falls back
		// to 1 instead of dividing by zero.
		m_inv_particle_size = (m_particle_emitter.maxSize == 0) ? 1.0f : (1.0f / m_particle_emitter.maxSize);
	}
	
	public void Start()
	{
		// The one particle is cached here. LateUpdate does nothing until this has run.
		m_particle_emitter.Emit(1);
		m_particles = m_particle_emitter.particles;

		m_damage_timer = first_damage_delay;
	}

	public void OnEnable()
	{
		if (m_transform)
		{
			// Re-enabling restarts the first-damage delay and snaps the bolt into place at once.
			m_damage_timer = first_damage_delay;
			LateUpdate();
		}    
	}

	public void LateUpdate()
	{
		if (!target || m_particles == null)
			return;
		
		Vector3 pos = m_transform.position;
		
		if (target_player_height)
		{
			float player_height = player_controller.s_player_height;
			Vector3 target_pos = target.position;
			target_pos.y = player_height;
			// This writes back into target, moving the target object itself.
			target.position = target_pos;
		}
		
		Vector3 target_dir = (pos - target.position).normalized;
		
		for (int i = 0; i < m_particles.Length; i++)
		{
			m_particles[i].position = pos;
			m_particles[i].velocity = target_dir * 0.01f;
			// Energy cycles from 0 to 1 twice per second, e.g. Time.time 1.3 gives 0.6.
			m_particles[i].energy = Mathf.Repeat(2.0f * Time.time, 1.0f);
		}
		
		m_particle_emitter.particles = m_particles;

		float dist = (pos - target.position).magnitude;

		// Example: distance 6 with maxSize 2 gives lengthScale 3.
		m_particle_renderer.lengthScale = dist * m_inv_particle_size;

		if (destroyable_ptr != null)
		{
			// The timer stops at zero and stays there until a ray hits, so after the delay the
			// test repeats every frame until damage lands.
			m_damage_timer = Mathf.Max(0, m_damage_timer - Time.deltaTime);

			if (m_damage_timer == 0)
			{
				// Both ends are projected from the camera onto the player plane. If a projection
				// misses, that end keeps its unprojected position.
				if (damage_projected)
				{
					Vector3 dir = (pos - camera_movement.s_camera_pos);
					dir.Normalize();
				
					s_bullet_ray.origin = camera_movement.s_camera_pos;
					s_bullet_ray.direction = dir;

					float bullet_dist = 0.0f;
					if (player_controller.s_player_plane.Raycast(s_bullet_ray, out bullet_dist))
						pos = s_bullet_ray.GetPoint(bullet_dist);

					Vector3 target_pos = target.position;

					dir = (target_pos - camera_movement.s_camera_pos);
					dir.Normalize();
				
					s_bullet_ray.origin = camera_movement.s_camera_pos;
					s_bullet_ray.direction = dir;

					if (player_controller.s_player_plane.Raycast(s_bullet_ray, out bullet_dist))
						target_pos = s_bullet_ray.GetPoint(bullet_dist);

					target_dir = pos - target_pos;
					dist = target_dir.magnitude;
					target_dir.Normalize();
				}

				s_bullet_ray.origin = pos;
				// target_dir points from target to bolt, so the ray is negated to travel toward
				// the target, limited to dist.
				s_bullet_ray.direction = -target_dir;
					
				if (Physics.Raycast(s_bullet_ray, out s_raycast_hit, dist, bullet.s_player_layer_mask))
				{
					m_damage_timer = damage_delay;
					destroyable_ptr.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);						
				}
			}
		}
	}

	public void PrepareBoltMovement()
	{
		// A zero movement_time turns movement off.
		if (!target || movement_time == 0) 
			return;
				
		m_transform.position = target.position;
	}

	public IEnumerator StartBoltMovement()
	{
		if (!target || movement_time == 0) 
			yield break;
				
		float movement_timer = movement_time;
		float inv_movement_time = 1.0f / movement_time;
		
		while (movement_timer > 0)
		{
			movement_timer -= Time.deltaTime;
			// Slides linearly from target to movement_dist along target.forward. With
			// movement_time 2 and timer 1 the offset is half of movement_dist. The last frame can
			// overshoot because the timer goes below zero.
			m_transform.position = target.position + target.forward * (movement_dist * (1.0f - movement_timer * inv_movement_time));
						
			yield return null;
		};
	}
}
