/*
 * Draws a laser arc trailing from linked_transform and damages what it crosses. Each frame
 * LateUpdate writes the anchor's position, in root_transform's local space, into a 60-slot ring
 * buffer, moves every stored point forward in z and sideways in x, and draws the points through
 * line_renderer. Every fifth point it raycasts from the previous sampled point. InitWeapon must
 * have run before LateUpdate does any work.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLaserArc2 : MonoBehaviour
{
	public Transform       linked_transform;
	public GameObject	   particle_explosion;
    public ExplosionBase   explosion_hit;
	public float		   damage = 1.0f;
	public LineRenderer	   line_renderer;
	public bool			   use_player_movement = true;
	public Transform	   root_transform;
	public Vector3		   direction_weight = new Vector3(1,0,1);
	public LaserArc2MovementType movement_type = LaserArc2MovementType.LINEAR;
	
	private int		m_directions_cnt;
	private Vector3[] m_direction_list;
	private int		m_direction_ix;
	private Transform m_transform;
	private Vector3 m_player_prev_rel_pos = Vector3.zero;

	public virtual void Start ()
	{
        // Create explosion
        explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		
		// Runs once per instance. Dividing by 350 makes the y weight relative to the 0..350 z
		// range; a weight of 1 doubles the drift at z 350.
		direction_weight.y /= 350.0f;
		InitWeapon();
	}
	
	public virtual void OnEnable ()
	{
		InitWeapon();
		// Every slot starts at the same local point (0, 0, 200/60), about 3.33 ahead, so the arc
		// starts collapsed.
		Vector3 dir = Vector3.forward*200.0f/(float)60;
		
		int i;
		for(i = 0;i < m_directions_cnt;i++)
		{
			m_direction_list[i] = dir;
		}
		
		m_direction_ix = 0;
		
		// Maps the player's screen x from 0..Screen.width to -45..45; a player at the screen
		// centre gives 0.
		if(use_player_movement) // Relative player pos
			m_player_prev_rel_pos.x  = (player_controller.GetPlayer(m_transform).GetScreenPos().x/(float)Screen.width - 0.5f)*90.0f;
		else
			m_player_prev_rel_pos.x = linked_transform.position.x;
	}
	
	public virtual void InitWeapon ()
	{
		// A count of 0 marks the component as not yet set up, so the body runs once even though
		// both OnEnable and Start call it.
		if(m_directions_cnt == 0)
		{
			m_directions_cnt = 60;
			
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

		// The index moves forward and the newest point overwrites the oldest slot; after slot 59
		// it wraps to 0.
		m_direction_ix++;
		if(m_direction_ix >= m_directions_cnt)
			m_direction_ix = 0;
		
		m_direction_list[m_direction_ix] = root_transform.InverseTransformPoint(linked_transform.position);
		
		m_player_prev_rel_pos.x = player_rel_pos;
		
		RaycastHit hit = new RaycastHit();
		
		Vector3 temp_prev = Vector3.zero;
		
		Vector3 diff;
		Vector3 prev_hit_pos = Vector3.zero;
		Vector3 hit_pos = Vector3.zero;
		
		float length;
		
		// Every stored point advances this far in z per frame.
		float z_scale = direction_weight.z*200.0f*Time.deltaTime;
		float mult;
		// LINEAR drift scales with the newest point's x; the other mode drifts at a constant rate.
		if(movement_type == LaserArc2MovementType.LINEAR)
			mult = m_direction_list[m_direction_ix].x*direction_weight.x*Time.deltaTime;
		else
			mult = direction_weight.x*Time.deltaTime;
		
		float partial;
		for(ix=0;ix<m_directions_cnt;ix++)
		{
			// Once a point at z 350 or more has been read, the rest are neither moved nor tested,
			// and their vertices repeat the last hit_pos.
			if(temp_prev.z < 350)
			{
				
			// Walks from the newest point back to the oldest; with m_direction_ix 2 and ix 5, ix1
			// wraps to -3 + 60 = 57.
			ix1 = m_direction_ix - ix;
			if(ix1 < 0)
				ix1 += m_directions_cnt;
			
			ix2 = ix1 - 1;
			if(ix2 < 0)
				ix2 = m_directions_cnt - 1;
				
			temp_prev = m_direction_list[ix1];

			// The vertex uses the point's position from before this frame's move.
			hit_pos = root_transform.TransformPoint(temp_prev);
				
			m_direction_list[ix1].z += z_scale;
			// With direction_weight.y at 1 (1/350 after Start), a point at z 350 moves twice as
			// far as one at z 0.
			partial = (1 + direction_weight.y*m_direction_list[ix1].z)*mult;
			
			
			// In LINEAR mode the step is proportional to x itself, so x grows geometrically. The
			// clamp to ±1000 bounds it.
			m_direction_list[ix1].x += movement_type == LaserArc2MovementType.LINEAR ? m_direction_list[ix1].x*partial : partial;
			m_direction_list[ix1].x = Mathf.Clamp(m_direction_list[ix1].x,-1000,1000);
			
			if(ix == 0)
			{
				prev_hit_pos = hit_pos;
			}
			else if(ix%5 == 0)
			{
				diff = hit_pos - prev_hit_pos;
				
				length = diff.magnitude;
				
				if(length > 0)
				{
					diff /= length;
					// Casts only across the stretch between the two sampled points, using the unit
					// direction and the stretch's length.
					if(Physics.Raycast(prev_hit_pos,diff,out hit,length,PlayerSpecialWeaponLightning.s_lighting_layer_mask))
					{
						if(explosion_hit)
							explosion_hit.OnExplosion(hit.collider.transform.position);
					
						// damage is a rate per second, so each frame deals damage times deltaTime.
						hit.collider.gameObject.SendMessage("OnDamage",damage*Time.deltaTime,SendMessageOptions.DontRequireReceiver);
					}
				}
				
				prev_hit_pos = hit_pos;
			} 
			}

			// line_renderer must be assigned for this component.
			line_renderer.SetPosition(ix,hit_pos);
		}	
	}
	
	public virtual void OnSetSuperDamagePerSecond (float _super_damage_per_second)
	{
		damage = _super_damage_per_second;
	}
} 
