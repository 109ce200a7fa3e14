/*
 * Damages the player whenever a particle of the emitter comes within the player's hit radius,
 * checked each LateUpdate by squared distance. Each player takes damage at most once per frame,
 * however many particles touch, and every touching particle has its energy set to 0. The particle
 * array is written back only when something was hit. In co-op the second player is checked the
 * same way, and an emitter with no particles deactivates its object.
 */
using System;
using UnityEngine;

[Serializable]
public class particle_damage : MonoBehaviour
{
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	
	private ParticleEmitter m_particle_emitter;

	virtual public void Awake()
	{
		// The prefab reference is replaced with the instance that CreatePrefabInstance returns.
		explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		m_particle_emitter = particleEmitter;

		// remove WPC added by Particle Emitter
		Destroy(gameObject.GetComponent("WorldParticleCollider"));
	}

	virtual public void LateUpdate()
	{
		// Fixed bug with collisions during pause
		if (Time.deltaTime == 0)
			return;

		// manually check each particle - in this radius cause damage 
		bool damaged = false;
		bool damaged2 = false;
		// A copy of the array; changes take effect only when it is assigned back.
		Particle[] particles = m_particle_emitter.particles;
		if (particles.Length == 0)
			gameObject.SetActive(false);	// PERF !!!!!!!!!
		else
		{
			for (int i = 0; i < particles.Length; i++)
			{
				Vector3 sqr_dist_player = player_controller.s_player_pos - particles[i].position;
				if (sqr_dist_player.sqrMagnitude < player_controller.s_player_hit_radius_sq)
				{
					if (!damaged)
					{
						damaged = true;
						player_controller.s_instance.OnDamage(damage);
						if(explosion_hit)
							explosion_hit.OnExplosion(player_controller.s_player_pos);
					}
					// Zero energy ends the particle, so it cannot hit again on the next frame.
					particles[i].energy = 0;
				}

				// PS3
				if (VelvoNia.GlobalEx.s_coop && player_controller.s_instance_player_2)
				{
					Vector3 sqr_dist_player_2 = player_controller.s_instance_player_2.GetPlayerPos() - particles[i].position;
					if (sqr_dist_player_2.sqrMagnitude < player_controller.s_player_hit_radius_sq)
					{
						if (!damaged2)
						{
							damaged2 = true;
							player_controller.s_instance_player_2.OnDamage(damage);
							if(explosion_hit)
								explosion_hit.OnExplosion(player_controller.s_instance_player_2.GetPlayerPos());
						}
						particles[i].energy = 0;
					}
				}
			}
	
			if (damaged || damaged2)
				m_particle_emitter.particles = particles;
			particles = null;
		}
	}
}
