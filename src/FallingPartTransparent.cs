/*
 * Moves itself instead of using physics: after detaching, Update carries the part along its own
 * velocity under 9.81 gravity and spins it. OnDestroyPart also releases all falling_parts
 * children, holds full opacity for one second, fades alpha to zero over half a second and then
 * hides the part. OnSpawn restores the pose and full alpha but leaves the collider, rigidbody and
 * trail untouched.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class FallingPartTransparent : FallingPart
	{
	public FallingPartTransparent() { m_speed_vector = Vector3.zero; m_torque = Vector3.zero; }
	private Renderer m_renderer;
	private Vector3 m_speed_vector;
	private Vector3 m_torque;

	public override void Init(destroyable _destroyable_root, ExplosionSet _explosion_set)
	{
		base.Init(_destroyable_root, _explosion_set);
		m_renderer = renderer;
	}
	
	public override void OnSpawn()
	{
		alive = true;
		m_falling = false;
		m_main_body_particle_inst = null;
		m_transform.parent = m_parent;
		m_transform.localPosition = m_local_pos;
		m_transform.localRotation = m_local_rot;
		m_weapon_type = eSpecialWeaponType.SW_NONE;
		for (int i = 0; i < (falling_parts).Length; i++)
		{
			falling_parts[i].OnSpawn();
		}
		gameObject.SetActive(falling_part_type == FallingPartType.FPT_TURRET);
		if (m_renderer)
		{
			m_renderer.material.color = new Color( m_renderer.material.color.r,  m_renderer.material.color.g,  m_renderer.material.color.b, 1f);
		}
	}
	
	public virtual void Update()
	{
		if (!alive)
		{
			m_transform.position = m_transform.position + m_speed_vector * Time.deltaTime;
			// Simple per-frame integration: at a deltaTime of 0.02 the vertical speed drops by
			// 0.1962 each frame.
			m_speed_vector.y = m_speed_vector.y - 9.81f * Time.deltaTime;
			m_transform.Rotate(m_torque * Time.deltaTime);
		}
	}
	
	public override IEnumerator OnDestroyPart(Vector3 _speed_vector)
	{
		if (alive)
		{
			for (int i = 0; i < (falling_parts).Length; i++)
			{
				StartCoroutine(falling_parts[i].OnDestroyPart(_speed_vector));
			}
			m_weapon_type = Stats.s_weapon_type;
			alive = false;
			m_falling = true;
			m_transform.parent = null;
			// For example, a non-root part given (20, 0, 0) keeps (5, 0, 0), plus 10 units per
			// second directed away from its old parent's position.
			m_speed_vector = _speed_vector * ((falling_part_type != FallingPartType.FPT_ROOT) ? 0.25f : 1f) + (m_transform.position - m_parent.position).normalized * 10f;
			// Spins on a random axis at 180 degrees per second.
			m_torque = Random.onUnitSphere * 180f;
			if (main_body_smoke_pin && ExplosionSetList.s_instance.falling_plane_particle)
			{
				m_main_body_particle_inst = (GameObject)Instantiate(ExplosionSetList.s_instance.falling_plane_particle, main_body_smoke_pin.position, Quaternion.identity);
				m_main_body_particle_inst.particleEmitter.emit = true;
				m_main_body_particle_inst.transform.parent = main_body_smoke_pin;
			}
			m_renderer.material.color = new Color( m_renderer.material.color.r,  m_renderer.material.color.g,  m_renderer.material.color.b, 1f);
			yield return new WaitForSeconds(1f);
			// Alpha is timer * 2, so it runs from 1 down toward 0 across the 0.5 seconds.
			for (float timer = 0.5f; timer > 0; timer -= Time.deltaTime)
			{
				m_renderer.material.color = new Color( m_renderer.material.color.r,  m_renderer.material.color.g,  m_renderer.material.color.b, timer * 2f);
				yield return null;
			}
			m_renderer.material.color = new Color( m_renderer.material.color.r,  m_renderer.material.color.g,  m_renderer.material.color.b, 0f);
			m_falling = false;
			gameObject.SetActive(false);
		}
	}
}
