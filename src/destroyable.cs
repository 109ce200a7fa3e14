using UnityEngine;
using System.Collections;

/// <summary>
/// Keeps health and destruction state per spawn. OnSpawn resets it for reuse, so flags set on
/// destruction must also be cleared there.
/// </summary>
[System.Serializable]
public class destroyable : MonoBehaviour 
{
    public Material material_hit;
    public Material material_destroyed;
    public Material material_burned;
    public Material material_spawn;				// use if is spawn appear
	
	public Renderer mesh_renderer;
	public Renderer[] mesh_renderer_list;			// must be disabled !! or other gameobject
	
	public Mesh mesh_destroyed;
	public Renderer shadow_renderer;
	
    public float 	health = 100.0f;				// max health
	public bool		is_destroyable = true;			// can be destroyed at all ?
	public bool 	is_vulnerable = true;			// can get hit at all (damage not allowed)
	
	// must be the root object in case there are physical childs
	public bool		is_plane = false;				// use plane physics ?
	public bool		physical_self = false;			// is physic
	public bool		physical_childs = false;		// only childs with physic 
	// for plane
	public bool 	physic_use_speed = false;		// take plane speed
	public float 	physic_speed_ratio = 1.0f;
	public float 	physic_fall_force = 0.0f;		// falling force
	public float 	physic_torque_min = 0.0f;		// random torque
	public float 	physic_torque_max = 0.0f;
	public float 	physic_explosion_force = 0.0f;	// explode after falling
	public float 	physic_explosion_upwards = 0.0f;//  -- " --
	public float    physic_mass = 1.0f;
	public bool     physic_detach_joint = false;	// remove joint regarding physics
	
	// damage
	public float 	take_player_health = 0.0f;		// take player health of his own on touch
	public float    collision_take_health = 0.0f;   // decrease life on touch
	public bool     explode_on_player_pos = false;  // always create explosion at player position
	
	// explosion
	public ExplosionBase           explosion;
    public ExplosionBase           explosion_damage;
    public eExplosionSetType       explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;
    public eExplosionSetType       explosion_damage_type = eExplosionSetType.EXPLOSION_SET_NONE;

    // spawn explosion
    public ExplosionBase           explosion_spawn = null;
    
    public float                   alpha_decline_time = 0.0f;
    public bool                    alpha_decline_tree = false;          // don't have the same material as generic buildings
    public bool                    alpha_decline_tent = false;          // tents
    public bool                    alpha_decline_by_damage = false;     // boss damage
    
	// bonus on destroy
	public eBonusType	 bonus_type = eBonusType.BONUS_NONE;
    
    // if is spawned from behing (spawn - destroy)
    public bool                    on_spawned_destroyed = false;
    
    // special flags
	public bool	  deactivate_on_destroy = false;				// deactivate gameobject (deactivatemy) after player destroyed
	public bool	  deactivate_on_destroy_recursive = false;
	public bool	  deactivate_on_destroy_collider = false;		// deactivate only collider if deactivate on destroy
	
	
	// reflect damage
	public GameObject[] reflect_damage_list = new GameObject[] {};
	
	// call a message after destroy and path destroy
	public GameObject[]	on_path_destroy = new GameObject[] {};
	
	// physical child list
	public GameObject[] physical_child_list = new GameObject[] {};
	public bool			physical_childs_detach = false;		// detach physical childs before physics
	
	// enemy counting 
	public eEnemyType   enemy_type = eEnemyType.NONE;
	
	// notify destroyed counter
    public destroyed_counter2 notify_destroyed_counter = null;
    
	// undestroyable / invulnerable
	public float  undestroyable_time = 0.0f;				// seconds of sleep after player damage (undestroyable)
	public float  invulnerable_time = 0.0f;					// time befor been hitable again
	
	// register_to_enemies
	public bool   register_to_enemies = true;               // register to enemies manager
	
	// health hud offset
	public float  health_hud_offset = 0.0f;
	
	// privates    
    private Material       m_shared_material = null;
    private Material       m_shared_shadow_material = null;
    
    private GameObject[]   m_notify_on_destroy_list = null;
    
    private bool   m_destroyed = false;
    private Transform m_transform = null;
	private bool   m_vulnerable = true;						// last setting
	private bool   m_destroyable = true;					// last setting 
	
	private FallingPartRoots m_falling_part_roots = null;
	private SplineControllerEx m_spline_controller_ex = null;
	private ai_controller_spline m_ai_controller_spline = null;
	
	private bool m_is_physical = false;
	private float m_start_health = 0;
	private float m_health = 0;
	
	private attack_spline m_spawner = null;

	private bool m_inside_material_change = false;
	private bool m_inside_spawn_material_change = false;
	
	private float m_destroy_dist = 300;
	private int   m_orig_layer = 1;
	
	private float  m_boss_damage_mp = 1.0f;
	private float  m_boss_bomb_damage_mp = 1.0f;
	
	private bool   m_inside_undestroyable_coroutine = false;
	private bool   m_inside_invulnerable_coroutine = false;
	
	/// <summary>
	/// Static scratch values shared by all instances, valid only within one OnDamage call.
	/// </summary>
	private static float s_final_damage = 0;
	private ExplosionVolumetric m_last_explosion_volumetric = null;		// alpha decline tent
	
	static Vector3  s_view_pos = Vector3.zero;
	
	static public Color s_color_destroyed = new Color(0.1254902f, 0.1254902f, 0.1254902f, 1.0f);
	

