/// <summary>
/// Aims a turret mesh, and an optional pitching cannon, at a target on each LateUpdate, and
/// switches the sibling weapons component's shooting on or off. The target is the forced transform,
/// the static player transform, or, for other enemy types, a random enemy taken from globals every
/// two seconds and told through SendMessage that it is being followed. Nothing is aimed while
/// deltaTime is zero, while the activation delay is counting down, while m_is_active is false, or
/// while the turret lies beyond distance_shoot ahead of the camera. If an animation is assigned,
/// the first frame that passes these checks starts PlayAnimationsCR. That coroutine loops through
/// show, shoot, hide and hidden phases, drives m_is_active and vulnerability, and sets a blend that
/// eases the cannon back. OnSpawn disables the component, so it needs TurretEnable before
/// LateUpdate runs again.
/// </summary>
[System.Serializable]
[UnityEngine.AddComponentMenu("AA GamePlay/Turret Controller")]
public class turret_controller : UnityEngine.MonoBehaviour {
	/// <summary>
	/// Per-second factor for Slerp and LerpAngle, multiplied by deltaTime, when use_new_smooth is
	/// false; Awake also derives the SmoothDamp settings from it.
	/// </summary>
	public float smooth = (float)2;
	public bool use_new_smooth = true;
	/// <summary>
	/// A zero here, or in new_smooth_max_speed, is replaced in Awake by a value derived from
	/// smooth.
	/// </summary>
	public float new_smooth_time = (float)0;
	public float new_smooth_max_speed = (float)0;
	/// <summary>
	/// The turret acts only while its z is no greater than camera z plus this distance plus the
	/// landscape z offset.
	/// </summary>
	public float distance_shoot = (float)300;
	public float activation_delay = (float)0;
	public UnityEngine.GameObject particle_explosion;
	public UnityEngine.Transform turret_mesh;
	/// <summary>
	/// When true, the mesh yaws toward a target flattened to y = 0 and cannon_trans pitches on its
	/// own; when false, the mesh looks straight at the target in 3D.
	/// </summary>
	public bool locked_rot_x = true;
	/// <summary>
	/// Zero means no limit; otherwise cannon pitch and mesh local x are clamped to plus or minus
	/// this many degrees.
	/// </summary>
	public float limit_angle_x = (float)0;
	public float limit_angle_y = (float)0;
	public bool turn_to_enemy = true;
	public bool use_pitch = true;
	public float camera_speed_ratio_new = (float)1;
	public UnityEngine.Transform cannon_trans;
	public bullet rocket_bullet;
	/// <summary>
	/// With AET_PLAYER the player transform is used; other types are picked at random from globals.
	/// </summary>
	public eActiveEnemyType target_enemy_type = eActiveEnemyType.AET_PLAYER;
	public UnityEngine.Transform forced_target;
	public UnityEngine.Animation animation_show;
	public float anim_speed = (float)1;
	public float anim_shooting_time = (float)3;
	public float anim_hidden_time = (float)1;
	public UnityEngine.GameObject camera_collider_obj;
	public destroyable destroyable_obj;
	private weapons active_weapons = default(weapons);
	private bool m_is_active = true;
	private UnityEngine.Transform m_enemy_plane_trans = default(UnityEngine.Transform);
	private bool m_rocket_bullet_fired = default(bool);
	private float m_activation_delay = default(float);
	/// <summary>
	/// True means the next frame that passes the gates starts PlayAnimationsCR, then clears this
	/// flag.
	/// </summary>
	private bool m_play_animations = default(bool);
	/// <summary>
	/// Counts down from the blend time; while it is non-zero, UpdateInternal slerps the cannon
	/// toward m_blend_start_rot.
	/// </summary>
	private float m_blend_timer = (float)0;
	private float m_blend_inv_time = (float)1;
	private UnityEngine.Quaternion m_blend_start_rot = UnityEngine.Quaternion.identity;
	/// <summary>
	/// Inverse bullet speed used for target lead; Start replaces this default with 1 /
	/// GetBulletSpeed() when that speed is positive.
	/// </summary>
	private float m_bullet_speed_inv = (float)0.006666667f;
	/// <summary>
	/// When false, UpdateInternal leaves the weapons' shooting state alone.
	/// </summary>
	private bool m_control_weapons = true;
	/// <summary>
	/// SmoothDampAngle velocities for pitch and yaw, carried between frames and zeroed on enable
	/// and spawn.
	/// </summary>
	private float m_cur_rotation_speed_x = default(float);
	private float m_cur_rotation_speed_y = default(float);
	private float m_check_enemy_timer = default(float);
	/// <summary>
	/// Worked defaults for smooth = 2: time = Lerp(1, 0.25, Clamp01(0.5)) = 0.625 and max speed =
	/// Lerp(10, 90, Clamp01(2)) = 90 degrees per second.
	/// </summary>
	public virtual void Awake () {
		active_weapons = (weapons)gameObject.GetComponent(typeof(weapons));
		m_activation_delay = activation_delay;
		if ((bool)(UnityEngine.Object)forced_target) {
			m_enemy_plane_trans = forced_target;
		}
		if (use_new_smooth) {
			if (new_smooth_time == 0) {
				new_smooth_time = UnityEngine.Mathf.Lerp((float)1, (float)0.25f, UnityEngine.Mathf.Clamp01(smooth * (float)0.25f));
			}
			if (new_smooth_max_speed == 0) {
				new_smooth_max_speed = UnityEngine.Mathf.Lerp((float)10, (float)90, UnityEngine.Mathf.Clamp01(smooth));
			}
		}
	}
	/// <summary>
	/// If the weapons report a speed of zero or less, m_bullet_speed_inv keeps its default.
	/// </summary>
	public virtual void Start () {
		InternalInit();
		m_play_animations = animation_show != null;
		if ((bool)(UnityEngine.Object)active_weapons && !(active_weapons.GetBulletSpeed() <= 0)) {
			m_bullet_speed_inv = (float)1 / active_weapons.GetBulletSpeed();
		}
		// Animated turrets start hidden, with the camera collider off and the turret invulnerable,
		// until the coroutine shows them.
		if (m_play_animations) {
			if ((bool)(UnityEngine.Object)camera_collider_obj) {
				camera_collider_obj.SetActive(false);
			}
			if ((bool)(UnityEngine.Object)destroyable_obj) {
				destroyable_obj.OnSetInvulnerable();
			} else {
				// Without a destroyable reference, the request goes to any component on this
				// object; DontRequireReceiver keeps a missing handler from raising an error.
				SendMessage("OnSetInvulnerable", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
	}
	/// <summary>
	/// Repeats the hidden setup from Start. m_is_active is forced true only for animated turrets,
	/// which lets the gate reach the coroutine start.
	/// </summary>
	public virtual void OnEnable () {
		m_play_animations = animation_show != null;
		if (m_play_animations) {
			m_is_active = true;
		}
		if (m_play_animations) {
			if ((bool)(UnityEngine.Object)camera_collider_obj) {
				camera_collider_obj.SetActive(false);
			}
			if ((bool)(UnityEngine.Object)destroyable_obj) {
				destroyable_obj.OnSetInvulnerable();
			} else {
				SendMessage("OnSetInvulnerable", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
		}
		m_cur_rotation_speed_x = 0;
		m_cur_rotation_speed_y = 0;
	}
	/// <summary>
	/// Reads the static player transform as it is at call time; if it is unset then, the target
	/// stays as it was.
	/// </summary>
	public virtual void InternalInit () {
		if (turn_to_enemy && target_enemy_type == eActiveEnemyType.AET_PLAYER) {
			m_enemy_plane_trans = player_controller.s_player_transform;
		}
	}
	/// <summary>
	/// Resets per-life state and disables the component, so LateUpdate stays idle until
	/// TurretEnable or another enable.
	/// </summary>
	public virtual void OnSpawn () {
		m_is_active = true;
		m_activation_delay = activation_delay;
		((UnityEngine.Behaviour)this).enabled = false;
		m_play_animations = animation_show != null;
		m_blend_timer = 0;
		m_check_enemy_timer = 0;
		m_cur_rotation_speed_x = 0;
		m_cur_rotation_speed_y = 0;
	}
	/// <summary>
	/// Weapons are controlled only for animated turrets that have a weapons component. The spawn's
	/// shoots_delay becomes the activation delay only when animated. Controlled weapons are
	/// initialised with shooting off.
	/// </summary>
	public virtual void OnSpawnWeaponTurret (WeaponAttackParams _wap) {
		OnSpawn();
		turret_controller self = this;
		bool control_weapons = m_play_animations;
		if (control_weapons) {
			control_weapons = (active_weapons != null);
		}
		self.m_control_weapons = control_weapons;
		if (m_play_animations) {
			SetActivationDelay(_wap.shoots_delay);
		}
		if (m_control_weapons) {
			active_weapons.InitWeapon();
			active_weapons.EnableShooting(false);
		}
	}
	public virtual void ResetEnemyPlane () {
		m_enemy_plane_trans = null;
	}
	public virtual void LateUpdate () {
		UpdateInternal();
	}
	/// <summary>
	/// The order matters: the pause check, the activation delay, the cannon blend, the range and
	/// active gate, the coroutine start, the target refresh, aiming, the rocket, then the shooting
	/// state.
	/// </summary>
	public virtual void UpdateInternal () {
		if (UnityEngine.Time.deltaTime == 0) {
			return;
		}
		UnityEngine.Transform trans = default(UnityEngine.Transform);
		UnityEngine.Ray ray = default(UnityEngine.Ray);
		UnityEngine.Vector3 ray_origin = default(UnityEngine.Vector3);
		float ray_distance = default(float);
		UnityEngine.Vector3 ray_cross_point = default(UnityEngine.Vector3);
		UnityEngine.Vector3 delta_vector = default(UnityEngine.Vector3);
		UnityEngine.Quaternion target_rot = default(UnityEngine.Quaternion);
		float smooth_rot_target_y = default(float);
		UnityEngine.Vector3 cur_rot = default(UnityEngine.Vector3);
		float clamp_angle = default(float);
		float new_x_angle = default(float);
		float new_x_angle_lerpoo = default(float);
		// The delay uses up whole frames. For example, 0.5 with a deltaTime of 0.2 goes to 0.3,
		// 0.1, then 0, and aiming starts on the fourth frame.
		if (m_activation_delay != 0) {
			m_activation_delay = UnityEngine.Mathf.Max(0, m_activation_delay - UnityEngine.Time.deltaTime);
			return;
		}
		// t = timer × inverse time starts at 1, which snaps the cannon to the recorded rotation,
		// and shrinks as the timer runs down. This runs even when the gate below returns.
		if (m_blend_timer != 0 && (bool)(UnityEngine.Object)cannon_trans) {
			cannon_trans.rotation = UnityEngine.Quaternion.Slerp(cannon_trans.rotation, m_blend_start_rot, m_blend_timer * m_blend_inv_time);
			m_blend_timer = UnityEngine.Mathf.Max(0, m_blend_timer - UnityEngine.Time.deltaTime);
		}
		// Example: with camera z = 100, distance 300 and offset 0, a turret at z = 450 is skipped
		// and one at z = 350 is processed.
		if (!m_is_active || !(bool)(UnityEngine.Object)turret_mesh || camera_movement.s_camera_pos.z + distance_shoot + camera_movement.s_landscape_z_offset < turret_mesh.position.z) {
			return;
		}
		// Skips aiming on the frame the coroutine starts; the coroutine then sets m_is_active
		// itself.
		if (m_play_animations) {
			StartCoroutine("PlayAnimationsCR");
			m_play_animations = false;
			return;
		}
		// The timer accumulates across frames. When it exceeds 2 seconds, the old target is
		// released with ClearFollowingTurret and a new random one is requested.
		if (target_enemy_type != eActiveEnemyType.AET_PLAYER && turn_to_enemy && !(bool)(UnityEngine.Object)forced_target) {
			m_check_enemy_timer += UnityEngine.Time.deltaTime;
			if (m_check_enemy_timer > (float)2) {
				m_check_enemy_timer = 0;
				if ((bool)(UnityEngine.Object)m_enemy_plane_trans) {
					m_enemy_plane_trans.SendMessage("ClearFollowingTurret", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
					m_enemy_plane_trans = null;
				}
				trans = globals.s_instance.GetRandomEnemyTransform(target_enemy_type, turret_mesh);
				if ((bool)(UnityEngine.Object)trans) {
					m_enemy_plane_trans = trans;
					m_enemy_plane_trans.SendMessage("SetFollowingTurret", gameObject, UnityEngine.SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		if ((bool)(UnityEngine.Object)m_enemy_plane_trans && turn_to_enemy) {
			// A ray from the camera through the turret is intersected with the player plane, and
			// the hit point serves as the aiming origin. If the ray misses, nothing rotates this
			// frame.
			if (locked_rot_x && use_pitch) {
				ray = default(UnityEngine.Ray);
				ray_origin = camera_movement.s_camera_pos;
				ray_distance = default(float);
				ray_cross_point = turret_mesh.position - ray_origin;
				ray_cross_point.Normalize();
				ray.origin = ray_origin;
				ray.direction = ray_cross_point;
				if (player_controller.s_player_plane.Raycast(ray, out ray_distance)) {
					ray_cross_point = ray.GetPoint(ray_distance);
					delta_vector = m_enemy_plane_trans.position - ray_cross_point;
					// Zeroing y makes the look rotation a pure yaw.
					delta_vector.y = 0;
					if (camera_speed_ratio_new != 0) {
						// Lead along z grows with camera speed and distance divided by bullet
						// speed. Example: speed 20, magnitude 150, inverse speed 1/150 and ratio 1
						// add 20.
						delta_vector.z = delta_vector.z + camera_movement.s_speed * delta_vector.magnitude * m_bullet_speed_inv * camera_speed_ratio_new;
					}
					target_rot = default(UnityEngine.Quaternion);
					target_rot.SetLookRotation(delta_vector.normalized);
					if (use_new_smooth) {
						// Only the y euler is smoothed; x and z of the mesh keep their current
						// values.
						smooth_rot_target_y = UnityEngine.Mathf.SmoothDampAngle(turret_mesh.eulerAngles.y, target_rot.eulerAngles.y, ref m_cur_rotation_speed_y, new_smooth_time, new_smooth_max_speed, UnityEngine.Time.deltaTime);
						cur_rot = turret_mesh.eulerAngles;
						cur_rot.y = smooth_rot_target_y;
						turret_mesh.eulerAngles = cur_rot;
					} else {
						turret_mesh.rotation = UnityEngine.Quaternion.Slerp(turret_mesh.rotation, target_rot, UnityEngine.Time.deltaTime * smooth);
					}
					if ((bool)(UnityEngine.Object)cannon_trans) {
						delta_vector = m_enemy_plane_trans.position - cannon_trans.position;
						// The target's elevation is converted to degrees and negated, so a target
						// above gives a negative x. Example: a normalized y of 0.5 gives -30,
						// which a limit of 20 clamps to -20.
						clamp_angle = -57.29578f * UnityEngine.Mathf.Asin(delta_vector.normalized.y);
						if (limit_angle_x != 0) {
							if (!(clamp_angle <= (float)180)) {
								clamp_angle -= (float)360;
							}
							if (!(UnityEngine.Mathf.Abs(clamp_angle) <= limit_angle_x)) {
								clamp_angle = UnityEngine.Mathf.Clamp(clamp_angle, -limit_angle_x, limit_angle_x);
							}
						}
						if (use_new_smooth) {
							// Pitch uses its own velocity, m_cur_rotation_speed_x, so it does not
							// disturb the yaw damping.
							new_x_angle = UnityEngine.Mathf.SmoothDampAngle(cannon_trans.localEulerAngles.x, clamp_angle, ref m_cur_rotation_speed_x, new_smooth_time, new_smooth_max_speed, UnityEngine.Time.deltaTime);
							cur_rot = cannon_trans.localEulerAngles;
							cur_rot.x = new_x_angle;
							cannon_trans.localEulerAngles = cur_rot;
						} else {
							new_x_angle_lerpoo = UnityEngine.Mathf.LerpAngle(cannon_trans.localEulerAngles.x, clamp_angle, UnityEngine.Time.deltaTime * smooth);
							cur_rot = cannon_trans.localEulerAngles;
							cur_rot.x = new_x_angle_lerpoo;
							cannon_trans.localEulerAngles = cur_rot;
						}
					}
				}
			} else {
				// Same yaw and pitch steps as above, but measured from the turret's own position,
				// with no plane projection and no lead.
				if (locked_rot_x) {
					delta_vector = m_enemy_plane_trans.position - turret_mesh.position;
					delta_vector.y = 0;
					target_rot.SetLookRotation(delta_vector.normalized);
					if (use_new_smooth) {
						smooth_rot_target_y = UnityEngine.Mathf.SmoothDampAngle(turret_mesh.eulerAngles.y, target_rot.eulerAngles.y, ref m_cur_rotation_speed_y, new_smooth_time, new_smooth_max_speed, UnityEngine.Time.deltaTime);
						cur_rot = turret_mesh.eulerAngles;
						cur_rot.y = smooth_rot_target_y;
						turret_mesh.eulerAngles = cur_rot;
					} else {
						turret_mesh.rotation = UnityEngine.Quaternion.Slerp(turret_mesh.rotation, target_rot, UnityEngine.Time.deltaTime * smooth);
					}
					if ((bool)(UnityEngine.Object)cannon_trans) {
						delta_vector = m_enemy_plane_trans.position - cannon_trans.position;
						clamp_angle = -57.29578f * UnityEngine.Mathf.Asin(delta_vector.normalized.y);
						if (limit_angle_x != 0) {
							if (!(clamp_angle <= (float)180)) {
								clamp_angle -= (float)360;
							}
							if (!(UnityEngine.Mathf.Abs(clamp_angle) <= limit_angle_x)) {
								clamp_angle = UnityEngine.Mathf.Clamp(clamp_angle, -limit_angle_x, limit_angle_x);
							}
						}
						if (use_new_smooth) {
							new_x_angle = UnityEngine.Mathf.SmoothDampAngle(cannon_trans.localEulerAngles.x, clamp_angle, ref m_cur_rotation_speed_x, new_smooth_time, new_smooth_max_speed, UnityEngine.Time.deltaTime);
							cur_rot = cannon_trans.localEulerAngles;
							cur_rot.x = new_x_angle;
							cannon_trans.localEulerAngles = cur_rot;
						} else {
							new_x_angle_lerpoo = UnityEngine.Mathf.LerpAngle(cannon_trans.localEulerAngles.x, clamp_angle, UnityEngine.Time.deltaTime * smooth);
							cur_rot = cannon_trans.localEulerAngles;
							cur_rot.x = new_x_angle_lerpoo;
							cannon_trans.localEulerAngles = cur_rot;
						}
					}
				} else {
					// Full 3D look. With new smoothing, RotateTowards caps the turn, for example
					// at 90 degrees per second and deltaTime 0.02 to 1.8 degrees per frame.
					delta_vector = m_enemy_plane_trans.position - turret_mesh.position;
					target_rot.SetLookRotation(delta_vector.normalized);
					if (use_new_smooth) {
						turret_mesh.rotation = UnityEngine.Quaternion.RotateTowards(turret_mesh.rotation, target_rot, UnityEngine.Time.deltaTime * new_smooth_max_speed);
					} else {
						turret_mesh.rotation = UnityEngine.Quaternion.Slerp(turret_mesh.rotation, target_rot, UnityEngine.Time.deltaTime * smooth);
					}
				}
			}
			// Local angles above 180 are mapped to negative values, so 350 becomes -10, before
			// clamping to plus or minus the limit.
			if (limit_angle_y != 0) {
				new_x_angle = turret_mesh.localEulerAngles.y;
				if (!(new_x_angle <= (float)180)) {
					new_x_angle -= (float)360;
				}
				if (!(UnityEngine.Mathf.Abs(new_x_angle) <= limit_angle_y)) {
					new_x_angle = UnityEngine.Mathf.Clamp(new_x_angle, -limit_angle_y, limit_angle_y);
					cur_rot = turret_mesh.localEulerAngles;
					cur_rot.y = new_x_angle;
					turret_mesh.localEulerAngles = cur_rot;
				}
			}
			if (limit_angle_x != 0) {
				new_x_angle_lerpoo = turret_mesh.localEulerAngles.x;
				if (!(new_x_angle_lerpoo <= (float)180)) {
					new_x_angle_lerpoo -= (float)360;
				}
				if (!(UnityEngine.Mathf.Abs(new_x_angle_lerpoo) <= limit_angle_x)) {
					new_x_angle_lerpoo = UnityEngine.Mathf.Clamp(new_x_angle_lerpoo, -limit_angle_x, limit_angle_x);
					cur_rot = turret_mesh.localEulerAngles;
					cur_rot.x = new_x_angle_lerpoo;
					turret_mesh.localEulerAngles = cur_rot;
				}
			}
			// Local z roll is reset to 0 whenever either limit is set.
			if (limit_angle_x != 0 || limit_angle_y != 0) {
				clamp_angle = 0;
				cur_rot = turret_mesh.localEulerAngles;
				cur_rot.z = clamp_angle;
				turret_mesh.localEulerAngles = cur_rot;
			}
		}
		// The rocket is detached from its parent and emitted once. After that, it is updated by
		// hand each frame while its GameObject is active.
		if ((bool)(UnityEngine.Object)rocket_bullet) {
			if (!m_rocket_bullet_fired) {
				if (!(camera_movement.s_camera_pos.z + distance_shoot + camera_movement.s_landscape_z_offset <= turret_mesh.position.z)) {
					rocket_bullet.transform.parent = (UnityEngine.Transform)null;
					rocket_bullet.EmitBullet(turret_mesh, rocket_bullet.transform.position, rocket_bullet.transform.rotation, -1);
					m_rocket_bullet_fired = true;
				}
			}
			if (m_rocket_bullet_fired && rocket_bullet.gameObject.active) {
				rocket_bullet.UpdateInternal();
			}
		}
		// With turn_to_enemy on and no target, shooting stays off.
		if ((bool)(UnityEngine.Object)active_weapons && m_control_weapons) {
			if (turn_to_enemy && m_enemy_plane_trans == null) {
				active_weapons.EnableShooting(false);
			} else {
				// With that debug flag on, no spline camera and the turret behind the camera,
				// shooting is turned off and the method returns.
				if (globals.s_debug_resolve_triggers_on_start && !camera_movement.s_spline_cam && !(turret_mesh.position.z >= camera_movement.s_camera_pos.z)) {
					active_weapons.EnableShooting(false);
					return;
				}
				// The EF_NO_TURRET_SHOOT playing event flag turns shooting off.
				if (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_TURRET_SHOOT)) {
					active_weapons.EnableShooting(false);
				} else {
					active_weapons.EnableShooting(true);
				}
			}
		}
	}
	public virtual void OnTurnToEnemyDisable () {
		turn_to_enemy = false;
	}
	public virtual void OnTurnToEnemyEnable () {
		turn_to_enemy = true;
	}
	/// <summary>
	/// Deactivates the turret and stops shooting; the aiming gate then returns early on later
	/// frames.
	/// </summary>
	public virtual void OnPathDestroy () {
		m_is_active = false;
		if ((bool)(UnityEngine.Object)active_weapons) {
			active_weapons.EnableShooting(false);
		}
	}
	public virtual void TurretEnable () {
		((UnityEngine.Behaviour)this).enabled = true;
	}
	public virtual void SetShootDelay (float _shoot_delay) {
		if ((bool)(UnityEngine.Object)active_weapons) {
			active_weapons.SetShootDelay(_shoot_delay);
		}
	}
	public virtual void SetActivationDelay (float _activation_delay) {
		m_activation_delay = _activation_delay;
	}
	/// <summary>
	/// Spawns the explosion 10 units above the mesh, stops the show and hide cycle, and disables
	/// the component.
	/// </summary>
	public virtual void OnDestroyMy () {
		m_is_active = false;
		if ((bool)(UnityEngine.Object)active_weapons) {
			active_weapons.EnableShooting(false);
		}
		if ((bool)(UnityEngine.Object)particle_explosion && (bool)(UnityEngine.Object)turret_mesh) {
			UnityEngine.GameObject particle_explode = (UnityEngine.GameObject)UnityEngine.Object.Instantiate(particle_explosion, turret_mesh.transform.position + new UnityEngine.Vector3(0, (float)10, 0), UnityEngine.Quaternion.identity);
			particle_explode.particleEmitter.emit = true;
		}
		if ((bool)(UnityEngine.Object)animation_show) {
			StopCoroutine("PlayAnimationsCR");
			animation_show.Stop();
		}
		((UnityEngine.Behaviour)this).enabled = false;
	}
	/// <summary>
	/// Each loop while the object is active: make the turret vulnerable, turn the collider on and
	/// play the show animation forward; be active for anim_shooting_time; stop shooting and start a
	/// 1-second cannon blend; play the animation backward; hide and make the turret invulnerable;
	/// wait anim_hidden_time.
	/// </summary>
	public virtual System.Collections.IEnumerator PlayAnimationsCR () {
		float blend_time = (float)1;
		while (gameObject.activeInHierarchy) {
			if ((bool)(UnityEngine.Object)camera_collider_obj) {
				camera_collider_obj.SetActive(true);
			}
			// Kept inactive while showing, so aiming and shooting wait until the animation ends.
			m_is_active = false;
			if ((bool)(UnityEngine.Object)destroyable_obj) {
				destroyable_obj.OnSetVulnerable();
			} else {
				SendMessage("OnSetVulnerable", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			animation_show.Play();
			System.Collections.IEnumerator show_states = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(animation_show);
			while (show_states.MoveNext()) {
				// Each state is rewound to time 0 at anim_speed so that it plays forward.
				UnityEngine.AnimationState state = (UnityEngine.AnimationState)Boo.Lang.Runtime.RuntimeServices.Coerce(show_states.Current, typeof(UnityEngine.AnimationState));
				state.speed = anim_speed;
				UnityScript.Lang.UnityRuntimeServices.Update(show_states, state);
				state.time = (float)0;
				UnityScript.Lang.UnityRuntimeServices.Update(show_states, state);
			}
			while (animation_show.isPlaying) {
				yield return null;
			}
			m_is_active = true;
			yield return new UnityEngine.WaitForSeconds(anim_shooting_time);
			m_is_active = false;
			if ((bool)(UnityEngine.Object)active_weapons) {
				active_weapons.EnableShooting(false);
			}
			if ((bool)(UnityEngine.Object)cannon_trans) {
				// Records the current cannon rotation, which the blend in UpdateInternal eases
				// toward.
				m_blend_start_rot = cannon_trans.rotation;
			}
			SetBlendTime(blend_time);
			animation_show.Play();
			System.Collections.IEnumerator hide_states = UnityScript.Lang.UnityRuntimeServices.GetEnumerator(animation_show);
			while (hide_states.MoveNext()) {
				UnityEngine.AnimationState state = (UnityEngine.AnimationState)Boo.Lang.Runtime.RuntimeServices.Coerce(hide_states.Current, typeof(UnityEngine.AnimationState));
				// A negative speed, starting from the clip's end, plays the show animation in
				// reverse as the hide animation.
				state.speed = -anim_speed;
				UnityScript.Lang.UnityRuntimeServices.Update(hide_states, state);
				state.time = state.length;
				UnityScript.Lang.UnityRuntimeServices.Update(hide_states, state);
			}
			while (animation_show.isPlaying) {
				yield return null;
			}
			if ((bool)(UnityEngine.Object)camera_collider_obj) {
				camera_collider_obj.SetActive(false);
			}
			if ((bool)(UnityEngine.Object)destroyable_obj) {
				destroyable_obj.OnSetInvulnerable();
			} else {
				SendMessage("OnSetInvulnerable", null, UnityEngine.SendMessageOptions.DontRequireReceiver);
			}
			yield return new UnityEngine.WaitForSeconds(anim_hidden_time);
		}
	}
	/// <summary>
	/// A blend time of 0 sets both values to 0, and UpdateInternal skips the blend. A time of 1
	/// gives an inverse of 1, so t falls from 1 to 0 over one second.
	/// </summary>
	private void SetBlendTime (float _blend_time) {
		m_blend_inv_time = _blend_time == 0 ? 0 : (float)1 / _blend_time;
		m_blend_timer = _blend_time;
	}
	public virtual void OnActivateRecursiveInternal () {
		m_is_active = true;
	}
	/// <summary>
	/// Deactivates the turret and turns shooting off at once.
	/// </summary>
	public virtual void OnDeactivateRecursiveInternal () {
		m_is_active = false;
		if ((bool)(UnityEngine.Object)active_weapons) {
			active_weapons.EnableShooting(false);
		}
	}
	public virtual void Main() {}
}
