/*
 * Swaps a model between its intact mesh and its falling-part tree. Init prepares the tree and
 * caches HasSmallParts once, and OnSpawn shows the intact mesh and resets the tree. The first
 * damage call hides the mesh and activates the whole tree recursively, and every damage call is
 * passed down to the tree.
 */
using UnityEngine;

[System.Serializable]
public class FallingPartRoots : MonoBehaviour
	{
	public GameObject default_model_root;
	public FallingPartBase falling_parts_root;
	private bool m_has_small_parts;
	private bool m_falling_activated;

	public virtual void Init(destroyable _destroyable_root, ExplosionSet _explosion_set)
	{
		falling_parts_root.Init(_destroyable_root, _explosion_set);
		m_has_small_parts = falling_parts_root.HasSmallParts();
		m_falling_activated = false;
	}
	
	public virtual void OnSpawn()
	{
		default_model_root.SetActive(true);
		falling_parts_root.OnSpawn();
		m_falling_activated = false;
	}
	
	public virtual void OnDamageFallingParts(Vector3 _speed_vector, FallingDamageType _falling_damage_type)
	{
		if (!m_falling_activated)
		{
			default_model_root.SetActive(false);
			falling_parts_root.gameObject.SetActiveRecursively(true);
		}
		falling_parts_root.OnDamageFallingParts(_speed_vector, _falling_damage_type);
		m_falling_activated = true;
	}
	
	public virtual bool HasSmallParts()
	{
		return m_has_small_parts;
	}
	
	public virtual void Main()
	{
	}
}
