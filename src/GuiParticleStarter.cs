/*
 * Spawns a particle effect from this object's position toward a reward counter each time the
 * object is enabled. reward_type picks the coins prefab and target, the ingots prefab and target,
 * or neither. The spawned copy goes under the shared root, is aimed at its target, and the target
 * is shown.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiParticleStarter : MonoBehaviour
{
	public Transform shurikens_root;

	public GameObject coins_shuriken;

	public GameObject ingots_shuriken;

	public Transform coins_particles_target;

	public Transform ingots_particles_target;

	public RewardType reward_type;

	public GuiParticleStarter()
	{
		// With the RT_NONE default, OnEnable spawns nothing until reward_type is set to RT_COINS
		// or RT_GEMS.
		reward_type = RewardType.RT_NONE;
	}

	public virtual void OnEnable()
	{
		GameObject gameObject;
		// Every enable creates a new copy, so enabling this object repeatedly leaves several
		// effects under the root.
		if (shurikens_root && coins_particles_target && coins_shuriken && reward_type == RewardType.RT_COINS)
		{
			VelvoNia.Helpers.Logger.LogInfo("m_reward == null");
			gameObject = (GameObject)UnityEngine.Object.Instantiate(coins_shuriken.gameObject, transform.position, Quaternion.identity);
			gameObject.transform.parent = shurikens_root.transform;
			// Setting parent keeps the world scale, so the local scale is reset to one under the
			// root.
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.LookAt(coins_particles_target.transform);
			gameObject.SetActive(true);
			coins_particles_target.gameObject.SetActive(true);
		}
		// RT_GEMS is served by the ingots prefab and target.
		if (shurikens_root && ingots_particles_target && ingots_shuriken && reward_type == RewardType.RT_GEMS)
		{
			gameObject = (GameObject)UnityEngine.Object.Instantiate(ingots_shuriken.gameObject, transform.position, Quaternion.identity);
			gameObject.transform.parent = shurikens_root.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.LookAt(ingots_particles_target.transform);
			gameObject.SetActive(true);
			ingots_particles_target.gameObject.SetActive(true);
		}
	}

	public virtual void Main()
	{
	}
}
