/*
 * Moves a pooled projectile, detects what it hits, and plays its explosion and deactivation
 * effects. Awake caches components, creates explosion instances and a smoke child, and disables
 * the component. EmitBullet places and aims the bullet and picks its speed. AfterEmit then starts
 * smoke and the homing and noise coroutines, either at once or later for cannon-parented bullets.
 * Each call to UpdateInternal moves the bullet and tests for hits. BulletHit spawns effects and
 * deals damage, then DeactivateBullet, after an optional wait, hands the slot back to
 * BulletsManager and hides the object. The static scratch fields are shared by every bullet.
 */
using UnityEngine;
using System.Collections;
using VelvoNia;

[System.Serializable]
public class bullet : MonoBehaviour {

	/// <summary>
	/// Default flight speed, used when EmitBullet is given zero; it also sets the maximum lifetime
	/// in Awake.
	/// </summary>
	public float speed = 6.0f;
	public float damage = 1.0f;
	/// <summary>
	/// Any nonzero value switches the bullet to either the layer-10 bomb path or a falling arc.
	/// </summary>
	public float gravity;
	public GameObject particle_smoke;
	public float particle_smoke_offset_z;
	public GameObject particle_explosion;
	public GameObject particle_explosion_2;
	public AudioSource sound_explosion;
	/// <summary>
	/// When nonzero, player bullets also use this radius for proximity hits and other bullets use
	/// an overlap sphere instead of a raycast.
	/// </summary>
	public float hit_radius;
	
	/// <summary>
	/// Seconds after emit until BulletHit(null) fires; zero means no timed explosion.
	/// </summary>
	public float explosion_timer;
	public float explosion_radius;
	public bool explode_player_height;

	public float camera_shake;

	/// <summary>
	/// Homing turn rate passed to Slerp; nonzero also starts the follow coroutine.
	/// </summary>
	public float follow_player;
	public float follow_delay;
	public float follow_stop_delay;
	public bool follow_next;
	
	public bool stop_on_hit = true;
	/// <summary>
	/// Copied into m_layer_mask on every emit, so the in-flight narrowing done by the bomb aim
	/// never carries over to the next shot.
	/// </summary>
	public LayerMask layer_mask = -1;

	public ExplosionBase explosion_ground;
	public ExplosionBase explosion_water;
	
	public Renderer renderer_obj;
	public bool follow_player_height;
	
	public bool billboard;
	
	public Vector3 rot_axis = Vector3.forward;
	public Transform rot_transform;
	
	public bool parent_cannon;
	public LightingBoltSimple lighting_bolt;
	public destroyable destroyable_obj;
	/// <summary>
	/// Raised in Awake to cover smoke and trail lifetimes, so trails can fade out after impact.
	/// </summary>
	public float deactivate_delay;
	
	public GameObject on_explosion_activate;
	public GameObject on_destroy_activate;
	public GameObject on_hit_activate;

	public bool locked_rotation;
	public float direction_noise;

	/// <summary>
	/// Unit movement direction, kept apart from the transform rotation so locked_rotation bullets
	/// can fly one way and face another.
	/// </summary>
	protected Vector3 m_bullet_dir = Vector3.zero;
	Vector3 m_bullet_dir_xz = Vector3.zero;
	/// <summary>
	/// Direction the bomb keeps bending back toward while in flight.
	/// </summary>
	Vector3 m_bomb_target_dir = Vector3.zero;
	
	private Transform m_enemy_to_follow;
	private float m_explosion_timer;
	
	protected Transform m_transform;
	protected Transform m_animated_transform;
	float m_lifetime;
	protected float m_speed;
	
	/// <summary>
	/// Set while the object is hidden and waiting to be released; UpdateInternal stops moving it
	/// and OnDestroyMy ignores it.
	/// </summary>
	protected bool m_delayed_deactivation;
	
	/// <summary>
	/// Pool slot in BulletsManager; -1 means no slot is held.
	/// </summary>
	int m_bullet_ix = -1;
	
