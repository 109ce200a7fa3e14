/*
 * Extends the base bullet with acceleration toward a speed limit, hit points, an optionally moving
 * animated child, an object shown only after emission, and optional movement along with the
 * camera. Each override does its own steps and then defers to the base bullet.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;
[Serializable]
public class BulletEx : bullet
{
	public float acceleration;
	public float speed_max = 100f;
	public float health = 1f;
	public GameObject on_emit_activate;
	public Transform animated_trans;
	public float animated_speed;
	public bool add_camera_movement;

	private float m_health = 1f;

	public override void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot, int _bullet_ix, float _speed)
	{
		if ((UnityEngine.Object)animated_trans != (UnityEngine.Object)null)
		{
			// The child's local transform is reset on each emission because a bullet is reused and
			// keeps the offset from its previous flight.
			m_animated_transform = animated_trans;
			m_animated_transform.localPosition = Vector3.zero;
			m_animated_transform.localRotation = Quaternion.identity;
		}
		m_health = health;
		if ((UnityEngine.Object)on_emit_activate != (UnityEngine.Object)null)
		{
			// Hidden during emission and shown again by AfterEmit.
			on_emit_activate.SetActive(false);
		}
		base.EmitBullet(sender_trans, pos, rot, _bullet_ix, _speed);
	}

	public override void AfterEmit()
	{
		base.AfterEmit();
		if ((UnityEngine.Object)on_emit_activate != (UnityEngine.Object)null)
		{
			on_emit_activate.SetActive(true);
		}
	}

	public override void UpdateInternal()
	{
		if (!m_delayed_deactivation)
		{
			// Updates only when the bullet has no parent or parent_cannon is off.
			if (!((UnityEngine.Object)m_transform.parent != (UnityEngine.Object)null) || !parent_cannon)
			{
				if (acceleration != 0)
				{
					// speed_max is a ceiling for positive acceleration and a floor for negative
					// acceleration.
					m_speed = ((!(acceleration > 0)) ? Mathf.Max(speed_max, m_speed + acceleration * Time.deltaTime) : Mathf.Min(speed_max, m_speed + acceleration * Time.deltaTime));
				}
				if ((UnityEngine.Object)animated_trans != (UnityEngine.Object)null && animated_speed != 0)
				{
					m_animated_transform.position = m_animated_transform.position + m_animated_transform.forward * animated_speed * Time.deltaTime;
				}
				if (add_camera_movement)
				{
					// Adds the camera's movement this frame so the bullet keeps its place relative
					// to the view.
					m_transform.position = m_transform.position + camera_movement.GetFramePositionDelta();
				}
				base.UpdateInternal();
			}
		}
	}

	public override IEnumerator DeactivateBullet()
	{
		if ((UnityEngine.Object)animated_trans != (UnityEngine.Object)null && (UnityEngine.Object)animated_trans.animation != (UnityEngine.Object)null)
		{
			animated_trans.animation.Stop();
		}
		// The base deactivation runs as its own coroutine; this method returns an empty enumerator
		// and ends at once.
		StartCoroutine_Auto(base.DeactivateBullet());
		return UnityScript.Lang.UnityRuntimeServices.EmptyEnumerator;
	}

	public override void OnDamage(float _damage)
	{
		// Damage is scaled by the player attack multiplier; at zero or below, health clamps to 0
		// and destruction starts.
		m_health -= _damage * DamageManager.s_player_attack_power_mp;
		if (!(m_health > 0))
		{
			m_health = 0f;
			StartCoroutine_Auto(OnDestroyMy());
		}
	}
}
