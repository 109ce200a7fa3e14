/*
 * Each frame this draws a laser beam along the object's forward axis and damages the first object
 * it reaches. The nearest hit comes from a centre ray plus pairs of side rays, or from
 * DamageProjector when damage_projection is set. The hit sets the beam length, which then drives
 * the line renderer, the end marker, the hit explosion and the texture scale. Start must run
 * before LateUpdate, because it caches the line renderer, the transform, the material and the
 * side-ray spacing.
 */
using UnityEngine;

[System.Serializable]
public class WeaponLaser : MonoBehaviour
{
	/// <summary>
	/// Maximum reach of the beam, and also the reference length that the texture scaling divides
	/// by.
	/// </summary>
	public float		   laser_length = 150.0f;
	public Transform       laser_end_transform;
    public ExplosionBase   explosion_hit;
	public float		   damage = 1.0f;
	public ScaleMaterialUVType	scale_material_uv = ScaleMaterialUVType.SM_None;
	public float		   laser_width = 1.0f;
	/// <summary>
	/// A value of 1 casts only the centre ray. Each extra count adds a pair of rays offset by
	/// ±m_ray_shift*ri along the right axis.
	/// </summary>
	public int			   raycast_count=1;
	public LayerMask	   collision_mask = 4608; // 4096+512
	public DamageProjectionType	damage_projection = DamageProjectionType.DPT_NONE;
	public bool			   stop_on_player_height = false;
	public Transform	   direction_transform;
	/// <summary>
	/// Added to the final length in every mode, whether or not anything was hit.
	/// </summary>
	public float		   add_hit_distance;
	/// <summary>
	/// Added only to the starting length, so it lasts only while no hit or projection result
	/// replaces actual_laser_length.
	/// </summary>
	public float		   add_no_hit_distance = 0;
	
	private Transform m_transform;
	
	// Scale texture
	private Material   m_material;
	/// <summary>
	/// Stays (1,1) unless UV scaling is enabled, in which case Start reads it from the material.
	/// </summary>
	private Vector2 m_orig_uv_scale = new Vector2(1,1);
	
	private LineRenderer m_line_renderer;
	
	private	float	m_prev_distance_to_hit;
	/// <summary>
	/// Example: laser_width 1 and raycast_count 3 give 0.25, so the rays sit at 0, ±0.25 and ±0.5,
	/// and the outer pair marks the beam's full width.
	/// </summary>
	private	float	m_ray_shift;
	
	/// <summary>
	/// Shared by every WeaponLaser instance. Each LateUpdate rewrites the fields before reading
	/// them.
	/// </summary>
	[System.NonSerialized]
	static private Ray	s_dp_ray;
	
	[System.NonSerialized]
	static private DamageProjectorInfo	s_damage_proj_info = new DamageProjectorInfo();
	
	public virtual void Start ()
	{
        // Create explosion
        explosion_hit = ExplosionBase.CreatePrefabInstance(explosion_hit);
		
		// Start needs a LineRenderer on the same object, because it uses the component straight
		// away.
		m_line_renderer = (LineRenderer)GetComponent(typeof(LineRenderer));
		m_transform		= this.gameObject.transform;
		
		m_line_renderer.SetVertexCount(2);
		
		m_line_renderer.SetPosition( 0, new Vector3(0,0,0        ) );
		m_line_renderer.SetPosition( 1, new Vector3(0,0,laser_length) );
		
		if(scale_material_uv != ScaleMaterialUVType.SM_None)
		{
			// Unity's renderer.material gives this object its own material instance, so changing
			// the texture scale leaves other objects unaffected.
			m_material = renderer.material;
			m_orig_uv_scale = m_material.mainTextureScale;
		}
		
		// The guard skips the division when there is a single ray, where the divisor would be
		// zero.
		if(raycast_count > 1)
			m_ray_shift = laser_width*0.5f/(float)(raycast_count-1);
		
		if(damage_projection == DamageProjectionType.DPT_GRAPHICS)
		{
			// The DPT_GRAPHICS branch of LateUpdate writes world positions into the line.
			m_line_renderer.useWorldSpace = true;
		}
	}
	public virtual void OnEnable ()
	{
		m_prev_distance_to_hit = 0;
	}
	
