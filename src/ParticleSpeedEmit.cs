/*
 * Each frame, measures how fast this object moves relative to camera_movement.s_speed and uses
 * that speed to drive every listed particle emitter. The speed sets each emitter's emission rate,
 * lifetime energy and forward local velocity, and optionally a yaw that swings a tail. Each
 * ParticleSpeedInfo holds the tuning for one emitter. Start must run before Update so the cached
 * transform and starting position exist.
 */
using System;
using UnityEngine;

[Serializable]
public class ParticleSpeedInfo
{
	/// <summary>
	/// Emission rises from min_emit to max_emit as speed * emit_speed_ratio goes from 0 to 1, so 50
	/// units/s reaches max_emit at the default 0.02.
	/// </summary>
	public float min_emit = 10;
	public float max_emit = 100;
	public float emit_speed_ratio = 0.02f;
	
	/// <summary>
	/// Energy runs the other way: max_energy at rest, falling toward min_energy as speed grows.
	/// </summary>
	public float min_energy = 1;
	public float max_energy = 1;
	public float energy_speed_ratio = 0.02f;
	
	public float min_emit_velocity = 10;
	public float max_emit_velocity = 10;
	
	public float rotation_speed_ratio;
	
	public UnityEngine.ParticleEmitter particle_emitter;
	public particle_damage_SwFlamethrower particle_damager;
	
	/// <summary>
	/// Smoothed energy carried between frames; runtime state only, never saved with the asset.
	/// </summary>
	[System.NonSerialized]
	public float m_energy = 1;
}

[Serializable]
public class ParticleSpeedEmit : UnityEngine.MonoBehaviour
{
	
	public ParticleSpeedInfo[] particle_speed_list;
	
	private Transform m_transform;
	
	private Vector3 m_prev_pos;
	private float m_speed;
	private float m_speed_z;
	
	/// <summary>
	/// One smoothed yaw shared by every entry whose rotation_speed_ratio is nonzero.
	/// </summary>
	private float m_prev_rotation_y;
	
	
	public virtual void Start()
	{
		// init transform
		m_transform = transform;
		
		m_prev_pos = m_transform.position;
	}
	
	
	public virtual void Update()
	{
		// Skips paused frames, where the divisions by deltaTime below would divide by zero.
		if (Time.deltaTime == 0)
			return;
		
		
		// ignore y-axis
		Vector3 ignore_y_move_dist = (m_transform.position - m_prev_pos);
		ignore_y_move_dist.y = 0;
		
		// Uses the full 3D distance including y, unlike the flattened vector kept for rotation.
		m_speed = Vector3.Distance(m_prev_pos, m_transform.position) / Time.deltaTime - camera_movement.s_speed;
		
		// Forward speed eased toward the new value at 5x deltaTime per frame, so short spikes are
		// damped.
		m_speed_z = Mathf.Lerp(m_speed_z, (m_transform.position.z - m_prev_pos.z) / Time.deltaTime - camera_movement.s_speed, 5.0f * Time.deltaTime);
		
		m_prev_pos = m_transform.position;
		
		
		// set particle emitter
		ParticleSpeedInfo particle_speed = null;
		float particle_emitter_rate = 0;
		for (int emitter_ix = 0; emitter_ix < particle_speed_list.Length; emitter_ix++)
		{
			particle_speed = particle_speed_list[emitter_ix];

			
			// Example: speed 25 with ratio 0.02 gives t = 0.5, so the rate is 10 + 0.5 * (100 -
			// 10) = 55.
			particle_emitter_rate = Mathf.Lerp(particle_speed.min_emit, particle_speed.max_emit, Mathf.Clamp01(m_speed * particle_speed.emit_speed_ratio));
			particle_speed.m_energy = Mathf.Lerp(particle_speed.m_energy, Mathf.Lerp(particle_speed.max_energy, particle_speed.min_energy, Mathf.Clamp01(m_speed * particle_speed.energy_speed_ratio)), 5.0f * Time.deltaTime);
			
			// With the defaults min 10 and max 10, the result is always 10; a wider range lets
			// forward speed add to it.
			float result_velocity_z = Mathf.Clamp(particle_speed.min_emit_velocity + m_speed_z, particle_speed.min_emit_velocity, particle_speed.max_emit_velocity);
			particle_speed.particle_emitter.localVelocity = new Vector3(particle_speed.particle_emitter.localVelocity.x, particle_speed.particle_emitter.localVelocity.y, result_velocity_z);
			
			particle_speed.particle_emitter.minEnergy = particle_speed.m_energy;
			particle_speed.particle_emitter.maxEnergy = particle_speed.m_energy;
			particle_speed.particle_emitter.minEmission = particle_emitter_rate;
			particle_speed.particle_emitter.maxEmission = particle_emitter_rate;
			
			
			// need to rotate tail?
			if (particle_speed.rotation_speed_ratio != 0)
			{
				ignore_y_move_dist.Normalize();
				// Turn strength grows with world speed (camera speed added back) and with the
				// angle in degrees between facing and travel.
				float speed = particle_speed.rotation_speed_ratio * (m_speed + camera_movement.s_speed) * Vector3.Angle(m_transform.forward, ignore_y_move_dist);
				// The strength is clamped to 0..1 and maps to 0..45 degrees of yaw.
				float rot_y = -Mathf.Lerp(0, 45, Mathf.Clamp01(speed));
				
				// need to change x axis change direction
				if (Vector3.Cross(m_transform.forward, ignore_y_move_dist).y > 0)
				{
					rot_y = -rot_y;
				}
				
				// Eases from last frame's yaw so the tail does not snap.
				rot_y = Mathf.Lerp(m_prev_rotation_y, rot_y, Time.deltaTime * 5.0f);
		
				Vector3 local_euler = particle_speed.particle_emitter.transform.localEulerAngles;
				local_euler.y = rot_y;
				particle_speed.particle_emitter.transform.localEulerAngles = local_euler;
				
				m_prev_rotation_y = rot_y;
			}


			// active damage?
			if (particle_speed.particle_damager)
				particle_speed.particle_damager.UpdateInternal();
		}
	}
}
