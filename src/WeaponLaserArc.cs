/*
 * Draws a lightning arc trailing from linked_transform as a 75-point polyline. A ring buffer holds
 * one step vector per frame. The newest step bends sideways by how far the player, or
 * linked_transform, moved horizontally. Summing the steps from newest to oldest gives local
 * offsets, which are turned into world points. On every third point a ray is cast back toward the
 * previous sample, and each distinct hit object is damaged once per frame. InitWeapon must run
 * first, or LateUpdate does nothing.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLaserArc : MonoBehaviour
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
	/// Zero means not initialised; InitWeapon sets it to 75 once.
	/// </summary>
	private int		m_directions_cnt;
	/// <summary>
	/// Ring buffer of per-frame step vectors; m_direction_ix points at the newest.
	/// </summary>
	private Vector3[] m_direction_list;
	private int		m_direction_ix;
	
	private Transform m_transform;
	
	/// <summary>
	/// With use_player_movement, this is screen x mapped to about -45..45. Example: three quarters
	/// of the screen width gives (0.75-0.5)*90 = 22.5.
	/// </summary>
	private float m_player_prev_rel_pos_x;
			
	private Vector3[] m_childs_pos  = new Vector3[10];
	private float m_sample_dist = 1;
	private Vector3 m_moved_dist = Vector3.zero;

	/// <summary>
	/// Objects already damaged this frame; the count restarts at zero every LateUpdate.
	/// </summary>
	private Transform[]	m_hit_enemies = new Transform[20];

	public virtual void Start ()
	{
        // Create explosion
        explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		
		InitWeapon();
	}
	
	public virtual void OnEnable ()
	{
		InitWeapon();
		
			
		// Every step starts as a straight forward step of about 3.33 units, so a newly enabled arc
		// begins straight.
		Vector3 dir = Vector3.forward*200.0f/(float)60;
		
		int i;
		for(i = 0;i < m_directions_cnt;i++)
		{
			m_direction_list[i] = dir;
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
			m_directions_cnt = 75;
			
			if(m_directions_cnt != 0)
				m_direction_list = new Vector3[m_directions_cnt];
			if(line_renderer)
				line_renderer.SetVertexCount(m_directions_cnt);
			m_transform		= this.gameObject.transform;
			// The arc always starts at the linked transform's position.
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
			player_rel_pos = 2*Mathf.Sin(4*Time.timeSinceLevelLoad);
		
		// Eases toward twice the frame's horizontal change, clamped to ±1, at rate deltaTime*10.
		// Example: a change of 0.25 gives a target of 0.5.
		m_moved_dist = Vector3.Lerp(m_moved_dist,new Vector3(Mathf.Clamp(2*(player_rel_pos - m_player_prev_rel_pos_x),-1,1),0,0),Time.deltaTime*10);

		m_direction_ix++;
		if(m_direction_ix >= m_directions_cnt)
			m_direction_ix = 0;
		
		// The newest step is 200*deltaTime forward plus that much times moved_dist sideways,
		// scaled per axis by direction_weight. Example: deltaTime 0.02 gives 4 units of z.
		m_direction_list[m_direction_ix] = Vector3.Scale(200*Time.deltaTime*new Vector3(m_moved_dist.x,0,1),direction_weight);
		
		
		m_player_prev_rel_pos_x = player_rel_pos;
		
		RaycastHit hit = new RaycastHit();
		
		Vector3 temp_prev = Vector3.zero;
		Vector3 temp;
		
		Vector3 diff;
		Vector3 prev_hit_pos = Vector3.zero;
		Vector3 hit_pos = Vector3.zero;
		
		float length;
		
		Transform transform_hit = null;
		int ri;
		
		int hit_enemies_cnt = 0;
		// Once the summed z reaches 350, hit_pos stops updating, so the remaining vertices repeat
		// the last point.
		for(ix=0;ix<m_directions_cnt;ix++)
		{
			if(temp_prev.z < 350)
			{
				
			ix1 = m_direction_ix - ix;
			if(ix1 < 0)
				ix1 += m_directions_cnt;
			
			ix2 = ix1 - 1;
			if(ix2 < 0)
				ix2 = m_directions_cnt - 1;
				
			temp = temp_prev;
			temp_prev += m_direction_list[ix1];
			
			if(root_transform)
			{
				// The offset is rotated by root_transform but anchored at linked_transform's
				// position.
				hit_pos = root_transform.TransformPoint(temp);
				hit_pos += linked_transform.position - root_transform.position;
			}
			else
				hit_pos = linked_transform.TransformPoint(temp);
			

				
			if(ix == 0)
			{
				prev_hit_pos = temp;
			}
			else if(ix%3 == 0)
			{
				// The ray runs from the current point back toward the previous sampled point. The
				// direction is taken in local space and turned to world space by linked_transform.
				diff = prev_hit_pos - temp_prev;
				prev_hit_pos = temp_prev;
				
				length = diff.magnitude;
				
				if(length > 0)
				{
					diff /= length;
					diff = linked_transform.TransformDirection(diff);
					
						if(Physics.Raycast(hit_pos,diff,out hit,length,PlayerSpecialWeaponLightning.s_lighting_layer_mask))
					{
						if(hit.collider.gameObject.layer == 12) // Enemy parts
							transform_hit = hit.collider.transform.parent;
						else
							transform_hit = hit.collider.transform;
						
						// Linear scan so each object is damaged at most once per frame.
						for(ri = 0;ri < hit_enemies_cnt;ri++)
						{
							if(m_hit_enemies[ri] == transform_hit)
							{					
								transform_hit = null;
								break;
							}
						}
						
						if(transform_hit)
						{
							// The cap keeps writes inside the 20-slot array.
							if(hit_enemies_cnt < 20)
							{
								m_hit_enemies[hit_enemies_cnt] = transform_hit;
								hit_enemies_cnt++;
							}
							
							if(explosion_hit)
								explosion_hit.OnExplosion(hit.point);
							
							// Damage goes to the collider's own object, even when the parent was
							// the one recorded.
							hit.collider.gameObject.SendMessage("OnDamage",damage*Time.deltaTime,SendMessageOptions.DontRequireReceiver);
						}
					}
				}
			} 
			
			}
			
			if(line_renderer)
				line_renderer.SetPosition(ix,hit_pos);
		}	
	}
	
	public virtual void OnSetSuperDamagePerSecond (float _super_damage_per_second)
	{
		damage = _super_damage_per_second;
	}
} 
