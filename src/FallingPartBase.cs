/*
 * Default hooks for falling parts: Init, OnSpawn and Main do nothing, and both query methods
 * return false, so subclasses override only what they use.
 */
using UnityEngine;

[System.Serializable]
public class FallingPartBase : MonoBehaviour
	{
	public virtual void Init(destroyable _destroyable_root, ExplosionSet _explosion_set)
	{
	}
	
	public virtual void OnSpawn()
	{
	}
	
	public virtual bool OnDamageFallingParts(Vector3 _speed_vector, FallingDamageType _falling_damage_type)
	{
		return false;
	}
	
	public virtual bool HasSmallParts()
	{
		return false;
	}
	
	public virtual void Main()
	{
	}
}
