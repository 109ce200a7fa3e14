using System;
using UnityEngine;

[Serializable]
public class ParticleManager : UnityEngine.MonoBehaviour
{
	
	static public int s_mng_instances_cnt;
	
	
	public static void ClearStaticData()
	{
	}
	
	
	/// <summary>
	/// The two arrays are parallel; slot ix pairs a prefab with its spawned instance, and
	/// s_mng_instances_cnt bounds the used range at 100.
	/// </summary>
	static public ParticleEmitter[] s_mng_instance_list = new ParticleEmitter[100];	// (static) save model refs to avoid recreation
	
	// prefab list
	static public ParticleEmitter[] s_mng_prefab_list = new ParticleEmitter[100];	// (static) save prefab refs
	
	
	static public ParticleEmitter CreatePrefabInstance(ParticleEmitter _instance)
	{
		ParticleEmitter result_instance = _instance;
		
		// Only inactive prefabs get an instance; an active object in the scene is returned as it
		// is.
		if (_instance && !_instance.gameObject.active)
		{
			// try to find saved instance
			for (int ix = 0; ix < s_mng_instances_cnt; ix++)
			{
				// Reuses the instance already made from this prefab, as long as it has not been
				// destroyed.
				if (s_mng_prefab_list[ix] == _instance && s_mng_instance_list[ix])
				{
					return s_mng_instance_list[ix];
				}
			}
			
			// create new prefab instance
			GameObject new_instance = (GameObject)UnityEngine.Object.Instantiate(_instance.gameObject);
			// While persistent player data is loading, the instance survives scene changes along
			// with that data.
			if (globals.s_loading_static_player_data)
			{
				UnityEngine.Object.DontDestroyOnLoad(new_instance);
			}
			result_instance = new_instance.particleEmitter;
			
			// find non assigned space in emitter list
			bool found_slot = false;
			for (int ix = 0; ix < s_mng_instances_cnt; ix++)
			{
				// Destroyed instances compare equal to null in Unity, so their slots are reused
				// here.
				if (s_mng_instance_list[ix] == null)
				{
					s_mng_instance_list[ix] = result_instance;
					s_mng_prefab_list[ix] = _instance;
					found_slot = true;
					break;
				}
			}
			
			// if no space add to the end of the list
			if (!found_slot && s_mng_instances_cnt < 100)
			{
				s_mng_instance_list[s_mng_instances_cnt] = result_instance;
				s_mng_prefab_list[s_mng_instances_cnt] = _instance;
				s_mng_instances_cnt++;
			}
		}
		
		return result_instance;
	}
}