	// Use this for initialization
	virtual public void Awake() 
	{
        // mesh renderer?
        if(mesh_renderer == null)
        {
            // Falls back to this object's own MeshRenderer only when no renderer list is given.
            if(mesh_renderer_list == null || mesh_renderer_list.Length == 0)
                mesh_renderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
        }
            
        if(mesh_renderer != null)
		    m_shared_material = mesh_renderer.sharedMaterial;
        
		// shadow renderer
		if(shadow_renderer)
			m_shared_shadow_material = shadow_renderer.sharedMaterial;
		
		m_destroyed = false;
		m_transform = transform;
        m_spline_controller_ex = ((SplineControllerEx)GetComponent(typeof(SplineControllerEx)));
        m_ai_controller_spline = ((ai_controller_spline)GetComponent(typeof(ai_controller_spline)));
        
        m_is_physical = false;
        
        CalcHealth();
        
		m_vulnerable = is_vulnerable;
		m_destroyable = is_destroyable;
		
        // create prefab instance if the explosion is a prefab
        explosion = ExplosionBase.CreatePrefabInstance(explosion);
        explosion_damage = ExplosionBase.CreatePrefabInstance(explosion_damage);
        explosion_spawn = ExplosionBase.CreatePrefabInstance(explosion_spawn);
        
        // A configured explosion set replaces the explosion that was instanced above.
        if(explosion_type != eExplosionSetType.EXPLOSION_SET_NONE)
       		explosion = ExplosionSetList.GetExplosionSet(explosion_type).explosion_ground;
       	if(explosion_damage_type != eExplosionSetType.EXPLOSION_SET_NONE)
       		explosion_damage = ExplosionSetList.GetExplosionSet(explosion_damage_type).explosion_ground;
       
       // setup notify list
       if(register_to_enemies)
            m_notify_on_destroy_list = new GameObject[5];
       
        // get falling parts component - attention in case of spawned it has to be copied from the container
        m_falling_part_roots = ((FallingPartRoots)GetComponent(typeof(FallingPartRoots)));
        
       if(m_falling_part_roots)
            m_falling_part_roots.Init(this, ExplosionSetList.GetExplosionSet(explosion_type));
            
        // save orig layer
        m_orig_layer = gameObject.layer;
	}
	
	virtual public void PrefabInit() 
	{
        // re-init renderer list if prefab !!! cause some of them are missing
        // because they are disabled
        if(mesh_renderer == null)
        {
            if(mesh_renderer_list != null && mesh_renderer_list.Length != 0)
            {
                for(int i=0;i<mesh_renderer_list.Length;++i)
                {
                    if(mesh_renderer_list[i] != null)
                    {
                        // The first non-null list entry becomes the main renderer and is cleared
                        // from the list, so it is not handled twice.
                        mesh_renderer = mesh_renderer_list[i];
                        mesh_renderer_list[i] = null;
                        break;
                    }
                }
            }
            else
                mesh_renderer = GetComponent(typeof(MeshRenderer)) as MeshRenderer;
        }
        
        // check for null entry
        if(mesh_renderer_list != null && mesh_renderer_list.Length != 0)
        {
            bool null_in_list = false;
            for(int i=0;i<mesh_renderer_list.Length;++i)
            {
                if(mesh_renderer_list[i] == null)
                {
                    null_in_list = true;
                    break;
                }
            }
            // Compacts the list so the material loops can index it without null checks.
            if(null_in_list)
            {
                System.Collections.Generic.List<MeshRenderer> new_list = new System.Collections.Generic.List<MeshRenderer>();
                
                for(int i=0;i<mesh_renderer_list.Length;++i)
                {
                    if(mesh_renderer_list[i] != null)
                        new_list.Add(mesh_renderer_list[i] as MeshRenderer);
                }
                
                mesh_renderer_list = new_list.ToArray();
            }
        }
            
        // Captured again because the main renderer may have changed above.
        if(mesh_renderer != null)
            m_shared_material = mesh_renderer.sharedMaterial;
    }
	
	// Use this for initialization
	virtual public void Start() 
	{
		// Planes get 150 and other objects 600, plus the landscape camera offset.
		m_destroy_dist = ((is_plane == true) ? 150.0f : 600.0f) + (PlatformUtils.IsLandscape() ? camera_movement.s_landscape_z_offset : 0);
	}
	
	// set max dist
	virtual public void OnSetMaxDestroyDist()
	{
		m_destroy_dist = 10000;
	}
	
	// clear
	static public void ClearStaticData()
	{
	}
	
