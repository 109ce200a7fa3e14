using System;
using UnityEngine;

[Serializable]
public class particle_damage_SwFlamethrower : MonoBehaviour
{
	/// <summary>
	/// Damage per second. At 50 with deltaTime 0.02, one collision deals 1.
	/// </summary>
	public float damage;
	
	// optimization to damage one target once during damage cycle
	private Transform[] m_hit_enemies = new Transform[20];
	/// <summary>
	/// Only 20 targets are remembered per cycle; further ones are not recorded and can be damaged
	/// on every collision.
	/// </summary>
	private int m_hit_enemies_cnt;

	[System.NonSerialized]
	public static Transform s_hit_trans;
	[System.NonSerialized]
	public static int s_i;
	
	/// <summary>
	/// Must be called once per damage cycle; otherwise listed targets return early and never take
	/// damage again.
	/// </summary>
	virtual public void UpdateInternal()
	{
		m_hit_enemies_cnt = 0;
	}
	
	virtual public void OnParticleCollision(GameObject other)
	{
		if (other.layer == 12)	// fix to damage right plane from 3x slave
			s_hit_trans = other.transform.parent;
		else
			s_hit_trans = other.transform;

		// already damaged this target in this update frame - dont damage again
		for (s_i = 0; s_i < m_hit_enemies_cnt; s_i++)
			if (m_hit_enemies[s_i] == s_hit_trans)
				return;
		
		// add new target to damage list
		if (m_hit_enemies_cnt < 20)
		{
			m_hit_enemies[m_hit_enemies_cnt] = s_hit_trans;
			m_hit_enemies_cnt++;
		}

		// multiply damage by how long was flame in contact with target
		other.SendMessage("OnDamage", damage * Time.deltaTime, SendMessageOptions.DontRequireReceiver);
	}
	
	virtual public void OnSetSuperDamagePerSecond(float _super_damage_per_second)
	{
		damage = _super_damage_per_second;
	}
}
