/*
 * Fires shots from a list of cannon transforms, either as particles from one shared emitter or
 * through a bullet manager, and plays muzzle particles, light flashes, animations and sounds with
 * each volley. EnableShooting starts a repeating OnCannonFire at an interval of m_cannon_timer
 * after m_first_shoot_delay. Each tick either fires one volley through CannonFire or starts the
 * SpreadCannonFire coroutine, which fires a sweep of volleys over spread_rot_time. CannonFire
 * calls CreateBullet for each shot; enemy shots are aimed at the player or set by the camera's
 * yaw, and are often projected onto the player plane. Objects on layer 10 count as player weapons.
 * The statics s_cannon_pos and s_cannon_y_rot are rewritten by every enemy shot, and
 * s_enemy_shooting_enabled gates all enemy weapons.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class weapons : MonoBehaviour
{
	public BulletsManager bullet_canon_mng;
	public eBulletType bullet_type = eBulletType.BULLET_NONE;
	public ParticleEmitter bullet_particle;
	public bool fixed_bullet_particler;
	public bool fixed_particler_shadow;
	public float bullet_speed;
	public Transform[] cannon_list;
	/// <summary>
	/// Awake turns this into the invoke interval, e.g. 8 gives 0.125 s between OnCannonFire ticks.
	/// </summary>
	public float cannon_firerate = 8f;	//shots per second
	public bool cannon_autofire = false;
	public bool canon_use_pitch = false;
	public bool shoot_enemy_height = true;
	public bool shoot_to_enemy = true;
	public bool one_shot_per_cannon = false;
	public float spread_range_angle = 0f;
	public float spread_range_offset = 0f;
	/// <summary>
	/// Number of bullets in one spread volley; Awake spreads spread_range_angle evenly over them,
	/// e.g. 60 degrees over 4 bullets gives 20 degree steps.
	/// </summary>
	public float spread_cnt = 0f;
	public float spread_rot_angle = 0f;
	/// <summary>
	/// CreateBullet checks only for 0 (offset about X); any other value offsets about Y.
	/// </summary>
	public int spread_rot_axis_XYZ = 1;	//X = 0, Y = 1, Z = 2
	/// <summary>
	/// Length of one spread sweep in seconds; 0 means OnCannonFire never starts SpreadCannonFire.
	/// </summary>
	public float spread_rot_time = 0f;
	/// <summary>
	/// Volleys per second inside a sweep; when it is 0 or less, m_spread_cannon_timer keeps its
	/// default of 1 s.
	/// </summary>
	public float spread_firerate = 1f;
	public float spread_pos_offset = 0f;
	public float spread_pos_angle_weight = 0f;
	public ParticleEmitter shoot_particle;
	public ParticleEmitter[] shoot_particle_list;
	public bool shoot_particle_external = false;
	public Light[] light_list;
	public AudioSource shoot_sound;
	public AudioSource[] shoot_sound_list;
	public bool sound_only_first_bullet = false;
	public float sound_randomize_pitch = 0f;
	public float first_shoot_delay = 1f;
	public float first_shoot_delay_offset = 0f;
	public Animation play_animation;
	public bool play_anim_backward = false;
	public Animation[] animation_list;
	public bool on_enable_autofire = false;
	public Texture gizmo_icon;

	//private's
	private Transform m_enemy_plane;
	/// <summary>
	/// Seconds between OnCannonFire ticks; it is also the bomb reload time and the base for
	/// SetShootDelayForChain.
	/// </summary>
	private float m_cannon_timer = 0f;
	/// <summary>
	/// Loop indices stored as fields; CannonFire and OnBombFire both use ix.
	/// </summary>
	private int ix = 0;
	private int si = 0;
	/// <summary>
	/// Next cannon to fire when one_shot_per_cannon is set; wraps to 0 at m_cannon_cnt.
	/// </summary>
	private int m_cannon_ix = 0;
	private Transform m_owner_transform;
	/// <summary>
	/// Yaw offset added to each shot; a spread volley sets it to spread_range_offset plus the sweep
	/// angle and then adds m_spread_angle_part per bullet.
	/// </summary>
	private float m_angle_offset = 0f;
	/// <summary>
	/// Time left in the current sweep; 0 means no sweep is running, which OnCannonFire checks
	/// before starting a new one.
	/// </summary>
	protected float m_spread_rot_time = 0f;
	private float m_inv_spread_rot_time = 1f;
	private float m_spread_cannon_timer = 1f;
	/// <summary>
	/// Sweep rotation, which grows from 0 toward spread_rot_angle as m_spread_rot_time runs down.
	/// </summary>
	private float m_spread_rot_angle = 0f;
	private bool m_shooting_enabled = false;
	private float m_spread_angle_part = 0f;
	private bool m_player_weapon = false;
	private Transform m_bullet_particle_transform;
	/// <summary>
	/// Non-zero while a bomb reload is counting down.
	/// </summary>
	private float m_bomb_reloading_timer = 0f;
	private int m_cannon_cnt;
	private int m_shoot_particle_cnt;
	private float m_first_shoot_delay = 1f;
	/// <summary>
	/// Emitter or prefab speed taken in Awake; the shared emitter is put back to this after each
	/// shot that overrides its speed.
	/// </summary>
	protected float m_orig_bullet_speed = 0f;
	private int m_light_cnt;
	/// <summary>
	/// Each light's authored intensity, so FlashLight can fade from it.
	/// </summary>
	private float[] m_light_intensity_list;
	private int m_shoot_sound_ix = 0;
	/// <summary>
	/// A looping shoot_sound plays for as long as shooting is enabled instead of once per shot.
	/// </summary>
	private bool m_shoot_sound_loop;

	/// <summary>
	/// m_attack_rot and m_attack_rot_spread come from SetWeaponAttackParams and turn enemy shots.
	/// </summary>
	private float m_attack_rot = 0;
	private float m_attack_rot_spread = 0;
	/// <summary>
	/// Awake changes this for enemies to SHOOT_TO_PLAYER or SHOOT_TO_CAMERA, depending on
	/// shoot_to_enemy.
	/// </summary>
	private ShootDirectionType m_shoot_dir_type = ShootDirectionType.CANNON;
	/// <summary>
	/// Shared by all instances; each enemy shot writes its spawn position here.
	/// </summary>
	[System.NonSerialized]
	public static Vector3 s_cannon_pos;
	[System.NonSerialized]
	public static float s_cannon_y_rot;

	
	public virtual void Awake()
	{
		// The layer test here picks which CreateBullet path every shot takes.
		m_player_weapon = (gameObject.layer == 10);
		if(bullet_canon_mng)
			bullet_canon_mng = BulletsManager.CreatePrefabInstance(bullet_canon_mng);

		if(bullet_particle)
			bullet_particle = ParticleManager.CreatePrefabInstance(bullet_particle);
		
		// Without a bullet manager or particle emitter, BulletSet.SetWeaponBullet is asked to
		// supply one.
		if(!bullet_canon_mng && !bullet_particle)
			BulletSet.SetWeaponBullet(this);
		
		// With 1 or fewer bullets there is no step, which avoids dividing by zero at spread_cnt 1.
		m_spread_angle_part = (spread_cnt <= 1 ? 0 : spread_range_angle / (spread_cnt - 1));

		m_bullet_particle_transform = (!bullet_particle ? null : bullet_particle.transform);

		m_cannon_timer = 1 / cannon_firerate;
		if(spread_firerate > 0) m_spread_cannon_timer = 1 / spread_firerate;

		// cannon_list, shoot_particle_list and light_list must be assigned arrays, because their
		// Length is read directly.
		m_cannon_cnt = cannon_list.Length;
		m_shoot_particle_cnt = shoot_particle_list.Length;


		m_light_cnt = light_list.Length;
		if(m_light_cnt != 0)	//Find original intensity and hide lights
		{
			m_light_intensity_list = new float[m_light_cnt];
			for(var ii = 0; ii < m_light_cnt; ii++)
			{
				m_light_intensity_list[ii] = light_list[ii].intensity;
				// Lights start hidden and are shown only while FlashLight runs.
				light_list[ii].gameObject.active = false;
			}
		}
		m_first_shoot_delay = first_shoot_delay + first_shoot_delay_offset;
		
		// m_orig_bullet_speed is still 0 here, so GetOrigBulletSpeed reads the emitter or prefab
		// speed.
		m_orig_bullet_speed = GetOrigBulletSpeed();

		// Kept as a reciprocal so the bullet sweep can scale its angle with a multiply.
		if(spread_rot_time > 0) m_inv_spread_rot_time = 1 / spread_rot_time;

		if(shoot_sound && shoot_sound.loop) m_shoot_sound_loop = true;

		if(!m_player_weapon)
		{
			m_shoot_dir_type = (shoot_to_enemy ? ShootDirectionType.SHOOT_TO_PLAYER : ShootDirectionType.SHOOT_TO_CAMERA);
		}
	}

	public virtual void Start()
	{
		// Only enemies need the player transform, which SHOOT_TO_PLAYER aiming in CreateBullet
		// uses.
		if(!m_player_weapon)
			m_enemy_plane = player_controller.s_player_transform;
	}

	/// <summary>
	/// Resets the first delay that SetShootDelay or SetShootDelayForChain may have changed, then
	/// starts auto fire.
	/// </summary>
	public virtual void OnSpawn()
	{
		m_first_shoot_delay = first_shoot_delay + first_shoot_delay_offset;

		if(cannon_autofire)
			EnableShooting(true);
	}

	/// <summary>
	/// For prefabs that stay parented to the cannon, puts one bullet under each empty cannon;
	/// CreateBullet later detaches it to fire it.
	/// </summary>
	public virtual void PrepareAttachedBullets()
	{
		if(bullet_canon_mng && bullet_canon_mng.GetBullet() && bullet_canon_mng.GetBullet().parent_cannon)
		{
			for(var ii = 0; ii < cannon_list.Length; ii++)
				if(cannon_list[ii].childCount == 0)
					bullet_canon_mng.EmitBullet(cannon_list[ii], cannon_list[ii].position, cannon_list[ii].rotation);
		}
	}

	public virtual void InitWeapon()
	{
		m_first_shoot_delay = first_shoot_delay + first_shoot_delay_offset;
	}

	public virtual void OnDisable()
	{
		EnableShooting(false);

		if(play_animation)
			play_animation.Stop();
	}

	/// <summary>
	/// Coroutines stop when the object is disabled, so a FlashLight cut short would leave its light
	/// on; this hides them all again.
	/// </summary>
	public virtual void OnEnable()
	{
		if(m_light_cnt != 0)	//Hide lights
		{
			for(var ii = 0; ii < m_light_cnt; ii++)
				light_list[ii].gameObject.active = false;
		}
		m_bomb_reloading_timer = 0;
		
		if(on_enable_autofire)
			EnableShooting(true);
	}

	public virtual void OnDestroyMy()
	{
		EnableShooting(false);

		if(play_animation)
			play_animation.Stop();
	}

	/// <summary>
	/// When already shooting, restarts the repeating invoke so the new delay applies now, and
	/// clears the sweep time so a new sweep can start.
	/// </summary>
	public virtual void SetShootDelay(float _shoot_delay)
	{
		m_first_shoot_delay = _shoot_delay + first_shoot_delay_offset;
		if(m_shooting_enabled)
		{
			CancelInvoke("OnCannonFire");
			InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
			m_spread_rot_time = 0;
		}
	}

	/// <summary>
	/// Delay as a fraction of the interval, e.g. 0.5 at 8 shots per second gives 0.0625 s; it
	/// applies only when shooting is next started.
	/// </summary>
	public virtual void SetShootDelayForChain(float _shoot_delay_ratio)
	{
		m_first_shoot_delay = _shoot_delay_ratio * m_cannon_timer;
	}

	/// <summary>
	/// Changes only the stored interval; a running InvokeRepeating keeps its old rate until
	/// SetShootDelay or EnableShooting restarts it.
	/// </summary>
	public virtual void SetFirerate(float _cannon_firerate)
	{
		m_cannon_timer = 1 / _cannon_firerate;
	}

	public virtual void OnCannonFire()
	{
		// Enemy weapons stay silent while the static gate is off, but the invoke keeps running.
		if(!m_player_weapon && !s_enemy_shooting_enabled)
			return;

		// A sweep starts only when none is running; a tick during a sweep, or any tick without
		// spread settings, fires a normal volley.
		if(spread_cnt != 0 && spread_rot_time > 0 && m_spread_rot_time == 0)
		{
			StartCoroutine(SpreadCannonFire());
		}
		else
		{
			PlayShootSound();
			CannonFire(false);
		}
	}

	public virtual void PlayShootSound()
	{
		// Skips all shoot sounds while audio is muted or the main menu preview is active.
		if(AudioListener.volume == 0 || PlayerSpecialWeapon.s_main_menu_preview)
			return;
		
		// A looping shoot_sound is handled by EnableShooting, so in that case this falls through
		// to the sound list, which plays its sounds in turn.
		if(shoot_sound && !m_shoot_sound_loop)
		{
			if(sound_randomize_pitch != 0)
				shoot_sound.pitch = Random.Range(1 - sound_randomize_pitch, 1 + sound_randomize_pitch);
					
			SoundManagerLanvora.Play(shoot_sound);
		}
		else if(shoot_sound_list.Length != 0)
		{
			if(sound_randomize_pitch != 0)
				shoot_sound_list[m_shoot_sound_ix].pitch = Random.Range(1 - sound_randomize_pitch, 1 + sound_randomize_pitch);
					
			SoundManagerLanvora.Play(shoot_sound_list[m_shoot_sound_ix]);
			
			m_shoot_sound_ix++;
			if(m_shoot_sound_ix >= shoot_sound_list.Length)
				m_shoot_sound_ix = 0;
		}
	}

	private void CannonFire(bool _spread_fire)
	{
		// Each call fires only the cannon at m_cannon_ix and uses the muzzle particle, light and
		// animation with the same index, each checked against its list length.
		if(one_shot_per_cannon)		//1. Case
		{
			if(m_cannon_ix < m_shoot_particle_cnt && shoot_particle_list[m_cannon_ix] != null)
			{
				if(shoot_particle_external)
				{
					shoot_particle_list[m_cannon_ix].transform.position = cannon_list[m_cannon_ix].position;
					shoot_particle_list[m_cannon_ix].transform.rotation = cannon_list[m_cannon_ix].rotation;
				}
				shoot_particle_list[m_cannon_ix].Emit(1);
			}

			if(m_cannon_ix < m_light_cnt)
				StartCoroutine(FlashLight(m_cannon_ix));

			if(m_cannon_ix < animation_list.Length)
				animation_list[m_cannon_ix].Play();

			if(m_cannon_ix < m_cannon_cnt)
			{
				if(_spread_fire)
				{						
					// In a spread volley one cannon fires spread_cnt bullets, each turned one more
					// m_spread_angle_part.
					for(si = 0; si < spread_cnt; si++)
					{						
						UpdateSpreadAnimatedBulletSpeed(si);
						
						CreateBullet(cannon_list[m_cannon_ix]);	
						m_angle_offset += m_spread_angle_part;
					}
				}
				else
				{
					CreateBullet(cannon_list[m_cannon_ix]);
				}
			}

			m_cannon_ix++;
			if(m_cannon_ix >= m_cannon_cnt)
				m_cannon_ix = 0;
		}
		else		//2. Case
		{
			// All cannons fire at once; the single shoot_particle takes priority over the
			// per-cannon list.
			if(shoot_particle)
			{
				if(shoot_particle_external)
				{
					shoot_particle.transform.position = cannon_list[0].position;
					shoot_particle.transform.rotation = cannon_list[0].rotation;
				}
				shoot_particle.Emit(1);			
			}
			else if(m_shoot_particle_cnt != 0)
			{
				// Moves muzzle emitter i onto cannon i, so cannon_list needs at least
				// m_shoot_particle_cnt entries.
				if(shoot_particle_external)
				{
					for(ix = 0; ix < m_shoot_particle_cnt; ix++)
					{					
						shoot_particle_list[ix].transform.position = cannon_list[ix].position;
						shoot_particle_list[ix].transform.rotation = cannon_list[ix].rotation;
						shoot_particle_list[ix].Emit();
					}
				}
				else
				{
					for(ix = 0; ix < m_shoot_particle_cnt; ix++)
					{
						shoot_particle_list[ix].Emit();
					}
				}
			}

			if(m_light_cnt != 0)
			{
				for(ix = 0; ix < m_light_cnt; ix++)
				{					
					StartCoroutine(FlashLight(ix));
				}
			}

			if(animation_list.Length != 0)
			{
				for(ix = 0; ix < animation_list.Length; ix++)
				{					
					animation_list[ix].Play();
				}
			}

			if(_spread_fire)
			{
				// For each spread step every cannon fires with the same offset, then the offset
				// moves on.
				for(si = 0; si < spread_cnt; si++)
				{						
					UpdateSpreadAnimatedBulletSpeed(si);

					for(ix = 0; ix < m_cannon_cnt; ix++)
					{					
						CreateBullet(cannon_list[ix]);
					}
					
					m_angle_offset += m_spread_angle_part;
				}
			}
			else
			{
				for(ix = 0; ix < m_cannon_cnt; ix++)
				{					
					CreateBullet(cannon_list[ix]);
				}
			}
		}
	}

	public virtual IEnumerator FlashLight(int _canon_index)
	{
		var light = light_list[_canon_index];
		// A light that is already lit is left alone, so overlapping shots do not restart its fade.
		if(light.gameObject.active)
			yield break;

		var max_intensity = m_light_intensity_list[_canon_index];
		light.gameObject.active = true;
		light.intensity = max_intensity;
		var timer = 0.2f;
		while(timer > 0)
		{
			// Fades in a straight line over 0.2 s: at 0.2 s left this gives full intensity, at 0.1
			// s half.
			light.intensity = max_intensity * timer * 5.0f;
			timer -= Time.deltaTime;
			yield return null;
		}
		light.gameObject.active = false;
	}

	/// <summary>
	/// Sets only the stored interval; nothing here restarts the invoke.
	/// </summary>
	public virtual void ResetCannonTimer()
	{
		m_cannon_timer = 0f;
	}

	public virtual IEnumerator SpreadCannonFire()
	{
		if(sound_only_first_bullet)
			PlayShootSound();

		m_spread_rot_time = spread_rot_time;
		m_spread_rot_angle = 0;

		// Scales the animation so it lasts exactly one sweep, e.g. a 2 s clip over a 0.5 s sweep
		// plays at speed 4; played backward it starts at the clip's end.
		if(play_animation)
		{
			play_animation.Play();

			IEnumerator enumerator = play_animation.GetEnumerator();
			while(enumerator.MoveNext())
			{
				AnimationState anim_state = (AnimationState)enumerator.Current;
				
				if(play_anim_backward)
				{
					anim_state.speed = -1.0f * play_animation.clip.length / spread_rot_time;
					anim_state.time = play_animation.clip.length;
				}
				else
				{
					anim_state.speed = play_animation.clip.length / spread_rot_time;
				}
			}
		}

		// Rockets: the emitter stays on, and each frame it is moved to where the camera ray
		// through cannon 0 meets the player plane.
		if(fixed_bullet_particler && bullet_particle)		//1. Case Rockets
		{
			if(canon_use_pitch)
			{
				var ray = new Ray();

				ray.origin = camera_movement.s_camera_pos;
				Vector3 my_dir = cannon_list[0].position - ray.origin;
				my_dir.Normalize();
				ray.direction = my_dir;
				
				float isect_dist;
				if(player_controller.s_player_plane.Raycast(ray, out isect_dist))
				{
					m_bullet_particle_transform.position = ray.GetPoint(isect_dist);
					m_bullet_particle_transform.rotation = Quaternion.Euler(0, cannon_list[0].rotation.eulerAngles.y, 0);	
				}

				bullet_particle.gameObject.active = true;
				bullet_particle.emit = true;

				// soft shadow projection offset
				ParticleRenderer particle_renderer = null;
				Camera shadow_camera = null;
				Vector4 shadow_proj_offset;
				if(fixed_particler_shadow)
				{
					// The shadow offset is used only when a shadow camera exists; with a null
					// renderer that step is skipped.
					particle_renderer = bullet_particle.gameObject.GetComponent("ParticleRenderer") as ParticleRenderer;
					shadow_camera = (camera_movement.s_instance.shadow_camera_trans ? camera_movement.s_instance.shadow_camera_trans.camera : null);
					if(shadow_camera == null)
						particle_renderer = null;
				}

				while(m_spread_rot_time > 0)
				{
					ray.origin = camera_movement.s_camera_pos;
					my_dir = cannon_list[0].position - ray.origin;
					my_dir.Normalize();
					ray.direction = my_dir;
					
					if(player_controller.s_player_plane.Raycast(ray, out isect_dist))
					{
						m_bullet_particle_transform.position = ray.GetPoint(isect_dist);
						m_bullet_particle_transform.rotation = Quaternion.Euler(0, cannon_list[0].rotation.eulerAngles.y, 0);	
					}

					if(particle_renderer != null)
					{
						// Offset from the projected emitter back to the real cannon, in shadow
						// camera space, with z and w zeroed so only the in-view shift reaches the
						// material.
						shadow_proj_offset = cannon_list[0].position - m_bullet_particle_transform.position;
						shadow_proj_offset = shadow_camera.worldToCameraMatrix.MultiplyVector(shadow_proj_offset);
						shadow_proj_offset.w = 0;
						shadow_proj_offset.z = 0;
						particle_renderer.material.SetVector("_ShadowProjOffset", shadow_proj_offset);
					}

					m_spread_rot_time -= Time.deltaTime;
					yield return null;
				}

				m_spread_rot_time = 0;
				bullet_particle.emit = false;
			}
			else		//2. Case Spinner Ball
			{
				// Spinner ball: one particle is emitted, and the emitter stays on for the length
				// of the sweep.
				bullet_particle.gameObject.active = true;
				bullet_particle.emit = true;
				bullet_particle.Emit(1);

				yield return new WaitForSeconds(m_spread_rot_time);
				m_spread_rot_time = 0;
				bullet_particle.emit = false;
			}
		}
		else	//3. Case Bullets
		{
			// The timer starts at 0 so the first volley fires on the first frame.
			float temp_cannon_timer = 0;
			while(m_spread_rot_time > 0)
			{
				temp_cannon_timer = Mathf.Max(temp_cannon_timer - Time.deltaTime, 0);

				if(temp_cannon_timer == 0)
				{
					// Each volley uses up one volley interval of the sweep, not real time; e.g. 1
					// s at 4 per second gives 4 volleys at 25%, 50%, 75% and 100% of
					// spread_rot_angle.
					m_spread_rot_time = Mathf.Max(m_spread_rot_time - m_spread_cannon_timer, 0);
					m_spread_rot_angle = spread_rot_angle * (1 - m_spread_rot_time * m_inv_spread_rot_time);

					if(!sound_only_first_bullet)
						PlayShootSound();
					
					temp_cannon_timer = m_spread_cannon_timer;
					m_angle_offset = spread_range_offset + m_spread_rot_angle;
					CannonFire(true);
				}

				yield return null;
			}
		}
	}	

	public virtual IEnumerator OnBombFire(Quaternion bomb_rot)
	{	
		// Further bombs are ignored until the reload ends.
		if(m_bomb_reloading_timer != 0)
			yield break;

		for(ix = 0; ix < m_cannon_cnt; ix++)
		{
			CreateBombBullet(cannon_list[ix], bomb_rot);
		}

		// The reload lasts one cannon interval, and the player's reload bar is shown during it.
		m_bomb_reloading_timer = m_cannon_timer;
		player_controller.s_instance.ShowBombReloadBar(true);		
		while(m_bomb_reloading_timer != 0)
		{
			m_bomb_reloading_timer -= Time.deltaTime;
			yield return null;
			// Any value below 0.01, including negatives after a long frame, becomes exactly 0,
			// which ends the loop and IsBombReloading.
			if(m_bomb_reloading_timer < 0.01f)
				m_bomb_reloading_timer = 0;
		}
		player_controller.s_instance.ShowBombReloadBar(false);
	}

	public virtual void SetOwnerTransform(Transform owner_transform)
	{
		m_owner_transform = owner_transform;
	}

	public virtual void CreateBullet(Transform cannon_transform)
	{		
		if(m_player_weapon)		//Player Weapon
		{
			// Player weapons with a fixed particle emitter emit nothing here; SpreadCannonFire
			// drives them.
			if(!fixed_bullet_particler)
			{
				if(bullet_particle)	//Emit Particle (player's bullets are particles)
				{
					m_bullet_particle_transform.position = cannon_transform.position;
					m_bullet_particle_transform.rotation = cannon_transform.rotation;
					bullet_particle.Emit(1);
				}
				else	//Emit Bullet
				{
					// Bullet manager shots keep only the cannon's yaw plus the spread offset,
					// dropping pitch and roll.
					bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, Quaternion.Euler(0, cannon_transform.rotation.eulerAngles.y + m_angle_offset, 0), bullet_speed);
				}
			}
		}
		else	//Enemy Weapon
		{
			//Check if there is some valid cannon transform assigned to weapons and check if btn BulletManager or PartileEmitter is assigned
			if(!cannon_transform || (!bullet_canon_mng && !bullet_particle))
				return;

			// Starts at the cannon; the branches below may project it onto the player plane or
			// flatten its height.
			s_cannon_pos = cannon_transform.position;

			// For SHOOT_TO_CAMERA the yaw is the camera's yaw minus 180 plus m_attack_rot; other
			// modes leave it 0 and take yaw elsewhere.
			s_cannon_y_rot = (m_shoot_dir_type == ShootDirectionType.SHOOT_TO_CAMERA ? camera_movement.s_camera_transform.rotation.eulerAngles.y - 180 + m_attack_rot : 0);

			if(canon_use_pitch)
			{
				if(m_shoot_dir_type == ShootDirectionType.SHOOT_TO_PLAYER)		//Pitch to Player
				{
					var ray = new Ray();
				
					ray.origin = camera_movement.s_camera_pos;
					Vector3 my_dir = cannon_transform.position - ray.origin;
					my_dir.Normalize();
					ray.direction = my_dir;
				
					float isect_dist;
					// Projects the cannon, as seen from the camera, onto the player plane; if the
					// ray misses, no bullet is made.
					if(player_controller.s_player_plane.Raycast(ray, out isect_dist))
					{
						s_cannon_pos = ray.GetPoint(isect_dist);	//Calculate DIR from Cannon Position to Pitched Position of the player
						
						Vector3 dir = m_enemy_plane.position - s_cannon_pos; //Target position is pitched
						if(bullet_particle)		//Advance some distance due to camera movement during the bullet flight
							dir.z += camera_movement.s_speed * dir.magnitude / bullet_particle.localVelocity.z;

						var rotation = new Quaternion();
						rotation.SetLookRotation(dir);
						
						//Emit Bullet Particle or BulletManager
						if(bullet_particle)
						{
							// Starts the particle spread_pos_offset out along the offset yaw
							// (0.017453292 turns degrees into radians); a weight of 0 keeps shots
							// parallel, and 1 makes them radial.
							if(spread_pos_offset != 0)	//Offset another partielEmitter (e.g radial shotgun pattern)
							{
								var y_rot = rotation.eulerAngles.y;
								var anlge_rad = 0.017453292f * (y_rot + m_angle_offset);	//Calculate new position offset1
								var sinf = Mathf.Sin(anlge_rad);
								var cosf = Mathf.Cos(anlge_rad);

								m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new Vector3(sinf, 0, cosf);
								m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset * spread_pos_angle_weight, 0); //Angle offset
							}
							else
							{
								m_bullet_particle_transform.position = s_cannon_pos;
								m_bullet_particle_transform.rotation = Quaternion.Euler(0, rotation.eulerAngles.y + m_angle_offset, 0);
							}
							
							bullet_particle.gameObject.active = true;
							
							// Overrides the shared emitter's forward speed for this one particle,
							// then puts m_orig_bullet_speed back.
							if(bullet_speed != 0)
							{
								var temp_localVel = bullet_particle.localVelocity;
								temp_localVel.z = bullet_speed;
								bullet_particle.localVelocity = temp_localVel;

								bullet_particle.Emit(1);
								
								temp_localVel = bullet_particle.localVelocity;
								temp_localVel.z = m_orig_bullet_speed;
								bullet_particle.localVelocity = temp_localVel;
							}
							else
								bullet_particle.Emit(1);
						}
						else
						{
							bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, rotation.eulerAngles.y + m_angle_offset, 0), bullet_speed);
						}
					}
				}
				else		//Pitched to Camera
				{						
					// Reached for every direction type except SHOOT_TO_PLAYER, CANNON included;
					// the yaw comes from s_cannon_y_rot for SHOOT_TO_CAMERA, otherwise from the
					// cannon.
					var ray = new Ray();
					
					ray.origin = camera_movement.s_camera_pos;
					Vector3 my_dir = cannon_transform.position - ray.origin;
					my_dir.Normalize();
					ray.direction = my_dir;
					
					float isect_dist;
					if(player_controller.s_player_plane.Raycast(ray, out isect_dist))
					{
						s_cannon_pos = ray.GetPoint(isect_dist);	//Calculate DIR from Cannon Position to Pitched Position of the player

						//Emit Bullet Particle or BulletManager						
						float y_rot = (m_shoot_dir_type == ShootDirectionType.SHOOT_TO_CAMERA ? s_cannon_y_rot : cannon_transform.rotation.eulerAngles.y);
						y_rot += m_attack_rot_spread;

						if(bullet_particle)
						{
							if(spread_pos_offset != 0)	//Offset another partielEmitter (e.g radial shotgun pattern)
							{
								float anlge_rad = 0.017453292f * (y_rot + m_angle_offset);	//Calculate new position offset1
								var sinf = Mathf.Sin(anlge_rad);
								var cosf = Mathf.Cos(anlge_rad);

								m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new Vector3(sinf, 0, cosf);
								m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset * spread_pos_angle_weight, 0); //Angle offset
							}
							else
							{
								m_bullet_particle_transform.position = s_cannon_pos;
								m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset, 0);
							}
							
							bullet_particle.gameObject.active = true;							
							
							if(bullet_speed != 0)
							{
								var temp_localVel = bullet_particle.localVelocity;
								temp_localVel.z = bullet_speed;
								bullet_particle.localVelocity = temp_localVel;

								bullet_particle.Emit(1);
								
								temp_localVel = bullet_particle.localVelocity;
								temp_localVel.z = m_orig_bullet_speed;
								bullet_particle.localVelocity = temp_localVel;
							}
							else
								bullet_particle.Emit(1);
						}
						else
						{
							bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, y_rot + m_angle_offset, 0), bullet_speed);
						}
					}
				}
			}
			else	//Pitched only Height
			{
				// Without pitch, the shot is only moved to the player's height, and only when
				// shoot_enemy_height is set.
				if(shoot_enemy_height)
					s_cannon_pos.y = player_controller.s_player_height;
				
				if(m_shoot_dir_type == ShootDirectionType.SHOOT_TO_PLAYER)	//Pitched only Height to Player
				{	
					// The direction uses the cannon's real position, not the flattened
					// s_cannon_pos.
					Vector3 dir = m_enemy_plane.position - cannon_transform.position; //Target position is pitched
					if(bullet_particle)		//Advance some distance due to camera movement during the bullet flight
						dir.z += camera_movement.s_speed * dir.magnitude / bullet_particle.localVelocity.z;
					dir.Normalize();

					var rotation = new Quaternion();
					rotation.SetLookRotation(dir);

					//Emit Bullet Particle or BulletManager
					if(bullet_particle)
					{
						if(spread_pos_offset != 0)	//Offset another partielEmitter (e.g radial shotgun pattern)
						{
							float y_rot = rotation.eulerAngles.y;
							float anlge_rad = 0.017453292f * (y_rot + m_angle_offset);	//Calculate new position offset1
							var sinf = Mathf.Sin(anlge_rad);
							var cosf = Mathf.Cos(anlge_rad);

							m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new Vector3(sinf, 0, cosf);
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset * spread_pos_angle_weight, 0); //Angle offset
						}
						else
						{
							m_bullet_particle_transform.position = s_cannon_pos;
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, rotation.eulerAngles.y + m_angle_offset, 0);
						}

						bullet_particle.gameObject.active = true;

						if(bullet_speed != 0)
						{
							var temp_localVel = bullet_particle.localVelocity;
							temp_localVel.z = bullet_speed;
							bullet_particle.localVelocity = temp_localVel;

							bullet_particle.Emit(1);
							
							temp_localVel = bullet_particle.localVelocity;
							temp_localVel.z = m_orig_bullet_speed;
							bullet_particle.localVelocity = temp_localVel;
						}
						else
							bullet_particle.Emit(1);
					}
					else
					{
						bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, rotation.eulerAngles.y + m_angle_offset, 0), bullet_speed);
					}
				}
				else	//Pitched only Height to Camera
				{
					//Emit Bullet Particle or BulletManager					
					float y_rot = (m_shoot_dir_type == ShootDirectionType.SHOOT_TO_CAMERA ? s_cannon_y_rot : cannon_transform.rotation.eulerAngles.y);
					y_rot += m_attack_rot_spread;

					if(bullet_particle)
					{
						if(spread_pos_offset != 0)	//Offset another partielEmitter (e.g radial shotgun pattern)
						{
							float anlge_rad = 0.017453292f * (y_rot + m_angle_offset);	//Calculate new position offset1
							var sinf = Mathf.Sin(anlge_rad);
							var cosf = Mathf.Cos(anlge_rad);
							
							m_bullet_particle_transform.position = s_cannon_pos + spread_pos_offset * new Vector3(sinf, 0, cosf);
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset * spread_pos_angle_weight, 0); //Angle offset
						}
						else
						{
							m_bullet_particle_transform.position = s_cannon_pos;
							m_bullet_particle_transform.rotation = Quaternion.Euler(0, y_rot + m_angle_offset, 0);
						}

						bullet_particle.gameObject.active = true;
						
						if(bullet_speed != 0)
						{
							var temp_localVel = bullet_particle.localVelocity;
							temp_localVel.z = bullet_speed;
							bullet_particle.localVelocity = temp_localVel;

							bullet_particle.Emit(1);
							
							temp_localVel = bullet_particle.localVelocity;
							temp_localVel.z = m_orig_bullet_speed;
							bullet_particle.localVelocity = temp_localVel;
						}
						else
							bullet_particle.Emit(1);
					}
					else
					{
						if(shoot_enemy_height)
						{
							bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, Quaternion.Euler(0, y_rot + m_angle_offset, 0), bullet_speed);
						}
						else
						{
							// Parented bullets are fired by sending AfterEmit and detaching them;
							// an empty cannon fires nothing.
							if(bullet_canon_mng.GetBullet().parent_cannon)	//e.g. boss missiles
							{
								if(cannon_transform.childCount != 0)
								{
									cannon_transform.BroadcastMessage("AfterEmit");
									cannon_transform.DetachChildren();
								}
							}
							else
							{
								// Other bullets keep the cannon's full rotation, with the spread
								// offset applied about X or Y.
								var angles_offset = (spread_rot_axis_XYZ == 0 ? Quaternion.Euler(m_angle_offset, 0, 0) : 
													 Quaternion.Euler(0, m_angle_offset, 0)
													);

								bullet_canon_mng.EmitBullet(cannon_transform, s_cannon_pos, cannon_transform.rotation * angles_offset, bullet_speed);
							}
						}
					}
				}
			}
		}
	}
	
	public virtual void CreateBombBullet(Transform cannon_transform, Quaternion bomb_rot)
	{
		bullet_canon_mng.EmitBullet(cannon_transform, cannon_transform.position, bomb_rot);
	}

	public virtual void EnableShooting(bool _enable)
	{
		// Asking for the current state does nothing, so repeated calls never stack a second
		// InvokeRepeating.
		if(m_shooting_enabled == _enable)
			return;
		if(_enable && !gameObject.active)
			return;

		m_shooting_enabled = _enable;
		
		if(m_shooting_enabled)
		{
			// Attached bullets are prepared before the first tick can fire them.
			PrepareAttachedBullets();
			InvokeRepeating("OnCannonFire", m_first_shoot_delay, m_cannon_timer);
			m_spread_rot_time = 0;
			
			if(m_shoot_sound_loop && shoot_sound)
				shoot_sound.Play();
		}
		else
		{
			CancelInvoke("OnCannonFire");
			if(spread_cnt != 0 && spread_rot_time > 0)
			{
				// StopAllCoroutines ends every coroutine this component started, such as a sweep
				// or FlashLight.
				StopAllCoroutines();

				m_spread_rot_time = 0;
				if(fixed_bullet_particler && bullet_particle)
					bullet_particle.emit = false;
			}
			
			if(m_shoot_sound_loop && shoot_sound)
				shoot_sound.Stop();	
		}
	}

	public virtual void OnEnableShooting()
	{
		EnableShooting(true);
	}

	public virtual void OnDisableShooting()
	{
		EnableShooting(false);
	}

	public virtual bool IsShootingEnabled()
	{
		return m_shooting_enabled;
	}

	public virtual bool IsBombReloading()
	{
		return (m_bomb_reloading_timer != 0);
	}

	public virtual float GetBombReloadTimer()
	{
		return m_bomb_reloading_timer;
	}

	public virtual float GetBulletSpeed()
	{
		// A bullet_speed of 0 means the emitter's or prefab's own speed is used.
		return (bullet_speed == 0 ? GetOrigBulletSpeed() : bullet_speed);
	}

	public virtual float GetOrigBulletSpeed()
	{
		// Once Awake has cached a non-zero value, that is returned; otherwise the emitter speed,
		// then the prefab bullet speed, then 150.
		if(m_orig_bullet_speed == 0)
		{
			if(bullet_particle)
			{
				return bullet_particle.localVelocity.z;
			}
			else	//BulletManager with Bullet
			{
				if(bullet_canon_mng && bullet_canon_mng.bullet_prefab)
				{
					var bullet = bullet_canon_mng.bullet_prefab.GetComponent("bullet") as bullet;
					if(bullet)
						return bullet.speed;
				}
				
				return 150f;
			}
		}
		else
			return m_orig_bullet_speed;
	}

	/// <summary>
	/// Empty hook, called with the spread step index before that step's bullets are made.
	/// </summary>
	public virtual void UpdateSpreadAnimatedBulletSpeed(int _spread_ix)
	{	}

	public virtual IEnumerator SetWeaponAttackParams(WeaponAttackParams _wap)
	{
		//Shoot Rotation
		if(_wap.shoot_direction_type == ShootDirectionType.WEAPON_DEFINED)
		{
			// WEAPON_DEFINED restores the direction Awake chose and clears both attack rotations.
			m_shoot_dir_type = (shoot_to_enemy ? ShootDirectionType.SHOOT_TO_PLAYER : ShootDirectionType.SHOOT_TO_CAMERA);
			m_attack_rot = 0;
			m_attack_rot_spread = 0;
		}
		else
		{
			m_shoot_dir_type = _wap.shoot_direction_type;
			// Picks a point in the plus or minus spread range, e.g. spread 30 at lerp 0.25 gives
			// -15.
			m_attack_rot_spread = (_wap.shoot_rotation_spread == 0 ? 0 : Mathf.Lerp(-_wap.shoot_rotation_spread, _wap.shoot_rotation_spread, _wap.attacks_lerp));

			if(_wap.shoot_direction_type == ShootDirectionType.CANNON)
			{
				// In CANNON mode the base rotation adds to the yaw offset that CreateBullet
				// applies to the cannon yaw.
				m_attack_rot_spread += _wap.shoot_rotation;
				m_attack_rot = 0;
			}
			else
			{
				m_attack_rot = _wap.shoot_rotation;
			}
		}
		
		//Firerate
		SetFirerate(_wap.firerate <= 0.01f ? cannon_firerate : _wap.firerate);
		//Shoot Delay
		if(_wap.shoots_delay != 0)
			SetShootDelay(_wap.shoots_delay);
		else
			InitWeapon();

		EnableShooting(true);
					
		if(_wap.shoot_time > 0.01f)
		{
			// Stops after the shooting time plus the first delay; a shoot_time of 0.01 or less
			// keeps firing.
			yield return new WaitForSeconds(_wap.shoot_time + _wap.shoots_delay);
			EnableShooting(false);
		}
	}

	public virtual void OnInitPrefabCannons(WeaponsDef _weapons_def)
	{
		if(!_weapons_def)
			return;

		for(var ii = 0; ii < cannon_list.Length; ii++)
		{
			// A missing cannon is logged with the object's or parent's name and skipped.
			if(!cannon_list[ii])
			{
				print("!!! MISSING CANON !!! No. " + ii + "  " + (!transform.parent ? gameObject.name : transform.parent.gameObject.name));
				continue;
			}
			
			var name = cannon_list[ii].gameObject.name;
			// Named placeholder cannons are replaced by the matching transform from the
			// definition; other names stay as they are.
			if(name == "mid")			
				cannon_list[ii] = _weapons_def.cannon_mid;
			else if(name == "left")
				cannon_list[ii] = _weapons_def.cannon_left;
			else if(name == "right")
				cannon_list[ii] = _weapons_def.cannon_right;
			else if(name == "back_mid")			
				cannon_list[ii] = _weapons_def.cannon_back_mid;
			else if(name == "back_left")
				cannon_list[ii] = _weapons_def.cannon_back_left;
			else if(name == "back_right")
				cannon_list[ii] = _weapons_def.cannon_back_right;
			
			// Rebinds the muzzle emitter at the same index to the new cannon's emitter.
			if(shoot_particle_list != null && shoot_particle_list.Length > ii && cannon_list[ii])
				shoot_particle_list[ii] = cannon_list[ii].gameObject.particleEmitter;
		}
	}

	public virtual void OnSetBulletsSpeedRatio(float _bullets_speed_ratio)
	{
		if(bullet_particle)
		{
			// Scales from the cached original speed, e.g. 150 at ratio 0.5 gives 75; only particle
			// bullets are affected.
			var bullet_speed = m_orig_bullet_speed * _bullets_speed_ratio;
			var temp_localVel = bullet_particle.localVelocity;
			temp_localVel.z = bullet_speed;
			bullet_particle.localVelocity = temp_localVel;
		}
	}

	public virtual void OnSetBulletsFirerateRatio(float _bullets_firerate_ratio)
	{
		// A ratio of 0.01 or less is ignored; e.g. 8 per second at ratio 2 becomes 16 with a 0.5 s
		// delay, and ratios up to 1.1 use 0.1 s.
		if(_bullets_firerate_ratio > 0.01f)
		{
			SetFirerate(cannon_firerate * _bullets_firerate_ratio);
			SetShootDelay(_bullets_firerate_ratio <= 1.1f ? 0.1f : 1f / _bullets_firerate_ratio);
			// Clearing this ends a running bomb reload at its next check.
			m_bomb_reloading_timer = 0;		
		}
	}

	public virtual void OnSetSuperDamagePerSecond(float _super_damage_per_second)
	{
		if(bullet_canon_mng)
			bullet_canon_mng.SetBulletsDamage(_super_damage_per_second);
	}

	/// <summary>
	/// Static switch read by every enemy weapon's OnCannonFire.
	/// </summary>
	public static void EnemyShootingEnabled(bool _enable)
	{
		s_enemy_shooting_enabled = _enable;
	}

	[System.NonSerialized]
	private static bool s_enemy_shooting_enabled = true;
}
