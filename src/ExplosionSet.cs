/*
 * Holds air, ground and water explosion effects and picks one from the collider that was hit. A
 * static cache of up to 100 copies, keyed by their source prefab, lets CreatePrefabInstance reuse
 * a copy instead of instantiating again. OnDestroy frees a copy's slot for reuse.
 */
using System;
using UnityEngine;

[Serializable]
public class ExplosionSet : MonoBehaviour {
	public ExplosionBase explosion_air;
	public ExplosionBase explosion_ground;
	public ExplosionBase explosion_water;
	
	/// <summary>
	/// Parallel arrays: slot i pairs a copy with the prefab it came from. s_explosion_instances_cnt
	/// marks the highest slot used and never decreases.
	/// </summary>
	[NonSerialized]
	public static ExplosionSet[] s_explosion_instance_list = new ExplosionSet[100];
	
	[NonSerialized]
	public static ExplosionSet[] s_explosion_prefab_list = new ExplosionSet[100];
	
	[NonSerialized]
	public static int s_explosion_instances_cnt;
	
	public virtual void Awake() {
		explosion_air = ExplosionBase.CreatePrefabInstance(explosion_air);
		explosion_ground = ExplosionBase.CreatePrefabInstance(explosion_ground);
		explosion_water = ExplosionBase.CreatePrefabInstance(explosion_water);
	}
	
	public virtual void OnDestroy() {
		for (int i = 0; i < s_explosion_instances_cnt; i++) {
			if (s_explosion_instance_list[i] == this) {
				// Both entries are cleared but the count stays the same, so the free-slot scan in
				// CreatePrefabInstance can refill this slot.
				s_explosion_instance_list[i] = null;
				s_explosion_prefab_list[i] = null;
				break;
			}
		}
	}
	
	public virtual void PlayExplosion (GameObject sender_obj,Collider other,eSpecialWeaponType _weapon_type) {
		ExplosionSet explosion_instance = null;
		if (!explosion_instance) {
			explosion_instance = this;
		}
		explosion_instance.PlayExplosion(sender_obj,other);
	}

	public virtual void PlayExplosion (GameObject sender_obj,Collider other) {
		// With no collider, the air effect plays. A collider on layer 4 selects the water effect
		// at the sender's x and z and the collider's y. Anything else, including no collider when
		// explosion_air is null, falls to the ground effect.
		if ((!other) && explosion_air) {
			explosion_air.OnExplosion(sender_obj.transform.position);
		} else if (explosion_water && (other) && (other.gameObject.layer == 4)) {
			Vector3 vector_3 = sender_obj.transform.position;
			if (other) {
				vector_3.y = other.transform.position.y;
			}
			explosion_water.OnExplosion(vector_3);
		} else if (explosion_ground) {
			explosion_ground.OnExplosion(sender_obj.transform.position);
		}
	}
	
	static public ExplosionSet CreatePrefabInstance (ExplosionSet _explosion_instance) {
		ExplosionSet explosion_instance = _explosion_instance;
		// Only inactive objects are treated as prefabs. Active objects and null are returned
		// unchanged.
		if (_explosion_instance && (!_explosion_instance.gameObject.active)) {
			int i = 0;
			while (i < s_explosion_instances_cnt) { 
				if ((s_explosion_prefab_list[i] == _explosion_instance) && (s_explosion_instance_list[i])) {
					return s_explosion_instance_list[i];
				}
				i++;
			}
			GameObject new_object = (GameObject)UnityEngine.Object.Instantiate(_explosion_instance.gameObject);
			// When this flag is set, the copy is kept across scene loads.
			if (globals.s_loading_static_player_data) {
				UnityEngine.Object.DontDestroyOnLoad(new_object);
			}
			explosion_instance = (ExplosionSet)new_object.GetComponent(typeof(ExplosionSet));
			bool free_entry = false;
			i = 0;
			while (i < s_explosion_instances_cnt) {
				if (s_explosion_instance_list[i] == null) {
					s_explosion_instance_list[i] = explosion_instance;
					s_explosion_prefab_list[i] = _explosion_instance;
					free_entry = true;
					break;
				}
				i++;
			}
			// If all 100 slots are in use, the copy is still returned but not cached, so the next
			// call instantiates another one.
			if ((!free_entry) && (s_explosion_instances_cnt < 100)) {
				s_explosion_instance_list[s_explosion_instances_cnt] = explosion_instance;
				s_explosion_prefab_list[s_explosion_instances_cnt] = _explosion_instance;
				s_explosion_instances_cnt++;
			}
		}
		return explosion_instance;
	}
}
