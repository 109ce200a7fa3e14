/*
 * Each LateUpdate damages everything inside a sphere of radius around this object, scaling damage
 * by deltaTime so it acts as damage per second. Hits on layer 12 are counted by their parent, so
 * one enemy with several colliders is hit once per frame. At most 20 enemies per frame are stored
 * in the reused buffers and handed to DamageTransform, which plays effects and sends the message.
 */
using System;
using UnityEngine;

[Serializable]
public class trigger_damage_black_hole : MonoBehaviour
{
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public float radius = 1;
	public LayerMask layer_mask = -1;
	public bool on_forced_destroy = false;
	public bool make_physical = false;
	public eSpecialWeaponType special_weapon_type = eSpecialWeaponType.SW_NONE;

	Transform m_transform;
	
	// temporary buffers for detected hits
	Transform[] m_hit_enemies = new Transform[20];
	Transform[] m_hit_colliders = new Transform[20];

	// MonoBehaviour: Awake
	public virtual void Awake()
	{
	explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
	m_transform = transform;
	}

	public virtual void LateUpdate()
	{
	// Skipped while paused or when radius is zero or negative.
	if (Time.timeScale == 0 || !(radius > 0))
		return;

	int _i;
	Transform _enemy = null;
	int _enemycount = 0;
	Transform _collider = null;
	
	// detect things to damage
	Collider[] _hits = Physics.OverlapSphere(m_transform.position, radius, layer_mask.value);
	foreach (Collider _hit in _hits)
	{
		// use parent of trigger colliders, skip enemies already stored
		_collider = _hit.transform;
		// Only the enemy is used for duplicate checks; the collider itself is stored and later
		// damaged, so the message goes to the first collider found for each enemy.
		if (_hit.gameObject.layer == 12) // trigger collider
			_enemy = _collider.parent;
		else
			_enemy = _collider;
		
		_i = 0;
		for (; _i < _enemycount; ++_i) {
			if (m_hit_enemies[_i] == _enemy) {
				_enemy = null;
				break;
			}
		}

		// store enemy
		if (_enemy && _enemycount < 20)
		{
			m_hit_enemies[_enemycount] = _enemy;
			m_hit_colliders[_enemycount] = _collider;
			++_enemycount;
		}
	}

	// damage each enemy
	for (_i = 0; _i < _enemycount; ++_i)
		DamageTransform(m_hit_colliders[_i]);
	}

	public virtual void DamageTransform(Transform _trans)
	{
	// particle effect
	if (particle_explosion)
	{
		Vector3 _pos = _trans.position;
		GameObject _particle = (GameObject) Instantiate(particle_explosion, _pos, Quaternion.identity);		
		_particle.particleEmitter.emit = true;
	}

	// explosion effect
	if (explosion_hit)
		explosion_hit.OnExplosion(_trans.position);

	// special weapon type, do backup
	eSpecialWeaponType st = eSpecialWeaponType.SW_NONE;
	if (special_weapon_type != eSpecialWeaponType.SW_NONE)
	{
		// Swapped in only around the message so receivers see this weapon type, then restored.
		st = Stats.s_weapon_type;
		Stats.s_weapon_type = special_weapon_type;
	}

	// message on hit
	if (on_forced_destroy)
		_trans.gameObject.SendMessage("OnForcedDestroy", null, SendMessageOptions.DontRequireReceiver);
	else if (make_physical)
		_trans.gameObject.SendMessage("MakePhysical", null, SendMessageOptions.DontRequireReceiver);
	else
		_trans.gameObject.SendMessage("OnDamage", damage * Time.deltaTime, SendMessageOptions.DontRequireReceiver);

	// set special weapon type back
	if (special_weapon_type != eSpecialWeaponType.SW_NONE)
		Stats.s_weapon_type = st;
	}
}
