/*
 * Component holding six cannon mount transforms, front and back left, middle and right, plus a
 * weapon set type.
 */
using UnityEngine;

[System.Serializable]
public class WeaponsDef : MonoBehaviour
{
	public Transform 	cannon_left;
	public Transform 	cannon_mid;
	public Transform	cannon_right;
	public Transform	cannon_back_left;
	public Transform	cannon_back_mid;
	public Transform 	cannon_back_right;

	public eWeaponSetType	weapon_set_type;

	/// <summary>
	/// Inspector-saved values overwrite this default after construction.
	/// </summary>
	public WeaponsDef() {
		weapon_set_type = eWeaponSetType.WST_DEFAULT;
	}
}
