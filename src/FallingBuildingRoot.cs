using System;
using UnityEngine;

/// <summary>
/// Root of a building's destroyed version. DestroyableSimple switches it in when the building is
/// hit (cloning it first when runtime_clone is set), lets OnPrepareColliders turn the debris
/// colliders on, and counts the kill as enemy_type.
/// </summary>
[Serializable]
public class FallingBuildingRoot : MonoBehaviour
{
	public GameObject base_object;
	public GameObject[] falling_parts = new GameObject[0];
	public eEnemyType enemy_type = eEnemyType.NONE;
	public bool runtime_clone;

	/// <summary>
	/// The debris lies still and without collision until the building falls: from then on the base
	/// and every falling part can be hit and land on the ground.
	/// </summary>
	public virtual void OnPrepareColliders()
	{
		if (base_object)
			EnableColliders(base_object);
		for (int i = 0; i < falling_parts.Length; i++)
		{
			if (falling_parts[i])
				EnableColliders(falling_parts[i]);
		}
	}

	private static void EnableColliders(GameObject _go)
	{
		Collider[] colliders = _go.GetComponentsInChildren<Collider>(true);
		for (int i = 0; i < colliders.Length; i++)
			colliders[i].enabled = true;
	}
}
