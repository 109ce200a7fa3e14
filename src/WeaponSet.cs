/*
 * Lists weapons, each tagged with an enemy weapon type, and attaches them to a parent transform,
 * passing them the weapon definition.
 */
using UnityEngine;

[System.Serializable]
public class WeaponListInfo
{
	public weapons weapon;
	public EnemyWeaponType weapon_type;

	public WeaponListInfo() {
		weapon_type = EnemyWeaponType.EWT_DEFAULT;
	}
}

[System.Serializable]
public class WeaponSet : MonoBehaviour
{
	public WeaponListInfo[] weapons_list;

	public virtual void InitWeapons( WeaponsDef _weapons_def, Transform _parent_trans  )
	{
		if( weapons_list == null )
			return;
		int weapons_count = weapons_list.Length;

		for ( int n = 0; n < weapons_count; ++n)
		{
			// Unassigned or destroyed weapon references test false and are skipped.
			if( weapons_list[n].weapon )
			{
				weapons_list[n].weapon.transform.parent = _parent_trans;
				// DontRequireReceiver lets weapons with no OnInitPrefabCannons handler ignore the
				// message without error.
				weapons_list[n].weapon.BroadcastMessage( "OnInitPrefabCannons", _weapons_def, SendMessageOptions.DontRequireReceiver  );
			}
		}
	}

}
