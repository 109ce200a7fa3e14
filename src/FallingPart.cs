/*
 * A destructible piece of a model that is hidden after OnSpawn (turret parts stay visible) until
 * it is damaged. Once damaged, it detaches, becomes a physics body with smoke trails and
 * disappears after 15 seconds, or earlier when its trigger hits a qualifying layer and
 * deactivate_on_hit is set. Init and OnSpawn recurse through falling_parts, so one call on the top
 * part prepares or resets the whole tree. The damage entry points start the OnDestroyPart
 * coroutine, and the alive flag lets each part fall at most once per spawn.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FallingPart : FallingPartBase
	{
	public FallingPart() { falling_part_type = FallingPartType.FPT_NORMAL; deactivate_on_hit = true; m_local_pos = Vector3.zero; m_local_rot = Quaternion.identity; m_weapon_type = eSpecialWeaponType.SW_NONE; }
	public Transform main_body_smoke_pin;
	public FallingPartType falling_part_type;
	public bool deactivate_on_hit;
	public FallingPart[] falling_parts;
	/// <summary>
	/// True while the part is attached. OnDestroyPart clears it, which blocks a second detach and
	/// lets OnTriggerEnter react.
	/// </summary>
	protected bool alive;
	protected Transform m_transform;
	protected GameObject m_falling_particle_inst;
	protected GameObject m_main_body_particle_inst;
	protected bool m_was_ground_hit;
	protected ExplosionVolumetric m_explosion_volumetric;
	/// <summary>
	/// The pose and parent are captured in Awake and Init, and OnSpawn restores them to reattach
	/// the part where it started.
	/// </summary>
	protected Vector3 m_local_pos;
	protected Quaternion m_local_rot;
	protected Transform m_parent;
	protected bool m_falling;
	protected ExplosionSet m_explosion_set;
	protected ConstantForce m_constant_force;
	protected Rigidbody m_rigidbody;
	protected eSpecialWeaponType m_weapon_type;
	protected destroyable m_destroyable_root;

	/// <summary>
	/// Only Awake looks up ConstantForce. Whether one is present later decides if the rigidbody is
	/// kept kinematic between lives or destroyed.
	/// </summary>
	public virtual void Awake()
	{
		alive = true;
		m_transform = transform;
		m_explosion_volumetric = (ExplosionVolumetric)gameObject.GetComponent(typeof(ExplosionVolumetric));
		m_constant_force = (ConstantForce)gameObject.GetComponent(typeof(ConstantForce));
		m_local_pos = m_transform.localPosition;
		m_local_rot = m_transform.localRotation;
		m_parent = m_transform.parent;
		m_rigidbody = rigidbody;
	}
	
	public override void Init(destroyable _destroyable_root, ExplosionSet _explosion_set)
	{
		alive = true;
		m_transform = transform;
		m_explosion_volumetric = (ExplosionVolumetric)gameObject.GetComponent(typeof(ExplosionVolumetric));
		m_local_pos = m_transform.localPosition;
		m_local_rot = m_transform.localRotation;
		m_parent = m_transform.parent;
		m_rigidbody = rigidbody;
		m_explosion_set = _explosion_set;
		m_destroyable_root = _destroyable_root;
		for (int i = 0; i < (falling_parts).Length; i++)
		{
			falling_parts[i].Init(_destroyable_root, _explosion_set);
		}
	}
	
	public override void OnSpawn()
	{
		alive = true;
		if (m_falling_particle_inst)
		{
			m_falling_particle_inst.particleEmitter.emit = false;
			m_falling_particle_inst.transform.parent = null;
		}
		m_falling = false;
		m_falling_particle_inst = null;
		m_main_body_particle_inst = null;
		m_was_ground_hit = false;
		m_transform.parent = m_parent;
		m_transform.localPosition = m_local_pos;
		m_transform.localRotation = m_local_rot;
		// The collider stays off while the part is attached and is only enabled by OnDestroyPart,
		// so triggers fire just for falling parts.
		if (collider)
		{
			collider.enabled = false;
		}
		m_weapon_type = eSpecialWeaponType.SW_NONE;
		if (m_rigidbody)
		{
			// With a ConstantForce the rigidbody is kept but frozen. Without one it is destroyed,
			// and OnDestroyPart adds a fresh one on the next fall.
			if (m_constant_force)
			{
				m_rigidbody.isKinematic = true;
				m_rigidbody.useGravity = false;
				m_rigidbody.interpolation = RigidbodyInterpolation.None;
				m_constant_force.enabled = false;
			}
			else
			{
				Destroy(m_rigidbody);
				m_rigidbody = null;
			}
		}
		for (int i = 0; i < (falling_parts).Length; i++)
		{
			falling_parts[i].OnSpawn();
		}
		// Children are reset first, then this object is hidden. Only FPT_TURRET parts are switched
		// back on so they stay visible while attached.
		gameObject.SetActive(false);
		if (falling_part_type == FallingPartType.FPT_TURRET)
		{
			gameObject.SetActive(true);
		}
	}
	
	public virtual IEnumerator OnTriggerEnter(Collider other)
	{
		// Acts only after detaching. For example, a fallen part touching layer 18 qualifies
		// through the fixed list. Any other layer qualifies only if its bit, 1 << (layer & 31), is
		// set in ExplosionVolumetric.s_explosion_mask.
		if (!alive && ((!m_was_ground_hit && (other.gameObject.layer == 0 || other.gameObject.layer == 4 || other.gameObject.layer == 18 || other.gameObject.layer == 28)) || (ExplosionVolumetric.s_explosion_mask & 1 << (other.gameObject.layer & 31)) != 0))
		{
			if (m_explosion_set && falling_part_type == FallingPartType.FPT_EXPLOSION)
			{
				m_explosion_set.PlayExplosion(gameObject, other, m_weapon_type);
			}
			if (m_falling_particle_inst)
			{
				m_falling_particle_inst.particleEmitter.emit = false;
				m_falling_particle_inst.transform.parent = null;
				m_falling_particle_inst = null;
			}
			if (m_explosion_volumetric)
			{
				// Waits for the volumetric explosion to finish before releasing crash-detach parts
				// and deactivating.
				yield return StartCoroutine(m_explosion_volumetric.DoExplosionVolumetric(m_transform.position, null));
			}
			m_falling = false;
			if (falling_part_type == FallingPartType.FPT_CRASH_DETACH)
			{
				// Crash-detach parts inherit the root rigidbody's velocity, or zero if the root
				// has none. Only direct children in falling_parts are checked.
				StartCoroutine(OnDestroyPart((!m_transform.root.rigidbody) ? Vector3.zero : m_transform.root.rigidbody.velocity));
			}
			for (int i = 0; i < (falling_parts).Length; i++)
			{
				if (falling_parts[i].falling_part_type == FallingPartType.FPT_CRASH_DETACH)
				{
					StartCoroutine(falling_parts[i].OnDestroyPart((!m_transform.root.rigidbody) ? Vector3.zero : m_transform.root.rigidbody.velocity));
				}
			}
			if (deactivate_on_hit)
			{
				gameObject.SetActive(false);
			}
		}
	}
	
	public virtual void OnDestroyMy()
	{
		if (falling_part_type == FallingPartType.FPT_TURRET)
		{
			StartCoroutine(OnDestroyPart(Vector3.zero));
		}
	}
	
	/// <summary>
	/// Detaches the part into world space, enables its collider and physics, pushes it according to
	/// its type and adds the inherited velocity. It then starts trail particles, and after 15
	/// seconds stops the trail and hides the part.
	/// </summary>
	public virtual IEnumerator OnDestroyPart(Vector3 _speed_vector)
	{
		if (alive)
		{
			// The weapon type read here is passed to PlayExplosion when the part later lands.
			m_weapon_type = Stats.s_weapon_type;
			alive = false;
			m_falling = true;
			if (collider)
			{
				collider.enabled = true;
			}
			m_transform.parent = null;
			// Fetched again because OnSpawn may have destroyed the rigidbody; a new one is added
			// if it is missing.
			m_rigidbody = rigidbody;
			if (!m_rigidbody)
			{
				m_rigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
			}
			m_rigidbody.isKinematic = false;
			m_rigidbody.useGravity = true;
			m_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
			if (m_constant_force)
			{
				m_constant_force.enabled = true;
				m_rigidbody.AddRelativeTorque(m_constant_force.relativeTorque * Random.Range(-0.2f, 0.2f), ForceMode.Acceleration);
			}
			else if (falling_part_type == FallingPartType.FPT_TURRET)
			{
				// With radius 0, AddExplosionForce applies its full force at any distance, pushing
				// the part away from its former parent. Turrets get 100, explosion parts 2.5 and
				// other non-root, non-crash-detach parts 20. Root and crash-detach parts get no
				// push.
				m_rigidbody.AddExplosionForce(100f, m_parent.position, 0f, 10f);
			}
			else if (falling_part_type == FallingPartType.FPT_EXPLOSION)
			{
				m_rigidbody.AddExplosionForce(2.5f, m_parent.position, 0f, 2f);
				if (m_explosion_set && m_explosion_set.explosion_ground)
				{
					if (main_body_smoke_pin)
					{
						m_explosion_set.explosion_ground.OnExplosion(main_body_smoke_pin.position);
					}
					else
					{
						m_explosion_set.explosion_ground.OnExplosion(m_transform.position);
					}
				}
			}
			else if (falling_part_type != FallingPartType.FPT_ROOT && falling_part_type != FallingPartType.FPT_CRASH_DETACH)
			{
				m_rigidbody.AddExplosionForce(20f, m_parent.position, 0f, 10f);
			}
			// VelocityChange ignores mass. For example, an inherited (40, 0, 0) adds (30, 0, 0) to
			// a non-root part and the full (40, 0, 0) to an FPT_ROOT part.
			m_rigidbody.AddForce(_speed_vector * ((falling_part_type != FallingPartType.FPT_ROOT) ? 0.75f : 1f), ForceMode.VelocityChange);
			if (ExplosionSetList.s_instance.falling_part_particle)
			{
				m_falling_particle_inst = (GameObject)Instantiate(ExplosionSetList.s_instance.falling_part_particle, m_transform.position, Quaternion.identity);
				m_falling_particle_inst.particleEmitter.emit = true;
				m_falling_particle_inst.transform.parent = m_transform;
			}
			// The main-body smoke follows main_body_smoke_pin and stays referenced for
			// GetMainBodyParticle. Only the trail is stopped after the wait.
			if (main_body_smoke_pin && ExplosionSetList.s_instance.falling_plane_particle)
			{
				m_main_body_particle_inst = (GameObject)Instantiate(ExplosionSetList.s_instance.falling_plane_particle, main_body_smoke_pin.position, Quaternion.identity);
				m_main_body_particle_inst.particleEmitter.emit = true;
				m_main_body_particle_inst.transform.parent = main_body_smoke_pin;
			}
			yield return new WaitForSeconds(15f);
			if (m_falling_particle_inst)
			{
				m_falling_particle_inst.particleEmitter.emit = false;
				m_falling_particle_inst.transform.parent = null;
				m_falling_particle_inst = null;
			}
			m_falling = false;
			gameObject.SetActive(false);
		}
	}
	
	public virtual GameObject GetMainBodyParticle()
	{
		return m_main_body_particle_inst;
	}
	
	/// <summary>
	/// Ignores the damage type. Returns true only when this call starts the fall, and false if the
	/// part had already fallen.
	/// </summary>
	public override bool OnDamageFallingParts(Vector3 _speed_vector, FallingDamageType _falling_damage_type)
	{
		if (alive)
		{
			StartCoroutine(OnDestroyPart(_speed_vector));
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Searches depth-first through the descendants reachable via falling_parts; the part's own
	/// type is not checked. Each child's override decides how it searches further.
	/// </summary>
	public override bool HasSmallParts()
	{
		for (int i = 0; i < (falling_parts).Length; i++)
		{
			if (falling_parts[i].falling_part_type == FallingPartType.FPT_SMALL)
			{
				return true;
			}
			if (falling_parts[i].HasSmallParts())
			{
				return true;
			}
		}
		return false;
	}
}
