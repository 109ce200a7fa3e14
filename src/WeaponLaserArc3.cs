/*
 * Draws an arc from a ring buffer of world-space points. Each frame the newest slot is set to
 * linked_transform's position, and every stored point is pushed by a step along linked_transform's
 * local x and z. Points emitted earlier drift outward, so the line shows where the emitter has
 * been. On every third point a ray is cast toward the previous sample, and each hit is damaged for
 * that segment.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLaserArc3 : MonoBehaviour
{
	public Transform       linked_transform;
	public GameObject	   particle_explosion;
    public ExplosionBase   explosion_hit;
	public float		   damage = 1.0f;
	public LineRenderer	   line_renderer;
	public bool			   use_player_movement = true;
	public Transform	   root_transform;
	public Vector3		   direction_weight = new Vector3(1,0,1);
	/// <summary>
	/// Sets the point count and the line's vertex count at the first InitWeapon only. Later changes
	/// are ignored because m_directions_cnt is already non-zero.
	/// </summary>
	public int   positions_cnt = 60;
	
	private int		m_directions_cnt;
	private Vector3[] m_direction_list;
	private int		m_direction_ix;
	
	private Transform m_transform;
	
	private float m_player_prev_rel_pos_x;
			private Vector3[] m_childs_pos  = new Vector3[10];
	private float m_sample_dist = 1;
	private Vector3 m_moved_dist = Vector3.zero;

	public virtual void Start ()
	{
        // Create explosion
        explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		
		InitWeapon();
	}
	
	public virtual void OnEnable ()
	{
		InitWeapon();
		
		Vector3 dir = Vector3.forward*200.0f/(float)positions_cnt;
		
		int i;
		for(i = 0;i < m_directions_cnt;i++)
		{
			// Point i starts at local (200i/n, 0, 200i/n) with the default weights. Example: n 60
			// and i 30 give (100, 0, 100), converted to world space.
			m_direction_list[i] = linked_transform.TransformPoint(Vector3.Scale(200.0f*i/positions_cnt*new Vector3(1,0,1),direction_weight));
		}
		
		m_direction_ix = 0;
		
		if(use_player_movement) // Relative player pos
			m_player_prev_rel_pos_x = (player_controller.GetPlayer(m_transform).GetScreenPos().x/(float)Screen.width - 0.5f)*90.0f;
		else
			m_player_prev_rel_pos_x	= linked_transform.position.x;
		
		m_moved_dist = Vector3.zero;
	}
	
	public virtual void InitWeapon ()
	{
		if(m_directions_cnt == 0)
		{
			m_directions_cnt = positions_cnt;
			
			if(m_directions_cnt != 0)
				m_direction_list = new Vector3[m_directions_cnt];
			if(line_renderer)
				line_renderer.SetVertexCount(m_directions_cnt);
			m_transform		= this.gameObject.transform;
			m_transform.position = linked_transform.position;
		}
	}
	
	public virtual void LateUpdate ()
	{

		if(m_directions_cnt == 0 || Time.timeScale == 0)
			return; // Never initialized
		
		m_transform.position = linked_transform.position;
	
		int ix,ix1,ix2;
		
		float player_rel_pos;
		if(use_player_movement) 
			player_rel_pos = (player_controller.GetPlayer(m_transform).GetScreenPos().x/(float)Screen.width - 0.5f)*90.0f; // Relative player pos
		else
			player_rel_pos = linked_transform.position.x;

		if(gameObject.layer == 10 && PlayerSpecialWeapon.s_main_menu_preview)
			player_rel_pos = 3.5f*Mathf.Sin(8.0f*Time.timeSinceLevelLoad);

		m_moved_dist = Vector3.Lerp(m_moved_dist,new Vector3(Mathf.Clamp(4*(player_rel_pos - m_player_prev_rel_pos_x),-1,1),0,0),Time.deltaTime*10);
		
		m_direction_ix++;
		if(m_direction_ix >= m_directions_cnt)
			m_direction_ix = 0;
		
		// The newest point sits at the emitter.
		m_direction_list[m_direction_ix] = linked_transform.position;
		
		m_player_prev_rel_pos_x = player_rel_pos;
		
		RaycastHit hit = new RaycastHit();
		
		Vector3 diff;
		Vector3 prev_hit_pos = Vector3.zero;

		Vector3 temp 		= Vector3.zero;
		Vector3 temp_prev;
		
		
		float length;
		
		
		// This frame's world-space push, 200*deltaTime along local x and z, weighted by
		// direction_weight.
		Vector3 dir = linked_transform.TransformDirection(Vector3.Scale(200.0f*Time.deltaTime*new Vector3(
		1,0,1),direction_weight));
		
		for(ix=0;ix<m_directions_cnt;ix++)
		{

			ix1 = m_direction_ix - ix;
			if(ix1 < 0)
				ix1 += m_directions_cnt;
			
			ix2 = ix1 - 1;
			if(ix2 < 0)
				ix2 = m_directions_cnt - 1;
			
			// Over one loop every slot is advanced exactly once. The newest is advanced last,
			// after it has been drawn at the emitter.
			m_direction_list[ix2] = m_direction_list[ix2] + dir;

			temp_prev = m_direction_list[ix2];
			temp = m_direction_list[ix1];
			
			if(ix == 0)
			{
				prev_hit_pos = temp;
			}
			else if(ix%3 == 0)
			{
				// World-space ray from the current point back to the point sampled three steps
				// earlier.
				diff = prev_hit_pos - temp;
				prev_hit_pos = temp;
				
				length = diff.magnitude;
				
				if(length > 0)
				{
					diff /= length;
					
					if(Physics.Raycast(temp,diff,out hit,length,PlayerSpecialWeaponLightning.s_lighting_layer_mask))
					{
						if(explosion_hit)
							explosion_hit.OnExplosion(hit.point);
					
						// There is no per-frame deduplication, so one object can take damage from
						// several segments.
						hit.collider.gameObject.SendMessage("OnDamage",damage*Time.deltaTime,SendMessageOptions.DontRequireReceiver);
					}
				}
			} 
			
			
			if(line_renderer)
				line_renderer.SetPosition(ix,temp);
		}	
	}
	
	public virtual void OnSetSuperDamagePerSecond (float _super_damage_per_second)
	{
		damage = _super_damage_per_second;
	}
} 