	public virtual void LateUpdate () 
	{
		if(direction_transform)
		{
			// Copying the forward axis makes the beam and all rays follow direction_transform.
			m_transform.forward = direction_transform.forward;
		}
				
		float cur_laser_length = laser_length;
		float enter;
		// The beam is cut where it meets player_controller.s_player_plane. If the ray misses the
		// plane, end_pos stays at the origin and the length falls to its minimum of 1.
		if(stop_on_player_height) 
		{
			Vector3	end_pos = m_transform.position;
			
			s_dp_ray.origin	   = m_transform.position;
			s_dp_ray.direction = m_transform.forward;
			
			if(player_controller.s_player_plane.Raycast(s_dp_ray,out enter))
			{
				end_pos = s_dp_ray.GetPoint(enter);
			}	
			
			cur_laser_length = Mathf.Max(Vector3.Distance(m_transform.position,end_pos),1.0f);
		}
		
		float actual_laser_length = cur_laser_length + add_no_hit_distance;
		
		RaycastHit hit = new RaycastHit();
		
		// Stays 1 unless DPT_GRAPHICS sets it to cur_laser_length divided by the projected length.
		// Example: 100/50 gives 2. It feeds the texture scaling.
		float   temp_hit_distance_to_target = 1.0f;
		
		GameObject	target_object = null;
		
		bool  bHit = false;
		// Only the first pass uses the chosen mode. Later passes cast side pairs, and a side hit
		// is kept if nothing was hit yet or it is nearer.
		for(int ri = 0;ri < raycast_count;ri++)
		{
			if(ri == 0)
			{
				if(damage_projection == DamageProjectionType.DPT_DAMAGE)
				{
					s_damage_proj_info.start_pos = m_transform.position;
					s_damage_proj_info.end_pos	 = m_transform.position + m_transform.forward*cur_laser_length;
					
					bHit = DamageProjector.DamageProjectRaycast(s_damage_proj_info,collision_mask);
				}
				else if(damage_projection == DamageProjectionType.DPT_GRAPHICS)
				{
					s_damage_proj_info.start_pos = m_transform.position;
					s_damage_proj_info.end_pos	 = m_transform.position + m_transform.forward*cur_laser_length;
					
					bHit = DamageProjector.DamageProjectRaycast(s_damage_proj_info,collision_mask);
					
					// The length comes from end_pos as DamageProjectRaycast leaves it.
					actual_laser_length = Vector3.Distance(s_damage_proj_info.end_pos,s_damage_proj_info.start_pos);
					if(actual_laser_length > 0)
						temp_hit_distance_to_target = cur_laser_length/actual_laser_length;
				}
				else
				if(Physics.Raycast(m_transform.position,m_transform.forward,out hit,cur_laser_length,collision_mask))
				{
					bHit = true;
		
					actual_laser_length = hit.distance;
					target_object	   = hit.collider.gameObject;
				}
			}
			else
			{
				Vector3 dir = m_ray_shift*ri*m_transform.right;
				
				if(Physics.Raycast(m_transform.position+dir,m_transform.forward,out hit,cur_laser_length,collision_mask))
					if(!bHit || hit.distance < actual_laser_length)
				{
					bHit = true;
					actual_laser_length = hit.distance;
					target_object	   = hit.collider.gameObject;
				}
				
				if(Physics.Raycast(m_transform.position-dir,m_transform.forward,out hit,cur_laser_length,collision_mask))
					if(!bHit || hit.distance < actual_laser_length)
				{
					bHit = true;
					actual_laser_length = hit.distance;
					target_object	   = hit.collider.gameObject;
				}
			}
		}
		
		if(bHit)
		{
			if(damage_projection == DamageProjectionType.DPT_DAMAGE)
			{	
				// The length becomes the distance from the emitter to where the camera-to-target
				// ray crosses a plane through the emitter with normal m_transform.up. If that ray
				// misses the plane, the earlier length stays.
				Plane	target_plane = new Plane();
				target_plane.SetNormalAndPosition(m_transform.up,m_transform.position);
				
				// We need use camera position to skip plane effect
				s_dp_ray.origin = camera_movement.s_camera_pos;
				
				s_dp_ray.direction = s_damage_proj_info.raycast_hit.transform.position - camera_movement.s_camera_pos;
				
				if(target_plane.Raycast(s_dp_ray,out enter))
					actual_laser_length = (s_dp_ray.GetPoint(enter) - m_transform.position).magnitude;
				
				target_object = s_damage_proj_info.raycast_hit.collider.gameObject;
			}
			else if(damage_projection == DamageProjectionType.DPT_GRAPHICS)
			{
				actual_laser_length = s_damage_proj_info.raycast_hit.distance;
				target_object = s_damage_proj_info.raycast_hit.collider.gameObject;
			}
		
			if(target_object)
				target_object.SendMessage("OnDamage",damage*Time.deltaTime,SendMessageOptions.DontRequireReceiver);
		}
		
		actual_laser_length += add_hit_distance;
		
		float temp = actual_laser_length;
	
		m_prev_distance_to_hit = temp;

		Vector3 hit_pos = Vector3.zero;
		
		if(damage_projection == DamageProjectionType.DPT_GRAPHICS)
		{
			m_line_renderer.SetPosition(0,s_damage_proj_info.start_pos);
			// World-space end point along the projected direction, in the same space the line uses
			// in this mode.
			hit_pos = s_damage_proj_info.start_pos + actual_laser_length * (s_damage_proj_info.end_pos - s_damage_proj_info.start_pos).normalized;
			
			m_line_renderer.SetPosition(1,hit_pos);
		}
		else
		{
			
			// Local space: the beam runs along local z from the object's origin.
			m_line_renderer.SetPosition(0,new Vector3(0,0,0));
			m_line_renderer.SetPosition(1,new Vector3(0,0,actual_laser_length));
		}
		
		if(laser_end_transform)
		{	
			if(damage_projection == DamageProjectionType.DPT_GRAPHICS)
				laser_end_transform.position = hit_pos;
			else
				laser_end_transform.localPosition = new Vector3(0,0,actual_laser_length);
			
			if(bHit && explosion_hit)
				explosion_hit.OnExplosion(laser_end_transform.position);
		}
		if(scale_material_uv != ScaleMaterialUVType.SM_None)
		{
			if(scale_material_uv == ScaleMaterialUVType.SM_U)
			{
				// Example: original x scale 2, actual length 75, laser_length 150 and factor 1
				// give 1. Tiling stays in proportion to the visible length. SM_U scales x; any
				// other mode scales y.
				float value = m_orig_uv_scale.x*actual_laser_length*temp_hit_distance_to_target/laser_length;
				
				Vector2 scale = m_material.mainTextureScale;
				scale.x = value;
				m_material.mainTextureScale = scale;
			}
			else
			{
				float value = m_orig_uv_scale.y*actual_laser_length*temp_hit_distance_to_target/laser_length;
				Vector2 scale = m_material.mainTextureScale;
				scale.y = value;
				m_material.mainTextureScale = scale;
			}
		}
	}
	
	public virtual void OnSetSuperDamagePerSecond (float _super_damage_per_second)
	{
		// Replaces the per-second damage outright rather than adding to it.
		damage = _super_damage_per_second;
	}
} 