	// start coroutine (called by other gameobject)
	virtual public void OnDamage(float _damage) 
	{
        if(m_destroyed || m_vulnerable == false || m_inside_spawn_material_change)
			return;
		
		// inside view port ?
		s_view_pos = camera_movement.s_camera.WorldToViewportPoint(m_transform.position);
		// Hits are dropped when the object is behind the camera (z <= 0) or above or below the
		// view.
		if(s_view_pos.z <= 0 || s_view_pos.y <= 0 || s_view_pos.y >= 1)
			return;
		
		s_final_damage = _damage;
		// Objects on layer 10 skip the attack power and boss multipliers; the bomb multipliers
		// still apply. Example: 10 damage, attack mp 2, boss mp 0.5 gives 10; a bomb with mp 3 and
		// boss bomb mp 1 then gives 30.
		if(gameObject.layer != 10)
			s_final_damage *= DamageManager.s_player_attack_power_mp * m_boss_damage_mp;
		
		if(DamageManager.s_is_player_bomb_damage)
			s_final_damage *= DamageManager.s_player_bomb_damage_mp * m_boss_bomb_damage_mp;
		
        m_health -= s_final_damage;
		// Below 0.1 counts as dead. While undestroyable, health keeps falling below zero and the
		// else branch still runs.
		if(m_health < 0.1f && m_destroyable == true)
		{
            m_health = 0;
			// OnDestroyMy is called here directly, and BroadcastMessage also reaches this
			// component. The m_destroyed guard makes that second call a no-op; children with their
			// own handler still get it.
			OnDestroyMy();
			BroadcastMessage("OnDestroyMy", SendMessageOptions.DontRequireReceiver);
		}
		else	// do health hud
		{
			// The health HUD is only shown for objects starting above 9.9 health with an offset
			// below 99.
			if(health_hud_offset < 99 && m_start_health > 9.9f)
				GuiHud.AddEnemyHealthHud(this);
		
			// explosion
			if(explosion_damage && m_inside_material_change == false)
				explosion_damage.OnExplosion(explode_on_player_pos == false ? m_transform.position : player_controller.s_player_pos);
		
			// fall down prefabs
			if(m_inside_material_change == false && m_falling_part_roots && m_falling_part_roots.HasSmallParts() && m_health < m_start_health * 0.9f)
				m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_DAMAGE);
			
			// damage color
			if(alpha_decline_by_damage == false && material_hit && mesh_renderer && m_inside_material_change == false)
			{
				// Flashes the hit material for 0.05 s. While m_inside_material_change is set,
				// further hits skip the flash, the damage explosion and falling parts.
				StartCoroutine_Auto(ChangeHitMaterial());
            
				// hit fx & sound
				if(gui_settings.s_graphic_quality != 0)
				{
					ExplosionSetList.s_instance.PlayHitSound();
					ExplosionSetList.s_instance.PlayHitParticle(m_transform);
				}
			}
			
			// render alpha to 0
			if(alpha_decline_by_damage == true)
				AlphaDeclineByDamage(s_final_damage);
			
			// reflect damage
			if(reflect_damage_list.Length != 0)	
			{
				foreach(GameObject reflect_elem in reflect_damage_list)
					reflect_elem.SendMessage("OnDamage", _damage, SendMessageOptions.DontRequireReceiver);
			}
		}
    }
	
	// spawn from spline (reset)
	virtual public void OnSpawn()
	{
		// reset
		m_vulnerable = is_vulnerable;
		m_destroyable = is_destroyable;
		CalcHealth();
		
		m_destroyed = false;
		m_is_physical = false;
		m_inside_material_change = false;
		m_inside_spawn_material_change = false;
		SetDefaultMaterial();
		SetDefaultShadowMaterial();
		
		// Re-enables the collider that DoDestruct or OnBulletExploded turned off.
		if(deactivate_on_destroy_collider == true)
		{
			if(gameObject.collider)
				gameObject.collider.enabled = true;
		}
		
		// reset explosion spawn
		if(explosion_spawn)
            explosion_spawn.gameObject.SetActiveRecursively(false);
            
        // reset gameobject layer if missile was in between
        gameObject.layer = m_orig_layer;
	}
	
	virtual public void PlayEnterEffect(eAppearEffect _enter_effect)
	{
		switch(_enter_effect)
		{
		case eAppearEffect.AE_ALPHA_FADE:
            if(material_spawn)
    			StartCoroutine_Auto(DoAlphaFadeIn(3.0f));
			break;
		}
	}
	
	virtual public void SetSpawner(attack_spline _spawner)
	{
		m_spawner = _spawner;
	}
    
    // change materials
	virtual public IEnumerator ChangeHitMaterial() 
	{				
		m_inside_material_change = true;
		
		// change material
		mesh_renderer.sharedMaterial = material_hit;
		
		// change in mesh renderer list
		if(mesh_renderer_list.Length != 0)
		{
			for(int i=0;i<mesh_renderer_list.Length;++i)
                mesh_renderer_list[i].sharedMaterial = material_hit;
		}
		
		// If the object is destroyed during the flash, the destroyed material is left in place.
		yield return new WaitForSeconds(0.05f);
		if(m_destroyed == false)
			SetDefaultMaterial();    
	}
	
	virtual public void ResetChangedDefaultMaterial()
	{
		if(m_inside_material_change)
			SetDefaultMaterial();
	}
	
	// change mat 
	virtual public void SetDefaultMaterial()
	{
        if(mesh_renderer == null)
            return;
        
		// change material
		mesh_renderer.sharedMaterial = m_shared_material;
		
		// change in mesh renderer list
		if(mesh_renderer_list.Length != 0)
		{
			for(int i=0;i<mesh_renderer_list.Length;++i)
				mesh_renderer_list[i].sharedMaterial = m_shared_material;
		}
		
		m_inside_material_change = false;
	}
	
	// change shadow mat
	virtual public void SetDefaultShadowMaterial()
	{
		if(shadow_renderer)
			shadow_renderer.sharedMaterial = m_shared_shadow_material;
	}
	
	// wallcollider:trigger enter -> send by collider
	virtual public void OnPlayerTriggerEnter()
	{    
		if(m_destroyed || m_inside_spawn_material_change)
			return;
		
		if(take_player_health != 0)
			player_controller.s_instance.OnDamage(take_player_health * 0.5f);
		
		// decrease life
		if(collision_take_health != 0)
			OnDamage(3);
	}
	
    // destroy path
	// call a message
    virtual public void OnPathDestroy()
    {
		foreach(GameObject destroy_elem in on_path_destroy)
			destroy_elem.SendMessage("OnPathDestroy");	// direct call cause already am main
		
		StartCoroutine_Auto(MakePhysical());
	}
    
    // make physical always in case of path destroy
	// onla used by overlapping prefab init as well - if childs are already destroyed
    virtual public IEnumerator MakePhysical()
    {
		// Runs at most once per spawn; OnSpawn clears m_is_physical.
		if(m_is_physical || (physical_child_list.Length == 0 && physical_self == false && physical_childs == false))
			yield break;
    
		// not on last explosion
		m_last_explosion_volumetric = null;
		
        m_is_physical = true;
        Rigidbody body_rigidbody = null;
        bool inside_child_spline_controller = false;
		
		if(physical_self == true)
		{
			///////////////////////// plane /////////////////////////////
			if(is_plane == true)
			{     
				eFallFrequencyType aircraft_ground_fall_type = (m_ai_controller_spline != null) ?
                                                                m_ai_controller_spline.GetFallFrequencyType() :
                                                                eFallFrequencyType.FFT_AUTO;
                                                                
                // evaluate fall frequency here - if not fall then just destroy
                if(aircraft_ground_fall_type == eFallFrequencyType.FFT_AUTO)
                { 
                    // Only every n-th FFT_AUTO plane falls. The others leave with m_is_physical
                    // already set, so they never become physical this spawn. The int overload of
                    // Random.Range excludes its max, so with freq 3 the counter restarts at 2 or
                    // 3.
                    --globals.s_plane_fall_down_cnt;
                    if(globals.s_plane_fall_down_cnt == 0)
                    {
                        // reset and fall down
                        if(globals.s_plane_fall_down_freq > 1)
                             globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq
                                                           + Random.Range(-1, 1);
                        else globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq;
                        
                        // set delayed destroy (plane falling loop)
                        if(m_ai_controller_spline)
                            m_ai_controller_spline.SetDelayedDestroy();
                    }
                    else
                    {
                        // aircraft doesn't fall down!
                        yield break;
                    }
                }
                else
                if(aircraft_ground_fall_type == eFallFrequencyType.FFT_ALWAYS)
                {
                    // An FFT_ALWAYS plane restarts the shared counter, so the next auto plane
                    // counts from a full cycle.
                    globals.s_plane_fall_down_cnt = globals.s_plane_fall_down_freq;
                }
                else
                if(aircraft_ground_fall_type == eFallFrequencyType.FFT_NEVER)
                {
                    // aircraft doesn't fall in any case!
                    yield break;
                }
                
                gameObject.layer = 30;   // mgun can still hit it
                
                // plane uses rigidbody load fall down object
                body_rigidbody = rigidbody;
                if(body_rigidbody == null)
                    body_rigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
                
                // using rigidbody only for gravity
                body_rigidbody.isKinematic = true;
                body_rigidbody.useGravity = false;
                body_rigidbody.interpolation = RigidbodyInterpolation.None;             // plane simple spline controller is used
                yield break;
			}
			//////////////////////////////////////////////////////////////////////////
			//////////////////////////////////////////////////////////////////////////
			else
			{
				// use speed vector
				if(physic_use_speed == true && m_spline_controller_ex != null)
				{
					m_spline_controller_ex.DoDestructPhysical();		// stop
					inside_child_spline_controller = true;
				}
				
				// detach if parent
				if(physical_childs_detach == true)
					m_transform.parent = null;
				
				// detach joints
				if(physic_detach_joint)
				{
					Joint joint = (Joint)m_transform.GetComponent(typeof(Joint));
					if(joint)
					{
						joint.breakForce = 0;
						joint.breakTorque = 0;
					}
				}
				
				// new pos
				if(physic_use_speed == true && m_spline_controller_ex != null)
					m_transform.position += m_spline_controller_ex.GetSpeedVector() * 0.9f * physic_speed_ratio * Time.deltaTime;
				
				// addcomponent [rigidbody]
				body_rigidbody = rigidbody;
				if(body_rigidbody == null)
					body_rigidbody = gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
				
				// add forces
				body_rigidbody.isKinematic = false;
				body_rigidbody.useGravity = true;
				body_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				
				// torque
				if(physic_torque_max != 0)
					body_rigidbody.AddTorque(m_transform.forward * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
				
				// speed up
				if(physic_use_speed == true && m_spline_controller_ex != null)
				{
					// Example: spline speed (0,0,50), ratio 1 and fall force 10 give velocity
					// (0,-10,50).
					body_rigidbody.velocity = m_spline_controller_ex.GetSpeedVector() * physic_speed_ratio - Vector3.up * physic_fall_force;
					body_rigidbody.AddRelativeTorque(m_spline_controller_ex.GetRotationSpeed() * Mathf.Deg2Rad, ForceMode.VelocityChange);
				}
				
				if(physic_explosion_force != 0)
				{
					// only done on explosion besides spline object physic
					if(m_destroyed)
						body_rigidbody.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);
				}
				
				// last explosion
				if(m_last_explosion_volumetric)
                    body_rigidbody.AddExplosionForce(250.0f,
                                                     m_last_explosion_volumetric.transform.position, 0, physic_explosion_upwards * 2);
			}
		}
        
        // make childs physical
        if(physical_childs == true)
        {
            foreach(Transform transform_elem in m_transform)
            {
                body_rigidbody = transform_elem.rigidbody;
                if(body_rigidbody == null)
                    body_rigidbody = transform_elem.gameObject.AddComponent(typeof(Rigidbody)) as Rigidbody;
				
				body_rigidbody.isKinematic = false;
				body_rigidbody.useGravity = true;
				body_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				
				// torque
				if(physic_torque_max != 0)
					body_rigidbody.AddTorque(m_transform.forward * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
				
				// apply force
				if(physic_explosion_force != 0)
					body_rigidbody.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);
				
				// One child per frame, so a large hierarchy does not turn physical in a single
				// frame.
				yield return null;	// destruct in separate frames
            }
        }
        
        // make gameobjects in list physical
        Vector3 physic_speed_vec = Vector3.zero;
        if(physic_use_speed == true && m_spline_controller_ex != null && physical_child_list.Length != 0)
        {
			if(inside_child_spline_controller == false)
			{
				m_spline_controller_ex.DoDestructPhysical();		// stop
				inside_child_spline_controller = true;
			}
			
			// Only the speed's magnitude is used, along the current forward axis. Example: speed
			// 40, ratio 0.5 and fall force 5 give forward * 20 - up * 5.
			physic_speed_vec = m_spline_controller_ex.GetSpeedVector().magnitude * m_transform.forward * physic_speed_ratio		// plane's refraction explosion force
							 	- Vector3.up * physic_fall_force;
		}
		
        // List parts only break off on real destruction. A path destroy alone leaves them in
        // place.
        if(m_destroyed)
        {
            for(int i=0;i<physical_child_list.Length;++i)
            {
				// detach if parent
				if(physical_childs_detach == true)
					physical_child_list[i].transform.parent = null;
            
                // enable collider (in case of building's quad collision)
                if(physical_child_list[i].collider)
                    physical_child_list[i].collider.enabled = true;
				
				// detach joints
				if(physic_detach_joint)
				{
					Joint joint = (Joint)physical_child_list[i].GetComponent(typeof(Joint));
					if(joint)
					{
						joint.breakForce = 0;
						joint.breakTorque = 0;
					}
				}
                
                // reactivate rigidbody
                body_rigidbody = physical_child_list[i].rigidbody;
                if(body_rigidbody == null)
                    body_rigidbody = physical_child_list[i].AddComponent(typeof(Rigidbody)) as Rigidbody;
				
                body_rigidbody.isKinematic = false;
                body_rigidbody.useGravity = true;
                body_rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
				
				// torque
				if(physic_torque_max != 0)
					body_rigidbody.AddTorque(m_transform.forward * Random.Range(physic_torque_min, physic_torque_max), ForceMode.Acceleration);
				
				// use speed!
				if(physic_use_speed == true)
					body_rigidbody.AddForce(physic_speed_vec, ForceMode.VelocityChange);
				
                if(physic_explosion_force != 0)
                    body_rigidbody.AddExplosionForce(physic_explosion_force, m_transform.position, 0, physic_explosion_upwards);
                
                yield return null;	// destruct in separate frames
            }
        }        
    }
    
    // call by destroy object
	virtual public void OnForcedDestroy()
	{
		m_health = 0;
		m_vulnerable = true;
		m_destroyable = true;
		OnDestroyMy();
		BroadcastMessage("OnDestroyMy", SendMessageOptions.DontRequireReceiver);
	}
	
	virtual public void OnForcedDestroyOnlyMe()
	{
		print("OnForcedDestroyOnlyMe()");
	
		m_health = 0;
		m_vulnerable = true;
		m_destroyable = true;
		OnDestroyMy();
		SendMessage("OnDestroyMy", SendMessageOptions.DontRequireReceiver);
	}
	
	// message from damageable
	virtual public void OnDestroyMy()
	{
		// OnForcedDestroy sets both flags beforehand, so forced calls pass this guard unless
		// already destroyed.
		if(m_destroyed || m_vulnerable == false || m_destroyable == false)
			return;
		
		m_destroyed = true;
		m_inside_undestroyable_coroutine = false;
		m_inside_invulnerable_coroutine = false;
		
		// flurry counter event
		if(enemy_type != eEnemyType.NONE)
		{
			Stats.StatsEnemyKilled(enemy_type);
			if(enemy_type == eEnemyType.TURRET)
				player_controller.s_instance.OnAddScore(10);
		}
		
		// call on path destroy to all objects on path
		if(on_path_destroy.Length != 0)
		{
			foreach(GameObject destroy_elem in on_path_destroy)
				destroy_elem.SendMessage("OnPathDestroy");
		}
		
		// triggers etc..
		if(notify_destroyed_counter)
			notify_destroyed_counter.OnObjectDestroyed();
		
		// notify on destroyed -> used by building set
		if(m_notify_on_destroy_list != null)
		{
			for(int i=0;i<m_notify_on_destroy_list.Length;++i)
			{
				if(m_notify_on_destroy_list[i])
					m_notify_on_destroy_list[i].SendMessage("NotifyOnDestroy", this, SendMessageOptions.DontRequireReceiver);
			}
		}

		if(mesh_renderer)
		{
			if(material_destroyed)
			{
				// change material
				mesh_renderer.sharedMaterial = material_destroyed;
				
				// change in mesh renderer list
				if(mesh_renderer_list.Length != 0)
				{
					for(int i=0;i<mesh_renderer_list.Length;++i)
						mesh_renderer_list[i].sharedMaterial = material_destroyed;
				}
			}
			else
			{
				// in case of no mat, besides hit material is changed
				if(m_inside_material_change)
					SetDefaultMaterial();
			}
			
			// change mesh
			if(mesh_destroyed)
			{
				MeshFilter filter = (MeshFilter)mesh_renderer.gameObject.GetComponent(typeof(MeshFilter));
				if(filter)
					filter.mesh = mesh_destroyed;
			}
			
			// alpha decline
            if(alpha_decline_time != 0)
                StartCoroutine_Auto(DoAlphaDecline());
		}
		
		// spawn bonus
		if(bonus_type != eBonusType.BONUS_NONE)
			bonus.SpawnBonus(bonus_type, m_transform.position);
		
		// vehicle spawn destroy callback
		if(on_spawned_destroyed && m_spawner)
			m_spawner.SpawnedDestroyed(gameObject, m_ai_controller_spline);
		
		// destroy hud
		GuiHud.RemoveEnemyHealthHud(this);
		
		// do destroy
        if((deactivate_on_destroy == true || deactivate_on_destroy_recursive == true || deactivate_on_destroy_collider == true) && alpha_decline_time == 0)
       		StartCoroutine_Auto(DoDestruct());
       	else StartCoroutine_Auto(MakePhysical());
		
		// falling out parts or pieces -- flying/falling
		if(OnDestroyFallingParts() == false)
			if(this.explosion)
				explosion.OnExplosion(explode_on_player_pos == false ? m_transform.position : player_controller.s_player_pos, m_transform.rotation);
	}
    
	// coroutine wait for destruction
	virtual public IEnumerator DoDestruct()
	{
		// Deactivation waits until every physical part has been handled. Deactivating the object
		// stops its coroutines, including this one.
		yield return StartCoroutine_Auto(MakePhysical()); 
		
		if(deactivate_on_destroy)
			gameObject.active = false;
		else if(deactivate_on_destroy_recursive)
			gameObject.SetActiveRecursively(false);
		else if(deactivate_on_destroy_collider)
		{
			if(gameObject.collider)
				gameObject.collider.enabled = false;
		}
	}

    // bullet explodes !
	virtual public void OnBulletExploded()
	{
		if(deactivate_on_destroy_collider == true)
		{
			if(gameObject.collider)
				gameObject.collider.enabled = false;
		}
		
		// destroy hud
		GuiHud.RemoveEnemyHealthHud(this);
	}
	
    // additional physical on explosion
	virtual public void OnSetExplosion(ExplosionVolumetric _expl_volumetric)
	{
        // For speed or tent objects the explosion is only stored for later use. Others get an
        // instant force of 100 with a radius of four times the explosion radius.
        if(physic_use_speed || alpha_decline_tent)
        {
            m_last_explosion_volumetric = _expl_volumetric;      // will be applied in make physical
        }
        else
        {
            Rigidbody body = rigidbody;
            if(body)
                body.AddExplosionForce(100, _expl_volumetric.transform.position, _expl_volumetric.explosion_radius * 4, physic_explosion_upwards * 2);
        }
	}
	
	virtual public void OnSetExplosion2(ExplosionVolumetric _expl_volumetric)
	{
        OnSetExplosion(_expl_volumetric);
	}
	
	// alpha decline by damage
	virtual public void AlphaDeclineByDamage(float _damage)
	{
		// hello shader set
		if(RenderSettingsMy.GetFreezeShader() != null && mesh_renderer.material.shader != RenderSettingsMy.GetFreezeShader())
		{
			mesh_renderer.material.shader = RenderSettingsMy.GetFreezeShader();
			mesh_renderer.material.SetFloat("_Cutoff", 0);
		}
		
		// The cutoff grows with the square of the lost health fraction. Example: 50 of 100 left
		// gives 0.5 squared = 0.25. Renderer.material gives this renderer its own material copy,
		// and the list renderers share that copy.
		float visibility = Mathf.Clamp01(1.0f - (m_health/m_start_health));
		visibility *= visibility;
		mesh_renderer.material.SetFloat("_Cutoff", Mathf.Min(1.0f, visibility));
		
		// mesh renderer list aswell
		if(mesh_renderer_list.Length != 0)
		{
			foreach(Renderer renderer in mesh_renderer_list)
				renderer.sharedMaterial = mesh_renderer.material;
		}
	}
	
	// decline the visibility from full opace to zero
	virtual public IEnumerator DoAlphaDecline()
	{
		// start time (tree got different time)
		float alpha_decline_left_time = alpha_decline_time;
		if(alpha_decline_tree)
			alpha_decline_left_time *= 0.7f;
		
		float visibility = 0;
		bool use_fire_center_extra = mesh_renderer.sharedMaterial.HasProperty("_Fire_Center_Offset");
		Vector4 fire_center_extra = Vector4.zero;
		if(use_fire_center_extra)
			fire_center_extra = mesh_renderer.sharedMaterial.GetVector("_Fire_Center_Offset");
		
		if(alpha_decline_tent && m_last_explosion_volumetric)
			mesh_renderer.material.SetVector("_Fire_Center", m_last_explosion_volumetric.transform.position);
		
		// Mathf.Max clamps the remaining time to exactly 0, so this loop ends.
		while(alpha_decline_left_time != 0)
		{
			// alpha decline
			alpha_decline_left_time = Mathf.Max(0, alpha_decline_left_time - Time.deltaTime);		// decline
			// With alpha_decline_tree the remaining time is cut to 70% but still divided by the
			// full time, so visibility starts at 0.3. Example: time 10 leaves 7, and 1 - 7/10 =
			// 0.3.
			visibility = 1.0f - alpha_decline_left_time / alpha_decline_time;
			mesh_renderer.material.SetFloat("_Cutoff", visibility);
			
			// set the center for world fire
			if(use_fire_center_extra)
				mesh_renderer.material.SetVector("_Fire_Center", m_transform.TransformPoint(fire_center_extra));
			else if(alpha_decline_tree)
				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((visibility - 0.2f) * 1.1f, 0.0f, 1.0f));
			else if(alpha_decline_tent)
				mesh_renderer.material.SetFloat("_Fire_Offset", visibility * 1000);
			else
			{
				// fire for half
				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((visibility - 0.1f) * 1.1f, 0.0f, 1.0f));
				// Lerp clamps t, so doubling it reaches the destroyed color at half of the
				// decline.
				mesh_renderer.material.color = Color.Lerp(Color.white, s_color_destroyed, visibility * 2);
			}
			
			// mesh renderer list aswell
			if(mesh_renderer_list.Length != 0)
			{
				foreach(Renderer renderer in mesh_renderer_list)
					renderer.sharedMaterial = mesh_renderer.material;
			}
			
			yield return null;
		}
		
		// render out [ mat and mesh change]
		if(material_burned)
		{
			mesh_renderer.sharedMaterial = material_burned;
			
			// change in mesh renderer list
			if(mesh_renderer_list.Length != 0)
			{
				foreach(Renderer renderer in mesh_renderer_list)
					renderer.sharedMaterial = material_burned;
			}
		}
		
		// delayed destroy and it's over
		if(deactivate_on_destroy == true || deactivate_on_destroy_recursive == true || deactivate_on_destroy_collider == true)
       		StartCoroutine_Auto(DoDestruct());
	}
	
	// fade in effect on spawn
	virtual public IEnumerator DoAlphaFadeIn(float _fadein_time)
	{
		if(material_spawn)
		{
			float alpha_fadein_left_time = _fadein_time;      // full vis
			float visibility = 0;
			
			m_inside_spawn_material_change = true;
			
			// change material
			mesh_renderer.sharedMaterial = material_spawn;
			
			// change in mesh renderer list
			if(mesh_renderer_list.Length != 0)
			{
				foreach(Renderer renderer in mesh_renderer_list)
					renderer.sharedMaterial = material_spawn;
			}
			
			// explosion spawn
			if(explosion_spawn)
			{
                explosion_spawn.gameObject.SetActiveRecursively(true);
				explosion_spawn.OnExplosionSelf();
            }
			
			while(alpha_fadein_left_time != 0)
			{
				// alpha decline
				alpha_fadein_left_time = Mathf.Max(0, alpha_fadein_left_time - Time.deltaTime);
				// Visibility runs from 1 down to 0, so the cutoff falls and the object appears.
				// While m_inside_spawn_material_change is set, OnDamage and OnPlayerTriggerEnter
				// ignore the object.
				visibility = alpha_fadein_left_time / _fadein_time;
				mesh_renderer.material.SetFloat("_Cutoff", visibility);
				
				// fire effect
				mesh_renderer.material.SetFloat("_Fire_Cutoff", Mathf.Clamp((visibility - 0.1f) * 1.1f, 0.0f, 1.0f));
				
				// mesh renderer list aswell
				if(mesh_renderer_list.Length != 0)
				{
					foreach(Renderer renderer in mesh_renderer_list)
						renderer.sharedMaterial = mesh_renderer.material;
				}
				
				// shadow alpha
				if(shadow_renderer)
				{
					// The shadow alpha rises from 0 to the alpha of the shadow's original
					// material.
					float fade_effect_alpha = (1.0f - visibility) * m_shared_shadow_material.color.a;
					Color fade_color = shadow_renderer.material.color;
					fade_color.a = fade_effect_alpha;
					shadow_renderer.material.color = fade_color;
				}
				
				yield return null;
			}
			
            // set default add fade in end
            SetDefaultMaterial();
            SetDefaultShadowMaterial();
            
            // reset explosion fx
            if(explosion_spawn)
				explosion_spawn.gameObject.SetActiveRecursively(false);
            
			m_inside_spawn_material_change = false;
		}
	}
	
	// spawn forwards
	virtual public void CalcHealth()
	{
		SetHealthMultiplyer(1.0f);
	}
    
    // set health mp
	virtual public void SetHealthMultiplyer(float _health_mp)
	{
		// The health field is the base value. Example: 100 with mp 2 gives 200 for both current
		// and start health.
		m_health = health * _health_mp;
		m_start_health = m_health;
	}
	
	// in case of prolong after sleep
	virtual public void SetProlongHealthMultiplyer(float _health_mp)
	{
		// Rescales the current start health, so repeated calls compound. Example: 100 with mp 1.5
		// gives 150, and again gives 225.
		m_health = _health_mp * m_start_health;
		m_start_health = m_health;
	}
	
    virtual public void SetBossDamageMp(float _boss_damage_mp)
    {
		m_boss_damage_mp = _boss_damage_mp;
    }
    
    virtual public void SetBossBombDamageMp(float _boss_bomb_damage_mp)
    {
		m_boss_bomb_damage_mp = _boss_bomb_damage_mp;
    }
	
	virtual public float GetStartHealth()
	{
		return m_start_health;
	}
    
	virtual public void OnSetVulnerable()
	{
        m_vulnerable = true;
	}
    
	virtual public void OnSetInvulnerable()
	{
        m_vulnerable = false;
		GuiHud.RemoveEnemyHealthHud(this);
	}
	
	virtual public void OnSetDestroyable()
	{
        m_destroyable = true;
	}
    
	virtual public void OnSetUndestroyable()
	{
        m_destroyable = false;
	}
	
	// forward that message to childs
	virtual public void OnSetVulnerableRecursive()
	{
		if(m_destroyed)
			return;
		
        m_vulnerable = true;
        BroadcastMessage("OnSetVulnerableRecursiveInternal", SendMessageOptions.DontRequireReceiver);
	}
    
	virtual public void OnSetInvulnerableRecursive()
	{
		if(m_destroyed)
			return;
        
        m_vulnerable = false;
		GuiHud.RemoveEnemyHealthHud(this);
        BroadcastMessage("OnSetInvulnerableRecursiveInternal", SendMessageOptions.DontRequireReceiver);
	}    
    
    // activate / deactivate
	virtual public void OnActivateRecursive()
	{
		if(m_destroyed)
			return;
        m_vulnerable = true;
        BroadcastMessage("OnActivateRecursiveInternal", SendMessageOptions.DontRequireReceiver);
	}
    
	virtual public void OnDeactivateRecursive()
	{
		if(m_destroyed)
			return;
        
        m_vulnerable = false;
		GuiHud.RemoveEnemyHealthHud(this);
        BroadcastMessage("OnDeactivateRecursiveInternal", SendMessageOptions.DontRequireReceiver);
	}
	
	/// <summary>
	/// Each enable starts the configured undestroyable and invulnerable windows afresh.
	/// </summary>
	virtual public void OnEnable()
	{
		// in case of unbreakable set
		// set timer default
		if(undestroyable_time != 0)
		{
			m_inside_undestroyable_coroutine = false;
			WaitUndestroyableTimeDefault();
		}
		
		// vulnerable
		if(invulnerable_time != 0)
		{
			m_inside_invulnerable_coroutine = false;
			WaitInvulnerableTimeDefault();
		}
	}
	
	virtual public void OnDisable()
	{
		// reset corutine flags
		m_inside_undestroyable_coroutine = false;
		m_inside_invulnerable_coroutine = false;
		
		// reset to default material
		if(m_inside_material_change && m_destroyed == false && mesh_renderer != null)
		{
			// change material
			mesh_renderer.sharedMaterial = m_shared_material;
			
			// change in mesh renderer list
			if(mesh_renderer_list.Length != 0)
			{
				for(int i=0;i<mesh_renderer_list.Length;++i)
				{
					if(mesh_renderer_list[i] != null)
						mesh_renderer_list[i].sharedMaterial = m_shared_material;
				}
			}
		}
		
		// reset material flag
		m_inside_material_change = false;
		
		// hide hud element
		GuiHud.RemoveEnemyHealthHud(this);
	}
    
    // self regenerate corutine
	virtual public void SetUndestroyableTimeFromAttack(float _set_undestroyable_time)
	{
		if(m_inside_undestroyable_coroutine)
		{
			// StopCoroutine by name only stops coroutines started by name, as they are in this
			// class.
			StopCoroutine("WaitUndestroyableTimeCR");
			m_inside_undestroyable_coroutine = false;
		}
		
		if(_set_undestroyable_time > 0)
			StartCoroutine("WaitUndestroyableTimeCR", _set_undestroyable_time);
		else if(undestroyable_time > 0)
			StartCoroutine("WaitUndestroyableTimeCR", undestroyable_time);
	}
	
	virtual public void WaitUndestroyableTimeDefault()
	{
		StartCoroutine("WaitUndestroyableTimeCR", undestroyable_time);
	}
	
	private void WaitUndestroyableTimeCR(float _undestroyable_time)
	{
		// no more undestroyable at the moment
	}
	
	// wait invulnerable corutine
	virtual public void WaitInvulnerableTimeDefault()
	{
		StartCoroutine("WaitInvulnerableTimeCR", invulnerable_time);
	}
	
	private IEnumerator WaitInvulnerableTimeCR(float _invulnerable_time)
	{
		// Guards against overlapping windows. OnDisable clears the flag because disabling stops
		// this coroutine.
		if(m_inside_invulnerable_coroutine == true)
			yield break;
		
		m_inside_invulnerable_coroutine = true;

		// Does nothing on a destroyed object, so a destroyed object is never set vulnerable again
		// here.
		OnSetInvulnerableRecursive();
		yield return new WaitForSeconds(_invulnerable_time);
		OnSetVulnerableRecursive();
		m_inside_invulnerable_coroutine = false;
	}
	
	// get destroyed info
	virtual public bool IsDestroyed()
	{
		return m_destroyed;
	}
	
	// get health info
	virtual public float GetHealth()
	{
		return m_health;
	}
	
	// burning attack
	virtual public void SetCurrentHealth(float _cur_health)
	{
		m_health = _cur_health;
	}
	
	virtual public float GetHealthPercentage()
	{
		// No start health counts as full health.
		if(m_start_health <= 0)
			return 1.0f;
		
		return Mathf.Clamp01(m_health/m_start_health);
	}
	
	virtual public bool IsDamagedHalf()
	{
		// Always false while invulnerable.
		return (m_vulnerable == true && m_health < m_start_health * 0.5f);
	}
	
	// notify on destroy
	virtual public void AddToNotifyOnDestroyList(GameObject _notify_obj)
	{
        // Notify On Destroyed List
        if(m_notify_on_destroy_list != null)
        { 
            for(int i=0;i<m_notify_on_destroy_list.Length;++i)
            {
                // Fills the first free slot. When all 5 are taken the object is not added.
                // Duplicates are not checked, and removal clears only the first match.
                if(m_notify_on_destroy_list[i])
                    continue;
                
                // ok add to list!
                m_notify_on_destroy_list[i] = _notify_obj;
                break;
            }
        }
	}
	
	// remove from notify list
	virtual public void RemoveFromNotifyOnDestroyList(GameObject _notify_obj)
	{
        // Notify On Destroyed List
        if(m_notify_on_destroy_list != null)
        { 
            for(int i=0;i<m_notify_on_destroy_list.Length;++i)
            {
                if(m_notify_on_destroy_list[i] == _notify_obj)
                {
                    m_notify_on_destroy_list[i] = null;
                    break;
                }
            }
        }
	}
	
	// falling out parts or pieces -- flying/falling
	virtual public bool OnDestroyFallingParts()
	{
		bool inside_ground_explosion = false;
		if(m_falling_part_roots && m_spline_controller_ex)
		{
			if(is_plane)
			{
                if(m_ai_controller_spline != null && m_ai_controller_spline.IsDelayedDestroy())
                    m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_DESTROY);
                else m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_GROUND_EXPLOSION);
			}
			else
			{
				// temporarily flat bird feathers make debris !
				if(m_spline_controller_ex.GetSpeedVector().sqrMagnitude < 400)
				{
					m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_GROUND_EXPLOSION);
					inside_ground_explosion = true;
				}
				else
					m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_DESTROY);
			}
		}
		
		return inside_ground_explosion;
	}
	
	// call on triggered enter (ground explosion)
	virtual public void OnGroundExplosion()
	{
		// Needs a SplineControllerEx whenever falling parts exist.
		if(m_falling_part_roots && m_destroyed)
			m_falling_part_roots.OnDamageFallingParts(m_spline_controller_ex.GetSpeedVector(), FallingDamageType.FDT_GROUND_EXPLOSION);
	}
	
	// enemy type
	virtual public eEnemyType GetEnemyType()
	{
		// Undestroyable objects report NONE. When a spline AI is present, its type wins over
		// enemy_type.
		return (m_destroyable ? (m_ai_controller_spline ? m_ai_controller_spline.GetEnemyType() : enemy_type) : eEnemyType.NONE);
	} 
}
