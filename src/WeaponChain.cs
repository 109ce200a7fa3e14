/*
 * Makes a set of child transforms trail behind linked_transform like a chain, each spaced
 * childs_distance apart along the path it has recently travelled. InitWeapon runs once: it
 * optionally spawns the children from a prefab and sizes a ring buffer of path samples. OnEnable
 * lays that buffer out in a straight line and re-arms the children. Update adds samples as the
 * player moves, walks them from newest to oldest, and drops a child each time the walked length
 * passes childs_distance. It can also mirror placements, drive the line renderers and report
 * side-plane positions. OnSetWeaponUpgrade chooses how many children stay active.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;

[Serializable]
public class WeaponChain : MonoBehaviour
{
	public Transform linked_transform;
	public Transform[] chain_childs;
	public int create_chain_childs_cnt;
	public GameObject chain_child_prefab;
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public float childs_distance = 10f;
	public bool rotation_from_parent;
	public bool lock_formation;
	public int mirrored_cnt;
	public bool forward_chain;
	public bool shooting;
	public LineRenderer line_renderer;
	public LineRenderer line_renderer_mirror;
	public bool one_shoot_per_cannon;
	public bool use_side_planes;
	/// <summary>
	/// Number of path samples; it stays zero until InitWeapon has sized the buffer, so it also
	/// serves as the "initialised" flag that InitWeapon and Update test.
	/// </summary>
	private int m_positions_cnt;
	/// <summary>
	/// Ring buffer of sampled world positions; m_positions_ix is the slot holding the newest sample
	/// and older samples sit at lower indices, wrapping.
	/// </summary>
	private Vector3[] m_positions_list;
	private int m_positions_ix;
	private Transform m_transform;
	private Vector3 m_player_prev_rel_pos= Vector3.zero;
	private bool m_was_lock_formation;
	/// <summary>
	/// World positions captured when formation lock starts; starts with room for 10 and is grown in
	/// Update if there are more children.
	/// </summary>
	private Vector3[] m_childs_pos= new Vector3[10];
	/// <summary>
	/// Spacing between path samples; InitWeapon caps it at half of childs_distance so every chain
	/// link spans at least two samples.
	/// </summary>
	private float m_sample_dist= 2f;
	/// <summary>
	/// Index used to pick which children feed the side-plane positions.
	/// </summary>
	private int m_upgrade;

	public new virtual void Start()
	{
		InitWeapon();
	}

	public virtual void OnEnable()
	{
		InitWeapon();
		for (int i= 0; i < m_positions_cnt; i++)
		{
			// Seeds the buffer along linked_transform.right with the oldest farthest away; with 3
			// samples 2 apart, slots 0, 1 and 2 sit at +4, +2 and 0.
			m_positions_list[i]= linked_transform.position + linked_transform.right * ((m_positions_cnt-1-i) * m_sample_dist);
		}
		// The last slot holds the sample at linked_transform, so it is marked as the newest.
		m_positions_ix= m_positions_cnt-1;
		for (int i = 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			chain_childs[i].position= linked_transform.position;
			chain_childs[i].rotation= linked_transform.rotation;
			chain_childs[i].gameObject.SetActive(true);
			if ((shooting))
			{
				if ((one_shoot_per_cannon))
				{
					// Spreads the shot delays evenly over one cycle; with 4 children they get 0,
					// 0.25, 0.5 and 0.75.
					chain_childs[i].BroadcastMessage("SetShootDelayForChain", (i * 1f) / Extensions.get_length((Array)chain_childs), SendMessageOptions.DontRequireReceiver);
				}
				chain_childs[i].BroadcastMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	public virtual void InitWeapon()
	{
		// Nonzero sample count means setup already ran, so children are spawned only once even
		// though Start and OnEnable both call this.
		if (m_positions_cnt != 0)
		{
			return;
		}
		m_transform = gameObject.transform;
		m_transform.position = linked_transform.position;
		if (chain_child_prefab && create_chain_childs_cnt > 0)
		{
			// Deactivating the prefab first makes the copies start inactive; OnEnable activates
			// them after positioning.
			chain_child_prefab.SetActive(false);
			chain_childs= new Transform[create_chain_childs_cnt];
			for (int i= 0; i < create_chain_childs_cnt; i++)
			{
				GameObject new_obj= (GameObject)Instantiate(chain_child_prefab,
						m_transform.position, Quaternion.identity);
				chain_childs[i] = new_obj.transform;
				chain_childs[i].parent = m_transform;
			}
			// Defaults to the last child index, halved when mirrored because children then come in
			// pairs; 8 mirrored children give 7/2 = 3.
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
		if (m_sample_dist > childs_distance * 0.5f)
		{
			m_sample_dist= (childs_distance * 0.5f);
		}
		// Enough samples to cover one spacing more than the chain; 4 children, spacing 10 and
		// sample step 2 give 5*10/2 = 25 samples.
		m_positions_cnt= (int)((Extensions.get_length((Array)chain_childs)+1) * childs_distance / m_sample_dist);
		if (m_positions_cnt != 0)
		{
			m_positions_list= new Vector3[m_positions_cnt];
		}
		if (line_renderer)
		{
			// One vertex per sample, so Update can write vertex i from the i-th newest sample.
			line_renderer.SetVertexCount(m_positions_cnt);
		}
		if (line_renderer_mirror)
		{
			line_renderer_mirror.SetVertexCount(m_positions_cnt);
		}
		if (mirrored_cnt < 0)
		{
			mirrored_cnt = 0;
		}
	}

	public new virtual void Update()
	{
		if (m_positions_cnt == 0 || Time.timeScale == 0)
		{
			return;
		}
		if (!camera_movement.s_instance)
		{
			return;
		}

		int i = default(int);
		int ni = default(int);
		int prev_i = default(int);
		Vector3 new_lookat_dir = default(Vector3);

		// On the first locked frame, child world positions are saved and restored around moving
		// this root. This way the root's jump does not drag the children, and after that they
		// simply ride along with it.
		if ((lock_formation))
		{
			if ((!m_was_lock_formation))
			{
				if (m_childs_pos.Length < Extensions.get_length((Array)chain_childs))
				{
					m_childs_pos= new Vector3[Extensions.get_length((Array)chain_childs)];
				}
				for (i= 0; i < Extensions.get_length((Array)chain_childs); i++)
				{
					m_childs_pos[i]= chain_childs[i].position;
				}
			}
			m_transform.position= linked_transform.position;
			if ((!m_was_lock_formation))
			{
				m_was_lock_formation= true;
				for (i= 0; i < Extensions.get_length((Array)chain_childs); i++)
				{
					chain_childs[i].position= m_childs_pos[i];
				}
			}
		}
		else
		{
			// Cleared so the next lock captures positions again.
			m_was_lock_formation= false;

			for (i= 0; i < m_positions_cnt; i++)
			{
				// Shifts every sample by this frame's camera movement, keeping the trail in
				// camera-relative space.
				m_positions_list[i]= m_positions_list[i] + (camera_movement.s_camera_pos - camera_movement.s_prev_cam_pos);
			}

			Vector3 player_rel_pos= player_controller.GetPlayer(m_transform).GetRelPos();
			Vector3 node_pos= linked_transform.position;
			float distance= 0;
			Vector3 diff= default(Vector3);

			// A new slot is used only after the player has moved more than one sample step;
			// otherwise the newest slot just follows the node so the head stays attached.
			if (Vector3.SqrMagnitude(player_rel_pos-m_player_prev_rel_pos) > m_sample_dist*m_sample_dist)
			{
				m_positions_ix++;
				if (m_positions_ix >= m_positions_cnt)
				{
					m_positions_ix= 0;
				}
				m_positions_list[m_positions_ix]= node_pos;
				m_player_prev_rel_pos= player_rel_pos;
			}
			else
			{
				m_positions_list[m_positions_ix]= node_pos;
			}

			int t= 0;
			float distance2 = default(float);
			Vector3 newPos = default(Vector3);

			for (i= 0; i < m_positions_cnt; i++)
			{
				// Walks from the newest sample back through older ones with wraparound; prev_i is
				// the next older sample.
				ni= m_positions_ix-i;
				if (ni < 0)
				{
					ni += m_positions_cnt;
				}
				prev_i= ni-1;
				if (prev_i < 0)
				{
					prev_i = m_positions_cnt-1;
				}
				if (line_renderer)
				{
					line_renderer.SetPosition(i, m_positions_list[ni]);
				}
				if (line_renderer_mirror)
				{
					// Point reflection through node_pos (2*node - p), so the mirror line extends
					// to the opposite side.
					line_renderer_mirror.SetPosition(i, node_pos - m_positions_list[ni] + node_pos);
				}
				diff= m_positions_list[prev_i] - m_positions_list[ni];
				distance2= diff.magnitude;
				distance= distance + distance2;
				// Accumulates path length and places a child only once it passes childs_distance;
				// zero-length segments are skipped to avoid dividing by zero.
				if (!(distance > childs_distance) || (distance2 <= 0.00001f))
				{
					continue;
				}
				// Interpolates inside the segment so the link lands exactly at childs_distance:
				// with spacing 10, 8 units already walked and a 4-unit segment, the factor is
				// (10-12+4)/4 = 0.5. The 2 leftover units then carry over. At most one point is
				// placed per segment.
				newPos= m_positions_list[ni] + diff * ((childs_distance - distance + distance2) / distance2);
				distance -= childs_distance;
				// Each placement point fills mirrored_cnt+1 consecutive children. Case 1 reflects
				// through node_pos, case 2 keeps x and reflects y and z, and case 3 keeps z and
				// reflects x and y.
				for (int mi= 0; mi <= mirrored_cnt; mi++)
				{
					if (mirrored_cnt != 0)
					{
						Vector3 newPos2 = default(Vector3);
						if (mi == 0)
						{
							newPos2 = newPos;
						}
						else if (mi == 1)
						{
							newPos2 = node_pos - newPos + node_pos;
						}
						else if (mi == 2)
						{
							newPos2 = node_pos - newPos;
							newPos2.x= -newPos2.x;
							newPos2 += node_pos;
						}
						else if (mi == 3)
						{
							newPos2 = node_pos - newPos;
							newPos2.z= -newPos2.z;
							newPos2 += node_pos;
						}
						chain_childs[t].position= newPos2;
					}
					else if ((forward_chain))
					{
						// Forward chains sit on the reflected side, eased in with a Lerp factor of
						// deltaTime*10.
						chain_childs[t].position=
								Vector3.Lerp(chain_childs[t].position, node_pos - newPos + node_pos, Time.deltaTime * 10f);
					}
					else
					{
						chain_childs[t].position= newPos;
					}
					if ((rotation_from_parent))
					{
						new_lookat_dir= chain_childs[t].position-node_pos;
						chain_childs[t].rotation= Quaternion.Slerp(chain_childs[t].rotation,
								Quaternion.LookRotation(new_lookat_dir.normalized), Time.deltaTime * 5f);
					}
					else if ((gameObject.layer == 10) && player_controller.s_perspective_correction && !PlayerSpecialWeapon.s_main_menu_preview)
					{
						// Yaw offset from horizontal screen position: a child at viewport x 0.75
						// with FOV 60 on 16:9 gets 0.25*60*1.78 ≈ 26.7 degrees. That is then
						// scaled by the horizontal part of the camera forward.
						float dx = (camera_movement.s_camera.WorldToViewportPoint(chain_childs[t].position).x-0.5f) *
								camera_movement.s_camera.fieldOfView * Screen.width / Screen.height;
						dx *= Mathf.Cos(Mathf.Asin(Mathf.Abs(camera_movement.s_camera_transform.forward.y)));
						chain_childs[t].eulerAngles= new Vector3(0,
								camera_movement.s_camera_transform.eulerAngles.y+dx, 0);
					}
					else
					{
						chain_childs[t].rotation= linked_transform.rotation;
					}
					// t counts the children placed so far; both loops stop once every child has a
					// position.
					t++;
					if (t >= Extensions.get_length((Array)chain_childs)) {
						break;
					}
	                }
	                if (t >= Extensions.get_length((Array)chain_childs)) {
	                    break;
	                }
	            }
	            if (line_renderer) {
		                // After a break, i is the last used sample; the remaining vertices
		                // collapse onto the last placed point. If the loop ran to the end, i
		                // equals the count and nothing is filled.
		                for(int k= i+1; k< m_positions_cnt; k++ ){
		                    line_renderer.SetPosition(k, newPos);
		            }
	            }
	            if (line_renderer_mirror) {
		                for(int k= i+1; k< m_positions_cnt; k++ ){
		                    line_renderer_mirror.SetPosition(k, node_pos - newPos + node_pos);
		            }
	            }
	            if (t == 0) {
		                // If the path is still shorter than one spacing, children ease into a
		                // diagonal stagger 3 units per index from the node.
		                for (i= 0; i < Extensions.get_length((Array)chain_childs); i++)
		                {
		                    chain_childs[i].position=
		                            Vector3.Lerp(chain_childs[i].position, node_pos + new Vector3(i*3f, 0, -i*3f), Time.deltaTime * 10f);
		                }
	            }
	            else if ((t < Extensions.get_length((Array)chain_childs)) && (Extensions.get_length((Array)chain_childs) > 1)) {
		                // Children the path could not reach ease toward an offset of (5,-1,5) from
		                // the previous child, so they fan out behind the last placed one.
		                for (i= t; i < Extensions.get_length((Array)chain_childs); i++)
		                {
		                    chain_childs[i].position=
		                            Vector3.Lerp(chain_childs[i].position,
		                            chain_childs[i-1].position + new Vector3(5,-1,5), Time.deltaTime * 10f);
		                }
	            }
	            if ((Extensions.get_length((Array)chain_childs) > 1) && !PlayerSpecialWeapon.IsSidePlanesNoChain() &&
	                (use_side_planes)) {
		                // Mirrored chains use the pair at m_upgrade*2 and m_upgrade*2+1, clamped
		                // to the last index. Otherwise the indices are (m_upgrade+1)/2-1 (at least
		                // 0) and m_upgrade, so m_upgrade 3 uses children 1 and 3.
		                if (mirrored_cnt != 0) {
		                    player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesPos(
		                            chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs) - 1, m_upgrade * 2)].position,
		                            chain_childs[Mathf.Min(Extensions.get_length((Array)chain_childs) - 1, m_upgrade * 2 + 1)].position);
		                }
		                else {
		                    player_controller.GetPlayer(m_transform).GetActivePlaneModel().UpdateSidePlanesPos(
		                            chain_childs[Mathf.Max(0,(m_upgrade+1)/2 - 1)].position,
		                            chain_childs[m_upgrade].position);
	                }
	            }
	        }
	    }

	public new virtual void OnSetWeaponUpgrade(int _upgrade)
	{
		// Stores the raw level for side-plane picking. With side planes, one level fewer of
		// children is shown. Mirrored chains show (level+1)*2 children; for example level 2 with
		// side planes shows children 0 to 3.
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
		// Re-arms shooting on every child left active after the change.
		for (int i = 0; i < Extensions.get_length((Array)chain_childs); i++)
		{
			if ((chain_childs[i].gameObject.activeInHierarchy))
			{
				chain_childs[i].BroadcastMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
			}
		}
	 }
}