	/// <summary>
	/// If m_layer_mask shares a bit with this, the bullet finds players by distance instead of
	/// through physics queries.
	/// </summary>
	[System.NonSerialized]
	public static int s_player_layer_mask = 1024;
	
	/// <summary>
	/// Both masks are ANDed with the layer mask in the bomb aim: the default one filters the second
	/// raycast, and this one narrows m_layer_mask for the rest of the flight.
	/// </summary>
	[System.NonSerialized]
	public static uint s_bomb_water_exclusion_mask = 0xFFFFFFEF;
	[System.NonSerialized]
	public static uint s_bomb_water_default_exclusion_mask = 0xFFFFFFEE;

	ExplosionVolumetric m_explosion_volumetric;
	
	float m_max_lifetime = 1.0f;
	Vector3 m_rot_axis = Vector3.forward;
	
	Vector3 m_dir_noise_vector = Vector3.zero;
	
	TrailRenderer m_trail_renderer;
	float m_trail_orig_time;

	LayerMask m_layer_mask = -1;

	/// <summary>
	/// Scratch values shared by all bullets; each one is only valid within the call that filled it.
	/// </summary>
	[System.NonSerialized]
	private static Vector3 s_explosion_pos;
	[System.NonSerialized]
	private static GameObject s_clone_explosion;
	[System.NonSerialized]
	private static Ray s_bullet_ray;
	[System.NonSerialized]
	private static RaycastHit s_raycast_hit;
	[System.NonSerialized]
	private static Vector3 s_player_dist;

	public virtual void Awake()
	{
		m_transform = transform;
		m_animated_transform = m_transform;
		m_explosion_volumetric = (ExplosionVolumetric)gameObject.GetComponent(typeof(ExplosionVolumetric));
		explosion_ground = ExplosionBase.CreatePrefabInstance(explosion_ground);
		explosion_water = ExplosionBase.CreatePrefabInstance(explosion_water);

		// Lifetime is long enough to cover 200 units of travel or the explosion timer, whichever
		// is longer; speed 50 and timer 2 give max(4, 2) = 4 seconds, and speed 0 gives just the
		// timer.
		m_max_lifetime = speed == 0? explosion_timer: Mathf.Max(200.0f / speed, explosion_timer);

		if(particle_smoke)
		{
			// A smoke prefab that is not already a child is cloned, placed on the local z axis,
			// and turned 180 degrees about y so it faces back along -z.
			if(particle_smoke.transform.IsChildOf(m_transform) == false)
			{
				particle_smoke = (GameObject)Instantiate(particle_smoke);
				particle_smoke.transform.parent = m_transform;
				particle_smoke.transform.localPosition = new Vector3(0, 0, particle_smoke_offset_z);
				Quaternion smoke_rot = particle_smoke.transform.localRotation;
				smoke_rot.eulerAngles = new Vector3(0, 180.0f, 0);
				particle_smoke.transform.localRotation = smoke_rot;
			}
			
			// The deactivation delay must last at least as long as the smoke particles live.
			if(particle_smoke.particleEmitter)
				deactivate_delay = Mathf.Max(deactivate_delay, particle_smoke.particleEmitter.maxEnergy);
			else if(particle_smoke.particleSystem)
				deactivate_delay = Mathf.Max(deactivate_delay, particle_smoke.particleSystem.startLifetime);
			
			m_trail_renderer = particle_smoke.GetComponentInChildren<TrailRenderer>();
			if(m_trail_renderer)
			{
				m_trail_orig_time = m_trail_renderer.time;
				deactivate_delay = Mathf.Max(deactivate_delay, m_trail_orig_time);
			}
		}
		
		// Scaled to degrees per second, so a unit axis gives one full turn per second in
		// UpdateInternal.
		m_rot_axis = rot_axis * 360.0f;
		// Only the component is disabled here; EmitBullet toggles the GameObject, not this flag.
		enabled = false;
	}

