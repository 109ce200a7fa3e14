/*
 * On a particle collision, plays explosion_hit at the struck object's position and sends OnDamage
 * with the full damage; SetWingmanBulletDamage changes damage only when wingman is set.
 */
using System;
using UnityEngine;

[Serializable]
public class particle_damage_player : MonoBehaviour
{
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public bool wingman;

	virtual public void OnParticleCollision(GameObject other)
	{
		if(explosion_hit)
			explosion_hit.OnExplosion(other.transform.position);
		other.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);
	}
	
	virtual public void SetWingmanBulletDamage(float _wingman_bullet_damage)
	{
		if (wingman)
			damage = _wingman_bullet_damage;
	}
}
