/*
 * Adds three extra groups of child parts, damaged, destroyed and ground-explosion, which Init and
 * OnSpawn prepare after the base tree. OnDamageFallingParts does not detach this part itself.
 * Instead it picks, partly at random and by damage type, which children fall, and returns whether
 * any did.
 */
using UnityEngine;

[System.Serializable]
public class FallingPartWithChilds : FallingPart
	{
	public FallingPartWithChilds() {}
	public FallingPart[] damaged_parts;
	public FallingPart[] destroyed_parts;
	public FallingPart[] ground_explosion_parts;
	public ExplosionBase explosion_ground;

	public override void Init(destroyable _destroyable_root, ExplosionSet _explosion_set)
	{
		base.Init(_destroyable_root, _explosion_set);
		for (int i = 0; i < (damaged_parts).Length; i++)
		{
			damaged_parts[i].Init(_destroyable_root, _explosion_set);
		}
		for (int i = 0; i < (destroyed_parts).Length; i++)
		{
			destroyed_parts[i].Init(_destroyable_root, _explosion_set);
		}
		for (int i = 0; i < (ground_explosion_parts).Length; i++)
		{
			ground_explosion_parts[i].Init(_destroyable_root, _explosion_set);
		}
		// The serialized reference is replaced by an instance made by
		// ExplosionBase.CreatePrefabInstance, which is then played on ground explosions.
		explosion_ground = ExplosionBase.CreatePrefabInstance(explosion_ground);
	}
	
	public override void OnSpawn()
	{
		base.OnSpawn();
		for (int i = 0; i < (damaged_parts).Length; i++)
		{
			damaged_parts[i].OnSpawn();
		}
		for (int i = 0; i < (destroyed_parts).Length; i++)
		{
			destroyed_parts[i].OnSpawn();
		}
		for (int i = 0; i < (ground_explosion_parts).Length; i++)
		{
			ground_explosion_parts[i].OnSpawn();
		}
	}
	
	public override bool OnDamageFallingParts(Vector3 _speed_vector, FallingDamageType _falling_damage_type)
	{
		int i;
		bool destroyed = false;
		// Each damaged part gets a coin flip, since Random.Range(0, 2) gives 0 or 1. Exactly one
		// random destroyed part is also tried.
		if (_falling_damage_type == FallingDamageType.FDT_DESTROY)
		{
			for (i = 0; i < (damaged_parts).Length; i++)
			{
				// The coin flip is checked first, so a part is only asked to fall on heads.
				if (Random.Range(0, 2) != 0 && damaged_parts[i].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
				}
			}
			if ((destroyed_parts).Length != 0)
			{
				int index;
				index = Random.Range(0, (destroyed_parts).Length);
				if (destroyed_parts[index].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
				}
			}
		}
		else if (_falling_damage_type == FallingDamageType.FDT_GROUND_EXPLOSION)
		{
			// Plays the ground explosion here, then flips a coin for each damaged and destroyed
			// part. If nothing fell yet, it forces one random destroyed part, and it always tries
			// every ground-explosion part.
			if (explosion_ground)
			{
				explosion_ground.OnExplosion(m_transform.position);
			}
			for (i = 0; i < (damaged_parts).Length; i++)
			{
				if (Random.Range(0, 2) != 0 && damaged_parts[i].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
				}
			}
			for (i = 0; i < (destroyed_parts).Length; i++)
			{
				if (Random.Range(0, 2) != 0 && destroyed_parts[i].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
				}
			}
			if (!destroyed && (destroyed_parts).Length != 0)
			{
				destroyed_parts[Random.Range(0, (destroyed_parts).Length)].OnDamageFallingParts(_speed_vector, _falling_damage_type);
				destroyed = true;
			}
			for (i = 0; i < (ground_explosion_parts).Length; i++)
			{
				if (ground_explosion_parts[i].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
				}
			}
		}
		else if (_falling_damage_type == FallingDamageType.FDT_DAMAGE)
		{
			// Stops at the first damaged part that falls. For example, with three parts, tails on
			// the first and heads on an alive second makes the second fall and leaves the third
			// untouched.
			for (i = 0; i < (damaged_parts).Length; i++)
			{
				if (Random.Range(0, 2) != 0 && damaged_parts[i].OnDamageFallingParts(_speed_vector, _falling_damage_type))
				{
					destroyed = true;
					break;
				}
			}
		}
		return destroyed;
	}
	
	public override bool HasSmallParts()
	{
		// Only whether damaged_parts is non-empty counts; falling_parts and part types are
		// ignored.
		return (damaged_parts).Length != 0;
	}
}