	public virtual void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot, int _bullet_ix)
	{ 
		// Uses the inspector speed as the requested speed.
		EmitBullet(sender_trans, pos, rot, _bullet_ix, speed);
	}
	
	public virtual void EmitBullet(Transform sender_trans, Vector3 pos, Quaternion rot, int _bullet_ix, float _speed)
	{
		// Without a sender, nothing is reset or emitted.
		if(!sender_trans)
			return;
		if(lighting_bolt)
		{
			lighting_bolt.target = sender_trans;
			lighting_bolt.PrepareBoltMovement();
		}

		// Effect objects left on by the previous use are switched off before reuse.
		if(on_explosion_activate) on_explosion_activate.SetActive(false);
		if(on_destroy_activate) on_destroy_activate.SetActive(false);
		if(on_hit_activate) on_hit_activate.SetActive(false);
		if(particle_smoke) particle_smoke.SetActive(false);

		gameObject.SetActive(true);
		
		if(parent_cannon && m_transform.parent != sender_trans)
		{
			m_transform.parent = sender_trans;
		}

		// Saves the rotation from before emit so locked_rotation bullets keep it even though
		// aiming below sets the rotation.
		Quaternion trs_rot = new Quaternion();
		if(locked_rotation)
			trs_rot = m_transform.rotation;

		m_transform.position = pos;
		m_transform.rotation = rot;
		
		m_delayed_deactivation = false;
		m_bullet_ix = _bullet_ix;
		m_layer_mask = layer_mask;

		if(renderer_obj)
			renderer_obj.gameObject.SetActive(true);

		if(lighting_bolt)
			StartCoroutine(lighting_bolt.StartBoltMovement());
		
		if(gravity != 0)
		{
			// Layer-10 bullets with gravity are aimed as bombs at a point found by raycast; all
			// other bullets fly along the given rotation.
			if(gameObject.layer == 10)
			{
				Vector3 brg_vec;
				
				// In tail-gunner mode the aim comes from the last cannon position and direction,
				// using the second player's values for a non-local sender.
				if(globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER)
				{
					bool local_player = player_controller.GetPlayer(sender_trans).IsLocalPlayer();
					
					brg_vec = !local_player? TailGunnerController.s_last_cannon_dir_player_2: TailGunnerController.s_last_cannon_dir;
					Vector3 cannon_v = !local_player? TailGunnerController.s_last_cannon_pos_player_2: TailGunnerController.s_last_cannon_pos;
					
					// Casts up to 750 units, starting 10 units ahead, to find the impact point.
					if(Physics.Raycast(cannon_v + brg_vec * 10.0f, brg_vec, out s_raycast_hit, 750.0f, m_layer_mask))
					{
						// If the first hit is on layer 4, a second cast continues 2 units past it
						// with a filtered mask, and only if that cast hits is m_layer_mask
						// narrowed.
						if(s_raycast_hit.collider && s_raycast_hit.collider.gameObject.layer == 4)
							if(Physics.Raycast(s_raycast_hit.point + brg_vec * 2.0f, brg_vec, out s_raycast_hit, 750.0f, (int)(m_layer_mask.value & (long)s_bomb_water_default_exclusion_mask)))
								m_layer_mask.value = (int)((long)m_layer_mask.value & (long)s_bomb_water_exclusion_mask);
						
						// Speed equals the distance to the impact point, clamped; 60 units gives
						// 100 and 300 gives 240.
						m_speed = Mathf.Clamp(Vector3.Distance(cannon_v, s_raycast_hit.point), 100.0f, 240.0f);
					}
					else
					{
						m_speed = 100; 
					}
					
					m_transform.position = cannon_v + brg_vec * 10.0f;
					m_transform.forward = brg_vec;
					
					m_bomb_target_dir = brg_vec;
					m_bomb_target_dir.Normalize();

					// The forward share is 240 / m_speed, so at speed 100 forward counts 2.4 times
					// the target direction and at 240 both count equally.
					m_bullet_dir = m_bomb_target_dir + m_transform.forward * (240.0f / m_speed);
					m_bullet_dir.Normalize();
					

				}
				else
				{
					// Outside tail-gunner mode the aim follows the ray from the camera through the
					// sending player's position.
					Vector3 target_pos = player_controller.GetPlayer(sender_trans).GetPlayerPos();
					
					brg_vec = target_pos - camera_movement.s_camera_pos;
					brg_vec.Normalize();

					if(Physics.Raycast(target_pos + brg_vec * 10.0f, brg_vec, out s_raycast_hit, 750.0f, m_layer_mask))
					{
						if(s_raycast_hit.collider && s_raycast_hit.collider.gameObject.layer == 4)
							if(Physics.Raycast(s_raycast_hit.point + brg_vec * 2.0f, brg_vec, out s_raycast_hit, 750.0f, (int)(m_layer_mask.value & (long)s_bomb_water_default_exclusion_mask)))
								m_layer_mask.value = (int)((long)m_layer_mask.value & (long)s_bomb_water_exclusion_mask);
						
						m_speed = Mathf.Clamp(Vector3.Distance(target_pos, s_raycast_hit.point), 100.0f, 240.0f);
					}
					else
					{
						m_speed = 100; 
					}

					// The bullet faces along the player's forward, while m_bomb_target_dir follows
					// the camera ray.
					m_transform.forward = player_controller.GetPlayer(sender_trans).transform.forward;
					
					m_bomb_target_dir = brg_vec;
					m_bomb_target_dir.Normalize();
					
					m_bullet_dir = m_bomb_target_dir + m_transform.forward * (240.0f / m_speed);
					m_bullet_dir.Normalize();
				}
			}
			else
			{
				// A zero requested speed falls back to the inspector speed.
				m_speed = _speed == 0? speed: _speed;
				m_bullet_dir = m_transform.forward;
			}
		}
		else
		{
			m_speed = _speed == 0? speed: _speed;
			m_bullet_dir = m_transform.forward;
		}

		if(follow_player_height)
		{
			// The horizontal copy of the start direction is reused every frame by
			// follow_player_height bullets that are not homing.
			m_bullet_dir_xz = m_bullet_dir;
			m_bullet_dir_xz.y = 0;
			m_bullet_dir_xz.Normalize();
		}

		m_explosion_timer = explosion_timer;
		m_lifetime = m_max_lifetime;
		
		if(locked_rotation)
			m_transform.rotation = trs_rot;

		m_enemy_to_follow = null;
		// A cannon-parented bullet keeps its smoke off and does not start AfterEmit;
		// UpdateInternal also leaves it still while it stays parented.
		if(parent_cannon)
		{
			if(particle_smoke)
				particle_smoke.SetActive(false);
		}	
		else
		{
			AfterEmit();
		}
	}

	public virtual void AfterEmit()
	{
		if(parent_cannon)
			m_bullet_dir = m_transform.forward;
	
		if(particle_smoke)
		{
			particle_smoke.SetActive(true);
			
			// Old particles are cleared so smoke from the previous flight does not show at the new
			// spot.
			if(particle_smoke.particleEmitter)
			{
				particle_smoke.particleEmitter.ClearParticles();
				particle_smoke.particleEmitter.emit = true;
			}
			else if(particle_smoke.particleSystem)
			{
				particle_smoke.particleSystem.Clear();
				particle_smoke.particleSystem.enableEmission = true;
			}
			
			// Restores the trail length shortened by DeactivateBullet.
			if(m_trail_renderer)
				m_trail_renderer.time = m_trail_orig_time;
		}
		
		if(follow_player != 0)
			StartCoroutine(DelayedEnemyToFollowCR());
		if(direction_noise != 0)
			StartCoroutine(DirectionNoiseCR());

		if(destroyable_obj)
			destroyable_obj.gameObject.SendMessage("OnSpawn", null, SendMessageOptions.DontRequireReceiver);
	}

	public virtual void SetBulletIx(object _bullet_ix)
	{
		// The argument must be a boxed int, or the cast throws InvalidCastException.
		m_bullet_ix = (int)_bullet_ix;
	}
	
	public virtual void SetEnemyToFollow(Transform _enemy_to_follow)
	{
		m_enemy_to_follow = _enemy_to_follow;
	}
	
	public virtual IEnumerator DelayedEnemyToFollowCR()
	{  
		if(follow_delay != 0)
			yield return new WaitForSeconds(follow_delay);
		// Layer-10 bullets home on a random air enemy; all others home on the player.
		if(gameObject.layer == 10)
			AssignEnemyToFollow();
		else
			m_enemy_to_follow = player_controller.s_player_transform;
		// With a stop delay, homing ends after that many seconds and the target is told, except
		// for layer-10 bullets.
		if(follow_stop_delay != 0)
		{
			yield return new WaitForSeconds(follow_stop_delay);
			if(m_enemy_to_follow && gameObject.layer != 10)
				m_enemy_to_follow.SendMessage("ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver);
			m_enemy_to_follow = null;
		}
	}

	public virtual IEnumerator DirectionNoiseCR()
	{
		while(true)
		{
			// Every 0.2 seconds a new random offset of length direction_noise is drawn with z
			// zeroed; UpdateInternal adds it to the homing direction.
			m_dir_noise_vector = Random.onUnitSphere * direction_noise;
			m_dir_noise_vector.z = 0;
			
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	public virtual void AssignEnemyToFollow()
	{
		m_enemy_to_follow = globals.s_instance.GetRandomEnemyTransform(eActiveEnemyType.AET_ENEMY_AIR, null); 
		if(m_enemy_to_follow)
			m_enemy_to_follow.SendMessage("SetFollowingBullet", this, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// A null receiver means a timed or height explosion rather than a hit on an object.
	/// </summary>
	public virtual IEnumerator BulletHit(GameObject receiver)
	{
		
		if(receiver)
		{
			if(on_hit_activate) on_hit_activate.SetActive(true);
		}
		else
		{
			if(on_explosion_activate) on_explosion_activate.SetActive(true);
		}

		if(particle_explosion)
		{
			s_explosion_pos = m_animated_transform.position;
			// Gravity bullets show their explosion 3 units higher.
			if(gravity != 0)
				s_explosion_pos.y += 3.0f;
			s_clone_explosion = (GameObject)Instantiate(particle_explosion, s_explosion_pos, Quaternion.identity);
			s_clone_explosion.particleEmitter.emit = true;
		}
		
		if(particle_explosion_2)
		{
			s_explosion_pos = m_animated_transform.position;
			if(gravity != 0)
				s_explosion_pos.y += 3.0f;
			s_clone_explosion = (GameObject)Instantiate(particle_explosion_2, s_explosion_pos, Quaternion.identity);
			s_clone_explosion.particleEmitter.emit = true;
		}

		// The water explosion plays only when the receiver is on layer 4; otherwise the ground
		// explosion plays, including when there is no receiver.
		if(explosion_water && receiver && receiver.layer == 4)
			explosion_water.OnExplosion(m_animated_transform.position);
		else if(explosion_ground)
			explosion_ground.OnExplosion(m_animated_transform.position);
		
		// Volumetric bullets skip direct damage and pass the receiver to the volumetric explosion
		// instead.
		if(receiver && !m_explosion_volumetric)
			receiver.SendMessage("OnDamage", damage, SendMessageOptions.DontRequireReceiver);

		if(m_enemy_to_follow)
			m_enemy_to_follow.SendMessage("ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver);

		if(sound_explosion)
		{
			sound_explosion.Stop();
			sound_explosion.Play();
		}

		if(explosion_radius > 0)
		{
			if((m_layer_mask.value & s_player_layer_mask) != 0)
			{
				float dist = Vector3.Distance(m_animated_transform.position, player_controller.s_player_pos);
				
				// Damage falls off linearly with distance: damage 10, radius 20 and distance 5
				// give 10 × (1 − 0.25) = 7.5.
				if(dist < explosion_radius)
					player_controller.s_player.SendMessage("OnDamage", damage * (1.0f - dist / explosion_radius)); 

				if(GlobalEx.s_coop && player_controller.s_instance_player_2)
				{
					dist = Vector3.Distance(m_animated_transform.position, player_controller.s_instance_player_2.GetPlayerPos());
					if(dist < explosion_radius)
						player_controller.s_instance_player_2.SendMessage("OnDamage", damage * (1.0f - dist / explosion_radius)); 
				}
			}
			else if(m_explosion_volumetric)
			{
				// The bullet is hidden and marked as delayed, and deactivation waits until the
				// volumetric explosion coroutine ends.
				m_delayed_deactivation = true;
				
				if(renderer_obj)
					renderer_obj.gameObject.SetActive(false);

				if(destroyable_obj)
					destroyable_obj.OnBulletExploded();
				
				yield return StartCoroutine(m_explosion_volumetric.DoExplosionVolumetric(s_raycast_hit.point, receiver));
			}
		}
		
		// With stop_on_hit off, the bullet keeps flying after hitting an object, but explosions
		// with no receiver always end it.
		if(stop_on_hit || receiver == null)
			StartCoroutine(DeactivateBullet());
	}
	
	public virtual IEnumerator DeactivateBullet()
	{
		if(particle_smoke)
		{
			if(particle_smoke.particleEmitter)
				particle_smoke.particleEmitter.emit = false;
			else if(particle_smoke.particleSystem)
				particle_smoke.particleSystem.enableEmission = false;
			
			// The trail is cut to a quarter of its length while emission stops.
			if(m_trail_renderer)
				m_trail_renderer.time = m_trail_orig_time * 0.25f;
		}

		if(deactivate_delay > 0)
		{
			// During the wait the bullet is hidden and UpdateInternal stops moving it.
			m_delayed_deactivation = true;

			if(renderer_obj)
				renderer_obj.gameObject.SetActive(false);

			if(destroyable_obj)
				destroyable_obj.OnBulletExploded();
			
			yield return new WaitForSeconds(deactivate_delay);
		}
		
		DeactivateBulletInternal();
	}
	
	public virtual void DeactivateBulletInternal()
	{	
		// Resetting to -1 means a second call cannot return the same slot twice.
		if(m_bullet_ix != -1)
		{
			BulletsManager.DeactivateBullet(m_bullet_ix); 
			m_bullet_ix = -1;
		}
			
		if(parent_cannon)
			m_transform.parent = null;
		
		gameObject.SetActive(false);
	}
	
	public virtual void DeactivateBulletOnLevelExit()
	{
		// On level exit there is no delay and no return to BulletsManager; only the slot index is
		// forgotten.
		if(particle_smoke)
			if(particle_smoke.particleEmitter)
				particle_smoke.particleEmitter.emit = false;
			else if(particle_smoke.particleSystem)
				particle_smoke.particleSystem.enableEmission = false;
		
		m_bullet_ix = -1;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Each call steers, applies gravity, moves and tests for hits, then runs the timers, spin and
	/// lifetime, stopping early on a hit.
	/// </summary>
	public virtual void UpdateInternal()
	{
		if(m_delayed_deactivation)
			return;
		
		if(m_transform.parent && parent_cannon)
			return;
		
		if(m_enemy_to_follow)
		{
			Vector3 target_dir = m_enemy_to_follow.position - m_transform.position;
			if(direction_noise != 0)
				target_dir = target_dir.normalized + m_dir_noise_vector;
			// Turns a fraction follow_player × deltaTime of the way toward the target each call.
			m_bullet_dir = Vector3.Slerp(m_bullet_dir, target_dir.normalized, follow_player * Time.deltaTime);
			if(!locked_rotation)
				m_transform.forward = m_bullet_dir;
		}
		else if(follow_player_height)
		{
			m_bullet_dir = m_bullet_dir_xz;
		}
		
		if(gravity != 0)
		{
			if(gameObject.layer == 10)
			{
				// Bombs bend toward the target at 5 × deltaTime per call, tilt their nose down at
				// 1 unit per second, and gain 9.81 speed per second.
				m_bullet_dir = Vector3.Lerp(m_bullet_dir, m_bomb_target_dir, 5.0f * Time.deltaTime);
				m_bullet_dir.Normalize();
				
				Vector3 trs_vec = m_transform.forward;
				trs_vec.y -= 1.0f * Time.deltaTime;
				
				m_transform.forward = trs_vec.normalized;
				
				m_speed += 9.81f * Time.deltaTime;
			}
			else
			{
				// The drop shrinks as speed grows: gravity 1, speed 50 and dt 0.02 lower y by
				// about 0.0039 before normalizing.
				m_bullet_dir.y -= gravity * 9.81f * Time.deltaTime / m_speed;
				m_bullet_dir.Normalize();
				m_transform.rotation = Quaternion.LookRotation(m_bullet_dir);
			}
		}

		Collider[] object_array;

		// Player-targeting bullets move first, then check distance to each player.
		if((m_layer_mask.value & s_player_layer_mask) != 0)
		{
			m_transform.position += m_bullet_dir * m_speed * Time.deltaTime;
			
			if(follow_player_height)
			{
				// Closes 2 × deltaTime of the height gap each call, about 4 percent at dt 0.02.
				float  	toY = m_transform.position.y + ((player_controller.s_player_height) - m_transform.position.y) * 2.0f * Time.deltaTime;
				Vector3 newPos = m_transform.position;
				newPos.y = 			toY;
				
				m_transform.position =	newPos;
			}
			
			s_player_dist = player_controller.s_player_pos - m_animated_transform.position;
			
			if(hit_radius != 0 && s_player_dist.sqrMagnitude < hit_radius * hit_radius)
			{
				// An inactive object cannot start coroutines, so it is released at once instead.
				if(gameObject.active)
					StartCoroutine(BulletHit(player_controller.s_player));
				else
					DeactivateBulletInternal();
				return;
			}
			
			// Besides hit_radius, the shared player hit radius also counts as a hit.
			if(s_player_dist.sqrMagnitude < player_controller.s_player_hit_radius_sq && Time.deltaTime != 0)
			{
				if(gameObject.active)
					StartCoroutine(BulletHit(player_controller.s_player));
				else
					DeactivateBulletInternal();
				return;
			}

			if(GlobalEx.s_coop && player_controller.s_instance_player_2)
			{
				s_player_dist = player_controller.s_instance_player_2.GetPlayerPos() - m_animated_transform.position;
				
				if(hit_radius != 0 && s_player_dist.sqrMagnitude < hit_radius * hit_radius)
				{
					if(gameObject.active)
						StartCoroutine(BulletHit(player_controller.s_instance_player_2.gameObject));
					else
						DeactivateBulletInternal();
					return;
				}
				
				if(s_player_dist.sqrMagnitude < player_controller.s_player_hit_radius_sq && Time.deltaTime != 0)
				{
					if(gameObject.active)
						StartCoroutine(BulletHit(player_controller.s_instance_player_2.gameObject));
					else
						DeactivateBulletInternal();
					return;
				}
			}
		}
		else if(hit_radius != 0)
		{
			if(Time.deltaTime != 0)
			{
				m_transform.position += m_bullet_dir * m_speed * Time.deltaTime;

				if(follow_player_height)
				{
					float  	toY = m_transform.position.y + ((player_controller.s_player_height) - m_transform.position.y) * 2.0f * Time.deltaTime;
					Vector3 newPos = m_transform.position;
					newPos.y = 			toY;
					
					m_transform.position =	newPos;
				}

				// After moving, the first collider found inside hit_radius becomes the receiver.
				object_array = Physics.OverlapSphere(m_animated_transform.position, hit_radius, m_layer_mask);
				
				if(object_array.Length != 0)
				{
					if(gameObject.active)
						StartCoroutine(BulletHit(object_array[0].gameObject));
					else
						DeactivateBulletInternal();
					return;
				}
			}
		}
		else
		{
			// Before moving, the ray covers exactly this call's travel, so fast bullets cannot
			// pass through thin colliders.
			if(Time.deltaTime != 0 && m_speed != 0 && Physics.Raycast(m_animated_transform.position, m_bullet_dir, out s_raycast_hit, m_speed * Time.deltaTime, m_layer_mask))
			{
				if(gameObject.active)
					StartCoroutine(BulletHit(s_raycast_hit.collider.gameObject));
				else
					DeactivateBulletInternal();
						
				// A decal is placed at the hit point even when the bullet was released without
				// exploding.
				DecalSet.DecalCast(s_raycast_hit, damage);
				return;
			}
			
			m_transform.position += m_bullet_dir * m_speed * Time.deltaTime;
			if(follow_player_height)
			{
				float  	toY = m_transform.position.y + ((player_controller.s_player_height) - m_transform.position.y) * 2.0f * Time.deltaTime;
				Vector3 newPos = m_transform.position;
				newPos.y = 			toY;
				
				m_transform.position =	newPos;
			}
		}

		if(m_explosion_timer > 0)
		{
			m_explosion_timer -= Time.deltaTime;
			// The timer is set to zero so the explosion fires once.
			if(m_explosion_timer <= 0)		
			{
				m_explosion_timer = 0;

				if(gameObject.active)
					StartCoroutine(BulletHit(null));
				else
					DeactivateBulletInternal();
			}
		}

		if(explode_player_height)
		{
			// Fires on every call while the bullet stays above the player's height.
			if(m_animated_transform.position.y > player_controller.s_player_height)
			{
				if(gameObject.active)
					StartCoroutine(BulletHit(null));
				else
					DeactivateBulletInternal();
			}
		}
		
		if(billboard)
			m_transform.rotation = Quaternion.LookRotation(camera_movement.s_camera_transform.up);
		
		if(rot_transform)
			rot_transform.Rotate(m_rot_axis * Time.deltaTime);

		m_lifetime -= Time.deltaTime;
		
		// Once the lifetime runs out, the bullet is released without exploding, and any followed
		// target is told first.
		if(m_lifetime < 0)
		{
			if(m_enemy_to_follow)
				m_enemy_to_follow.SendMessage("ClearFollowingBullet", this, SendMessageOptions.DontRequireReceiver);

			if(gameObject.activeSelf)
				StartCoroutine(DeactivateBullet());
			else
				DeactivateBulletInternal();
		}
	}
	
	public virtual IEnumerator OnDestroyMy()
	{
		// Bullets already hidden and waiting are left alone.
		if(m_delayed_deactivation)
			yield break;
		
		// Waits one frame before the destroy effects.
		yield return null;
		
		if(on_destroy_activate) on_destroy_activate.SetActive(true);

		if(explosion_ground)
			explosion_ground.OnExplosion(m_animated_transform.position);

		StartCoroutine(DeactivateBullet());
	}
	
	public virtual Transform GetTransform()
	{
		return m_transform;
	}
	
	public virtual ExplosionVolumetric GetExplosionVolumetric()
	{
		return m_explosion_volumetric;
	}
	
	public virtual void SetSpeed(float _speed)
	{
		// Overrides the speed chosen at emit, including the bomb speed.
		m_speed = _speed;
	}

	// A plain bullet cannot be shot down; BulletEx can.
	public virtual void OnDamage(float _damage)
	{
	}
}
