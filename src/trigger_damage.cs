/*
 * Applies an effect to colliders entering or staying in this trigger: an optional particle and
 * explosion at the other object's position, then a forced destroy, a MakePhysical request or
 * damage, all sent by message. damage_repeat_delay throttles hits. A positive value allows at most
 * one hit per that many seconds, a negative value applies damage per second on every stay frame,
 * and zero allows enter only.
 */
using System;
using UnityEngine;

[Serializable]
public class trigger_damage : MonoBehaviour
{
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public LayerMask layer_mask = -1;
	public bool on_forced_destroy = false;
	public bool make_physical = false;
	public float damage_repeat_delay;
	public eSpecialWeaponType special_weapon_type = eSpecialWeaponType.SW_NONE;

	float m_last_damage_time;

	// MonoBehaviour: Awake, OnEnable
	public virtual void Awake()
	{
	explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
	}

	public virtual void OnEnable()
	{
	m_last_damage_time = 0;
	}

	public virtual void OnTriggerEnter(Collider other)
	{
	// check layer mask
	if (((1 << (other.gameObject.layer & 31))& layer_mask.value) == 0)
		return;

	// With a delay of 0.5, a hit at 10.0 s blocks others until 10.5 s; the time counts from level
	// load and resets to 0 on enable.
	if (Time.timeScale == 0 || !(damage_repeat_delay <= 0) && !(Time.timeSinceLevelLoad - m_last_damage_time >= damage_repeat_delay))
		return;
	else
		m_last_damage_time = Time.timeSinceLevelLoad;
		
	if (particle_explosion)
	{
		Vector3 _pos = other.transform.position;
		GameObject _particle = (GameObject) Instantiate(particle_explosion, _pos, Quaternion.identity);		
		_particle.particleEmitter.emit = true;
	}

	// hit explosion
	if (explosion_hit)
		explosion_hit.OnExplosion(other.transform.position);

	// special weapon type, do backup
	eSpecialWeaponType st = eSpecialWeaponType.SW_NONE;
	if (special_weapon_type != eSpecialWeaponType.SW_NONE)
	{
		// The weapon type is swapped in only around the message calls so receivers read it, and
		// restored afterwards.
		st = Stats.s_weapon_type;
		Stats.s_weapon_type = special_weapon_type;
	}

	// message on hit
	if (on_forced_destroy)
		other.SendMessage("OnForcedDestroy", null, SendMessageOptions.DontRequireReceiver);
	else if (make_physical)
		other.SendMessage("MakePhysical", null, SendMessageOptions.DontRequireReceiver);
	else if (damage_repeat_delay < 0) // <0 means use Time.deltaTime
		other.SendMessage("OnDamage", damage * Time.deltaTime, SendMessageOptions.DontRequireReceiver);
	else
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);

	// set special weapon type back
	if (special_weapon_type != eSpecialWeaponType.SW_NONE)
		Stats.s_weapon_type = st;
	}


	public virtual void OnTriggerStay(Collider other)
	{
	if (damage_repeat_delay != 0)
		OnTriggerEnter(other);
	}
}
