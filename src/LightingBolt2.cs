/*
 * Stretches and rotates a bolt from its own position to the target on every late update, then
 * raycasts along that segment once a countdown reaches zero. On a hit it plays an explosion at the
 * hit object and sends it OnDamage. The countdown starts at first_damage_delay and is reset to
 * damage_delay only on a hit, so with nothing in the way the ray is cast every frame. With
 * test_weapon set, the target is first moved by casting a screen point onto the player plane, and
 * Z cycles through five ways of choosing that point.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class	LightingBolt2 : MonoBehaviour
{
	//--------------------------------------------------------------
	// public
	public	Transform		target;
	public	float			damage					= 1;
	public	float			damage_delay			= 1;
	public	float			first_damage_delay		= 1;
	public	ExplosionBase	explosion_hit;
	public	DamageProjectionType	damage_projection	= DamageProjectionType.DPT_NONE;
	public	float			scale_ratio				= 0.0054f;
	public	LayerMask		collision_mask			= 1024;
	public	bool			test_weapon	= false;
	public	Vector3			test_weapon_offset_mul	= Vector3.zero;

	//--------------------------------------------------------------
	// private
	private	Transform		m_transform;
	private	float			m_damage_timer;
	
	//--------------------------------------------------------------
	[NonSerialized]
	static	DamageProjectorInfo	s_damage_proj_info = new DamageProjectorInfo();

	//--------------------------------------------------------------
	public virtual void Awake()
	{
		m_transform	= transform;
	}	

	//--------------------------------------------------------------
	public virtual void Start ()
	{
		m_damage_timer	= first_damage_delay;
		// Replaces the prefab reference with an instance, so later OnExplosion calls go to that
		// instance.
		explosion_hit	= (ExplosionBase)ExplosionBase.CreatePrefabInstance(explosion_hit);
	}
	
	//--------------------------------------------------------------
	// Update is called once per frame
	int	m_test_mode = 0;
	public virtual void LateUpdate ()
	{
		// set target pos for testing weapon
		if( target && test_weapon ) {
			// Cycles through modes 0 to 4 and wraps back to 0.
			if( Input.GetKeyDown(KeyCode.Z) ) {	m_test_mode++;	if( m_test_mode > 4 )	m_test_mode = 0;
				Debug.Log( "Discharge Weapon Test Mode: " + m_test_mode );
			}

			Vector3	w_half_src_screen = new Vector3( PlatformUtils.GetScreenWidth() * 0.5f, PlatformUtils.GetScreenHeight() * 0.5f, 0 );
			Vector3	w_test_src_screen = player_controller.s_instance.GetScreenPos();

			if( m_test_mode == 0 ) {	// calc back symmetry
				// Mirrors the player through the screen centre; e.g. on 1024x768 the half is
				// (512,384), and a player at (600,400) gives (424,368).
				w_test_src_screen = w_half_src_screen - (w_test_src_screen - w_half_src_screen);
			}
			// The multiplier's x and z map -1..1 onto the screen; e.g. x = 0.5 on a 1024-wide
			// screen gives 768.
			if( m_test_mode == 1	)	w_test_src_screen	= new Vector3( test_weapon_offset_mul.x * w_half_src_screen.x + w_half_src_screen.x, test_weapon_offset_mul.z * w_half_src_screen.y + w_half_src_screen.y, 0 );
			if( m_test_mode == 2	)	w_test_src_screen	= new Vector3( test_weapon_offset_mul.x * w_half_src_screen.x + w_half_src_screen.x, w_test_src_screen.y, 0 );
			// Raises the point by 40% of half the height, clamped to the screen height.
			if( m_test_mode == 3	)	w_test_src_screen	= new Vector3( test_weapon_offset_mul.x * w_half_src_screen.x + w_half_src_screen.x, Mathf.Clamp( w_test_src_screen.y + w_half_src_screen.y * 0.4f,0,w_half_src_screen.y*2 ), 0 );
			if( m_test_mode == 4	)	w_test_src_screen	= new Vector3( test_weapon_offset_mul.x * w_half_src_screen.x + w_half_src_screen.x, w_half_src_screen.y - (w_test_src_screen.y - w_half_src_screen.y), 0 );
			
			var w_ray	= camera_movement.s_camera.ScreenPointToRay( w_test_src_screen );
			float w_dist= 0;
			// The target moves only if the ray meets the player plane.
			if(	player_controller.s_player_plane.Raycast( w_ray, out w_dist ) )
				target.position	= w_ray.GetPoint( w_dist );
		}
		// raycast for detecting obstacle
		if( ! target )	return;
		Vector3	w_part_vec		= target.position - m_transform.position;
		float	w_orig_dist		= w_part_vec.magnitude;
		Vector3	w_dir			= w_part_vec.normalized;
		
		// Skips rotating and scaling when the target is almost on top of the bolt, which would
		// give an unreliable direction.
		if( w_orig_dist > 0.1f )
		{
			// rotate particle
			m_transform.right		= w_dir;
			Vector3	w_scale			= m_transform.localScale;
			// The bolt's length follows the distance; e.g. 100 units * 0.0054 gives an x scale of
			// 0.54.
			w_scale.x				= w_orig_dist * scale_ratio;
			m_transform.localScale	= w_scale;
		}

		m_damage_timer = Mathf.Max( 0, m_damage_timer - Time.deltaTime );

		// No hit test until the countdown reaches exactly zero, which the clamp above guarantees.
		if( m_damage_timer != 0 )	return;

		// bullet hit effect
		bool			w_raycast_hit	= false;
		GameObject		w_hit_target	= null;
		if( damage_projection == DamageProjectionType.DPT_DAMAGE ){
			s_damage_proj_info.start_pos	= m_transform.position;
			s_damage_proj_info.end_pos		= m_transform.position + w_dir * w_orig_dist;
			if( DamageProjector.DamageProjectRaycast( s_damage_proj_info, collision_mask ) )
				w_hit_target = s_damage_proj_info.raycast_hit.collider.gameObject;

		}
		else{
			RaycastHit	w_raycast_hit1 = new RaycastHit();
			if ( Physics.Raycast( m_transform.position, w_dir, out w_raycast_hit1, w_orig_dist, collision_mask ) )
				w_hit_target = w_raycast_hit1.collider.gameObject;
		}
		
		if( w_hit_target ) {
			m_damage_timer	= damage_delay;
			
			if( explosion_hit	)	explosion_hit.OnExplosion( w_hit_target.transform.position );
			// With a zero delay a hit can land every frame, so damage is scaled by deltaTime and
			// acts as damage per second.
			w_hit_target.SendMessage("OnDamage", damage_delay == 0 ? damage * Time.deltaTime : damage, SendMessageOptions.DontRequireReceiver );
		}
	}
	
	//----------- End of LateUpdate -------------
}
