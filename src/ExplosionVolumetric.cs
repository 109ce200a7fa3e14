using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// An explosion that damages everything within explosion_radius instead of the one thing hit: a
/// bomb or rocket (on its bullet, which then skips its direct hit) or a falling part crashing. Each
/// object in reach gets OnSetExplosion (so destroyable can push its wreck away from here) and then
/// OnDamage, full at the centre and falling off linearly to nothing at the radius; the object hit
/// directly takes the full damage. The explosion lasts duration seconds, which its owner waits for.
/// </summary>
[Serializable]
public class ExplosionVolumetric : MonoBehaviour
{
	public float explosion_radius = 20.0f;
	/// <summary>
	/// Damage at the centre; 0 takes the damage of the bullet on this object.
	/// </summary>
	public float damage;
	public float duration = 0.3f;

	/// <summary>
	/// Layers a volumetric explosion reaches: enemies (9, 12), buildings (16) and falling wrecks
	/// (30). A falling part that touches one of them explodes too.
	/// </summary>
	[NonSerialized]
	public static int s_explosion_mask = (1 << 9) | (1 << 12) | (1 << 16) | (1 << 30);

	private bullet m_bullet;

	public virtual void Awake()
	{
		m_bullet = (bullet)GetComponent(typeof(bullet));
	}

	public virtual IEnumerator DoExplosionVolumetric(Vector3 _pos, GameObject _receiver)
	{
		float center_damage = damage != 0 ? damage : (m_bullet ? m_bullet.damage : 0);
		// Damage from a player weapon (layer 10) counts as bomb damage.
		bool player_bomb = gameObject.layer == 10;

		List<GameObject> hit_list = new List<GameObject>();
		if (_receiver)
			hit_list.Add(_receiver);
		Collider[] colliders = Physics.OverlapSphere(_pos, explosion_radius, s_explosion_mask);
		for (int i = 0; i < colliders.Length; i++)
		{
			GameObject go = colliders[i].gameObject;
			if (!hit_list.Contains(go))
				hit_list.Add(go);
		}

		for (int i = 0; i < hit_list.Count; i++)
		{
			GameObject go = hit_list[i];
			if (!go || !go.activeInHierarchy)
				continue;
			float hit_damage = center_damage;
			if (go != _receiver && explosion_radius > 0)
			{
				float dist = Vector3.Distance(_pos, go.transform.position);
				hit_damage = center_damage * Mathf.Clamp01(1.0f - dist / explosion_radius);
			}
			go.SendMessage("OnSetExplosion", this, SendMessageOptions.DontRequireReceiver);
			if (hit_damage > 0)
			{
				DamageManager.s_is_player_bomb_damage = player_bomb;
				go.SendMessage("OnDamage", hit_damage, SendMessageOptions.DontRequireReceiver);
				DamageManager.s_is_player_bomb_damage = false;
			}
		}

		if (duration > 0)
			yield return new WaitForSeconds(duration);
	}
}
