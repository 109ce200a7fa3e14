/*
 * Places each child by blending between two template layouts, formation_small and formation_big,
 * read as local offsets of linked_transform. The blend factor m_lerp comes from the player's
 * vertical screen position, or from its change per frame in relative mode. InitWeapon spawns
 * children once; later calls only snap this root to linked_transform. OnEnable resets the blend
 * and records the screen-position baseline, and Update recomputes the blend, poses the children
 * and reports side-plane positions and rotations.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;

[Serializable]
public class WeaponChainFormation : MonoBehaviour
{
	public Transform linked_transform;
	public Transform[] chain_childs;
	public int create_chain_childs_cnt;
	public GameObject chain_child_prefab;
	public Transform[] formation_small;
	public Transform[] formation_big;
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public bool rotation_from_parent;
	public bool lock_formation;
	public int mirrored_cnt;
	public bool forward_chain;
	public bool shooting;
	public bool one_shoot_per_cannon;
	public bool use_side_planes;
	public float screen_pos_ratio= 5f;
	public bool screen_pos_relative= true;
	public float screen_pos_offset;
	private Transform m_transform;
	private Vector3 m_player_prev_rel_pos= Vector3.zero;
	private int m_upgrade;
	private float m_lerp;
	/// <summary>
	/// Baseline screen position; only relative mode updates it each frame.
	/// </summary>
	private Vector3 m_prev_screen_pos= Vector3.zero;

	public new virtual void Start()
	{
		InitWeapon();
	}
	public new virtual void OnEnable()
	{
		InitWeapon();
		for (int i = 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			chain_childs[i].position= linked_transform.position;
			chain_childs[i].rotation= linked_transform.rotation;
			chain_childs[i].gameObject.SetActive(true);
			if ((shooting))
			{
				if ((one_shoot_per_cannon))
				{
					chain_childs[i].BroadcastMessage("SetShootDelayForChain", (i * 1f) / Extensions.get_length((Array)chain_childs), SendMessageOptions.DontRequireReceiver);
				}
				chain_childs[i].BroadcastMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
			}
		}
		m_lerp= 0;
		// With no player the baseline becomes zero, so the first relative step measures from the
		// screen origin.
		m_prev_screen_pos= !player_controller.GetPlayer(m_transform) ? Vector3.zero : player_controller.GetPlayer(m_transform).GetScreenPos();
	}
	public virtual void InitWeapon()
	{
		// A null m_transform marks first initialisation; later calls only re-center the root.
		if (!m_transform)
		{
			m_transform = gameObject.transform;
			m_transform.position = linked_transform.position;
			if (chain_child_prefab && create_chain_childs_cnt > 0)
			{
				chain_child_prefab.SetActive(false);
				chain_childs= new Transform[create_chain_childs_cnt];
				for (int i= 0; i < create_chain_childs_cnt; i++)
				{
					GameObject new_obj= (GameObject)Instantiate(chain_child_prefab,
							m_transform.position, Quaternion.identity);
					chain_childs[i] = new_obj.transform;
					chain_childs[i].parent = m_transform;
				}
				m_upgrade= create_chain_childs_cnt - 1;
				if (mirrored_cnt != 0)
				{
					m_upgrade /= 2;
				}
			}
			else
			{
				m_upgrade= Extensions.get_length((Array)chain_childs) - 1;
			}

			if (mirrored_cnt < 0)
			{
				mirrored_cnt = 0;
			}
		}
		else
		{
			m_transform.position= linked_transform.position;
		}
	}

	public new virtual void Update()
	{
		if (Time.timeScale == 0)
		{
			return;
		}
		if (!m_transform)
		{
			return;
		}
		if (!camera_movement.s_instance)
		{
			return;
		}
		// Vertical screen position, or its change since the last frame in relative mode, as a
		// fraction of screen height. Moving up 108 px on a 1080 px screen gives 0.1, and with
		// ratio 5 that adds 0.5 to m_lerp.
		float ds= player_controller.GetPlayer(m_transform).GetScreenPos().y;
		if ((screen_pos_relative))
		{
			ds = ds - m_prev_screen_pos.y;
		}
		ds = ds/Screen.height;

		if ((PlayerSpecialWeapon.s_main_menu_preview))
		{
			if (screen_pos_ratio == 0)
			{
				m_lerp= 0;
			}
			else
			{
				// In the menu preview, the blend cycles 0 to 1 and back every 4 seconds.
				m_lerp= Mathf.PingPong(Time.timeSinceLevelLoad*0.5f, 1f);
			}
		}
		else if ((screen_pos_relative))
		{
			// Relative mode accumulates the blend, clamped to 0..1, so the formation keeps its
			// shape until the player moves again.
			m_lerp= Mathf.Clamp01(m_lerp + ds * screen_pos_ratio);
			m_prev_screen_pos= player_controller.GetPlayer(m_transform).GetScreenPos();
		}
		else
		{
			// Absolute mode maps screen height straight to the blend, shifted by
			// screen_pos_offset.
			m_lerp= Mathf.Clamp01(ds * screen_pos_ratio + screen_pos_offset);
		}

		Vector3 node_pos= default(Vector3);
		int i;
		for(i= 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			// Children without both templates at the same index are left where they are.
			if ((Extensions.get_length((Array)formation_small) > i) &&
					(Extensions.get_length((Array)formation_big) > i) &&
					formation_small[i] && formation_big[i])
			{
				// SmoothStep eases the blend at both ends; template local poses are mapped through
				// linked_transform into world space.
				node_pos= linked_transform.TransformPoint(Vector3.Lerp(formation_small[i].localPosition,
					formation_big[i].localPosition, Mathf.SmoothStep(0, 1f, m_lerp)));
				chain_childs[i].position= node_pos;
				chain_childs[i].rotation= linked_transform.rotation * Quaternion.Slerp(formation_small[i].localRotation,
						formation_big[i].localRotation, Mathf.SmoothStep(0, 1f, m_lerp));
			}
		}
		// Uses the same child-index rules as WeaponChain, but also passes rotations.
		if ((Extensions.get_length((Array)chain_childs) > 1) && !PlayerSpecialWeapon.IsSidePlanesNoChain() &&
				(use_side_planes))
		{
			if ((mirrored_cnt != 0))
			{
				player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesPos(
						chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs)-1, m_upgrade*2)].position,
						chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs)-1, m_upgrade*2+1)].position);
				player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesRot(
						chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs)-1, m_upgrade*2)].rotation,
						chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs)-1, m_upgrade*2+1)].rotation);
			}
			else
			{
				player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesPos(
						chain_childs[Mathf.Max(0,(m_upgrade+1)/2 - 1)].position,
						chain_childs[m_upgrade].position);
				player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesRot(
						chain_childs[Mathf.Max(0,(m_upgrade+1)/2 - 1)].rotation,
						chain_childs[m_upgrade].rotation);
			}
		}
	}

	public new virtual void OnSetWeaponUpgrade(int _upgrade)
	{
		// Same visibility rules as WeaponChain: with side planes one level fewer is shown, and
		// mirrored formations show children in pairs. Shooting is then re-armed on the active
		// ones.
		m_upgrade = _upgrade;
		if ((use_side_planes))
		{
			_upgrade -= 1;
		}
		for (int i= 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			if (mirrored_cnt != 0)
			{
				chain_childs[i].gameObject.SetActive((i <= _upgrade*2+1));
			}
			else
			{
				chain_childs[i].gameObject.SetActive((i <= _upgrade));
			}
		}
		for (int i = 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			if ((chain_childs[i].gameObject.activeInHierarchy))
			{
				chain_childs[i].BroadcastMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	 }
}
