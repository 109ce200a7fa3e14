/*
 * Each LateUpdate casts a ray from every particle along its velocity, as far as the particle moves
 * this frame, and damages whatever it hits in the collides_with layers. A hit plays the explosion
 * 2 units above the hit point, casts a decal, moves the volumetric explosion there and records the
 * point. The weapon type is set to tail gunner only around the OnDamage call, so receivers can
 * read it, and is then reset. With stop_on_hit, the particle's energy is zeroed and the array is
 * written back.
 */
using System;
using UnityEngine;

[Serializable]
public class particle_damage_raycast : MonoBehaviour
{
	public ExplosionBase explosion_hit;
	public float damage;
	public LayerMask collides_with;
	public bool stop_on_hit = true;
	public ExplosionVolumetric explosion_volumetric;
	
	private ParticleEmitter m_particle_emitter;
	/// <summary>
	/// Awake overwrites this with the collides_with mask.
	/// </summary>
	private int m_collision_mask = 335544833;
	private Transform m_explosion_voluemtric_trans;

	[System.NonSerialized]
	public static ExplosionVolumetric s_explosion_volumetric;
	[System.NonSerialized]
	public static RaycastHit s_last_raycast_hit;

	virtual public void Awake()
	{
		explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		m_collision_mask = collides_with.value;
		m_particle_emitter = particleEmitter;
		
		// remove WPC added by Particle Emitter
		Destroy(gameObject.GetComponent("WorldParticleCollider"));

		if (explosion_volumetric)
		{		
			m_explosion_voluemtric_trans = explosion_volumetric.transform;
			// Static, so it holds the volumetric explosion of the last instance that assigned one.
			s_explosion_volumetric = explosion_volumetric;
		}
	}
	
	virtual public void LateUpdate()
	{
		// Fixed bug with collisions during pause
		if (Time.deltaTime == 0)
			return;
		
		bool regenerate = false;
		
		Particle[] particles = m_particle_emitter.particles;
		
		RaycastHit hit = new RaycastHit();
		
		// Cleared each frame; afterwards it holds the last hit point of this frame, if there was
		// one.
		s_last_raycast_hit.point = Vector3.zero;
		for (var particle_ix = 0; particle_ix < particles.Length; particle_ix ++)	
		{
			// The ray length is the distance travelled this frame, for example speed 100 at 0.02 s
			// gives 2 units, so a fast particle cannot pass a collider between frames.
			if (Physics.Raycast(particles[particle_ix].position, particles[particle_ix].velocity.normalized, out hit, (particles[particle_ix].velocity * Time.deltaTime).magnitude, m_collision_mask))
			{
				if (stop_on_hit)
				{
					particles[particle_ix].energy = 0;
					regenerate = true;
				}
				
				if(explosion_hit)
					explosion_hit.OnExplosion(hit.point + new Vector3(0, 2, 0));

				DecalSet.DecalCast(hit, damage);
				
				s_last_raycast_hit.point = hit.point;
				
				if (m_explosion_voluemtric_trans)
					m_explosion_voluemtric_trans.position = hit.point;
				
				PlayerSpecialWeapon.s_damage_weapon_type = eSpecialWeaponType.SW_TAIL_GUNNER;
				hit.collider.gameObject.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
				PlayerSpecialWeapon.s_damage_weapon_type = eSpecialWeaponType.SW_NONE;
			}	
		}

		if (regenerate)	
		{
			m_particle_emitter.particles = particles;
		}
		
		particles = null;
	}
}
