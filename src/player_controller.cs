	/*
	 * Turns player input into the aircraft's position and pose on a Unity scene, and also keeps
	 * its health, lives, score and special-weapon state. Each frame, Update reads one of several
	 * control schemes into a target screen point and smooths it. It then casts a ray from the
	 * camera through that point onto a horizontal plane at the player's height, places the
	 * aircraft where the ray hits, and banks it from its on-screen speed. Awake registers the
	 * first controller as the local player (s_instance) and the next as s_instance_player_2, then
	 * AwakeInitPlayer resets per-run state. StartInitPlayer must run after camera_movement has a
	 * camera transform, because it copies the camera pose and derives the vertical offset from it.
	 * Static fields share the local player's position, pause flag and camera offsets with other
	 * classes, and HUD refreshes are deferred through s_gui_need_update, which Update and
	 * LateUpdate consume.
	 */
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using VelvoNia.Objects;
	using VelvoNia.Wrappers;
	using CodeStage.AntiCheat.ObscuredTypes;
	
	/// <summary>
	/// Unity component on the player's aircraft root; in co-op a second copy drives the other
	/// player, and most shared statics are written only by the local one.
	/// </summary>
	[System.Serializable]
	public class player_controller : MonoBehaviour
	{
		/// <summary>
		/// Cap applied by OnBonusPickUp to extra-life pickups: a count that rises past 4 is pulled
		/// back to 4, but only while it is below 50.
		/// </summary>
		[System.NonSerialized]
		public static int s_max_lifes_cnt = 4;
		[System.NonSerialized]
		public static int s_max_sw_upgrade = 5;
		[System.NonSerialized]
		public static Vector3 cam_start_position = Vector3.zero;
		[System.NonSerialized]
		public static Quaternion cam_start_rotation = Quaternion.identity;
		/// <summary>
		/// Integer form of eControllsType chosen in settings; StartInitPlayer forces it to 4 on
		/// standalone builds, and Update falls back to it whenever a touch is active.
		/// </summary>
		[System.NonSerialized]
		public static int s_controlls_type = 0;
		/// <summary>
		/// Accelerometer y reading that counts as level: tilt input z is acc.y minus this, so with
		/// -0.5 a reading of -0.3 gives 0.2 forward.
		/// </summary>
		[System.NonSerialized]
		private static float s_controlls_zero_pos = -0.50f;
		[System.NonSerialized]
		private static float s_controlls_sensitivity = 0.35f;
		/// <summary>
		/// Gain for backward tilt: 1 / min(sensitivity, 1 + zero pos). With the defaults, min(0.35,
		/// 0.5) = 0.35, so the gain is about 2.857. These three gains are only recomputed by
		/// SetControllsSensitivity, so SetControllsZeroPos alone leaves them at their old values.
		/// </summary>
		[System.NonSerialized]
		private static float s_acc_sens_min_y = 1f / Mathf.Min(s_controlls_sensitivity, 1f + s_controlls_zero_pos);
		/// <summary>
		/// Gain for forward tilt: 1 / min(sensitivity, 0.30 - zero pos). With the defaults,
		/// min(0.35, 0.8) = 0.35, so the gain is also about 2.857.
		/// </summary>
		[System.NonSerialized]
		private static float s_acc_sens_max_y = 1f / Mathf.Min(s_controlls_sensitivity, 0.30f - s_controlls_zero_pos);
		[System.NonSerialized]
		private static float s_acc_sens_x = 1f / s_controlls_sensitivity;
		/// <summary>
		/// Tilt dead zones: readings under 0.028 in magnitude become 0. Larger readings have 0.028
		/// taken off before the gain, so input rises from zero at the edge of the zone instead of
		/// jumping.
		/// </summary>
		[System.NonSerialized]
		public static float s_acc_death_zone_x = 0.028f;
		[System.NonSerialized]
		public static float s_acc_death_zone_y = 0.028f;
		public float smooth = 2.0f;
		/// <summary>
		/// Largest bank angle in degrees; Update clamps the z roll to plus or minus this and the
		/// pitch to a quarter of it.
		/// </summary>
		public float tiltAngle = 30;
		public float delta_x = 20;
		public float delta_z = 30;
		/// <summary>
		/// Health runs on a 0 to 100 scale; OnDamage takes a life when it reaches 0, and health
		/// pickups add 50 up to 100.
		/// </summary>
		public float health = 100;
		public GameObject particle_explosion;
		/// <summary>
		/// Resolved in Awake into m_explosion_killed, the explosion played when a life is lost;
		/// NONE leaves it null and no explosion plays.
		/// </summary>
		public eExplosionSetType explosion_type = eExplosionSetType.EXPLOSION_SET_NONE;
		public GUITexture gui_cursor;
		public GUITexture gui_sw_selection_bg;
		public GUIText gui_info_text;
		public GUITexture gui_info_texture;
		public GUITexture gui_info_icon;
		public GameObject gui_pause_menu;
		[System.NonSerialized]
		public static int s_plane_model_ix;
		[System.NonSerialized]
		public static GameObject s_gui_pause_menu;
		[System.NonSerialized]
		public static Vector3 s_player_pos = Vector3.zero;
		[System.NonSerialized]
		public static float s_player_height;
		private Vector3 m_player_pos = Vector3.zero;
		/// <summary>
		/// Horizontal plane whose normal points down, so a distance equal to the player height puts
		/// it at y = height (for example, height 10 gives a plane at y = 10).
		/// </summary>
		[System.NonSerialized]
		public static Plane s_player_plane;
		[System.NonSerialized]
		public static bool s_paused;
		/// <summary>
		/// Sideways camera offset in world units; Update adds it along the camera's yaw-only right
		/// axis each frame, and it stays within plus or minus s_camera_out_death_zone.
		/// </summary>
		[System.NonSerialized]
		public static float s_cam_rel_pos_x;
		/// <summary>
		/// Length and remaining time of a vertical offset / roll blend. Update only runs the blend
		/// while both are non-zero and counts the timer down to 0. These are set from outside the
		/// class.
		/// </summary>
		[System.NonSerialized]
		public static float s_lerp_len;
		[System.NonSerialized]
		public static float s_lerp_timer;
		[System.NonSerialized]
		public static Vector3 s_lerp_start_player_pos;
		[System.NonSerialized]
		public static Quaternion s_lerp_start_player_rot;
		[System.NonSerialized]
		public static Vector3 s_lerp_start_cam_pos;
		[System.NonSerialized]
		public static Quaternion s_lerp_start_cam_rot;
		[System.NonSerialized]
		public static float s_lerp_start_player_cam_offset_y;
		/// <summary>
		/// Ends of the blend: the offset starts at the start value while the timer equals the
		/// length, and ends at this value when the timer reaches 0.
		/// </summary>
		[System.NonSerialized]
		public static float s_lerp_end_player_cam_offset_y;
		[System.NonSerialized]
		public static float s_lerp_start_fov = 60;
		[System.NonSerialized]
		public static float s_lerp_end_fov = 60;
		/// <summary>
		/// Roll in degrees applied at the start of the blend and eased to 0; 720 gives two full
		/// rolls, and 0 turns the roll off.
		/// </summary>
		[System.NonSerialized]
		public static float s_lerp_roll_degrees = 720;
		[System.NonSerialized]
		public static Transform s_player_transform;
		[System.NonSerialized]
		public static Collider s_player_collider;
		[System.NonSerialized]
		public static GameObject s_player;
		public float max_speed = 20;
		public float acceleration_tilt = 800;
		public float acceleration_joypad = 400;
		public PlayerPlaneModel[] plane_models_list;
		[System.NonSerialized]
		public static float s_player_cam_offset_y;
		[System.NonSerialized]
		public static float s_start_player_cam_offset_y;
		[System.NonSerialized]
		public static Vector3 s_local_roll = Vector3.zero;
		[System.NonSerialized]
		public static Vector3 s_local_roll_dest = Vector3.zero;
		[System.NonSerialized]
		public static Vector3 s_local_roll_2 = Vector3.zero;
		[System.NonSerialized]
		public static float s_max_touch_pos_x = 310;
		[System.NonSerialized]
		public static float s_max_touch_pos_y = 390;
		[System.NonSerialized]
		public static float s_min_touch_pos_x = 10;
		private Material m_material_hit;
		/// <summary>
		/// Upgrade levels: on each lost life OnDamage lowers the first two to a floor of 0 and the
		/// next two to a floor of -1.
		/// </summary>
		public int weapon_upgrade = 0;
		public int weapon_upgrade_2 = 0;
		public int weapon_upgrade_3 = -1;
		public int weapon_upgrade_turret = -1;
		public int weapon_upgrade_side_planes = -1;
		/// <summary>
		/// Obscured integer lives counter. AwakeInitPlayer sets it to 1, OnLoadCheckpoint raises it
		/// to at least 2, and OnRevive sets it back to 1.
		/// </summary>
		public ObscuredInt lifes_cnt = 3;
		public int start_coins = 0;
		public int start_coins_survival = 1000;
		public Joystick_2 joystick_scr;
		public Vector3 shadow_offset = Vector3.zero;
		/// <summary>
		/// Width in pixels of the screen band that pushes the camera sideways in the edge-push
		/// mode; it is also the divisor that turns pixels past the band into camera speed.
		/// </summary>
		public float screen_pos_camera_zone = 100;
		public GameObject bomb_reload_indicator;
		[System.NonSerialized]
		public static float s_screen_camera_zone_max = 250;
		[System.NonSerialized]
		public static float s_screen_camera_zone_min = 70;
		[System.NonSerialized]
		public static bool s_perspective_correction = true;
		[System.NonSerialized]
		public static float s_special_weapons_delay = 0.5f;
		/// <summary>
		/// Hit radii for the aircraft; only the squared value is kept live, and OnSetSmallCollider
		/// / OnSetNormalCollider switch it between 19.36 and 36.
		/// </summary>
		[System.NonSerialized]
		public static float s_player_hit_radius = 6f;
		[System.NonSerialized]
		public static float s_player_hit_radius_small = 4.4f;
		[System.NonSerialized]
		public static float s_player_hit_radius_sq = s_player_hit_radius * s_player_hit_radius;
		/// <summary>
		/// The first controller to wake; IsLocalPlayer compares against it, and the static helpers
		/// WorldPause and SetControllsType act on it.
		/// </summary>
		[System.NonSerialized]
		public static player_controller s_instance;
		private Camera m_camera;
		private Vector3 moveDirection = Vector3.zero;
		private Vector3 input_dir = Vector3.zero;
		private Vector3 move_speed = Vector3.zero;
		private bool grounded = true;
		private float roll;
		private Vector3 start_position = Vector3.zero;
		/// <summary>
		/// Cleared when the last life is lost. death_timer then counts 3 seconds of spin before
		/// OnGameOver.
		/// </summary>
		private bool alive = true;
		private float death_timer = 0;
		private float frames_time = 0;
		private int frames_cnt = 0;
		[System.NonSerialized]
		public static bool s_fps_visible;
		private weapons[] weapons_list;
		private weapons[] weapons_2_list;
		private weapons[] weapons_3_list;
		private weapons active_weapons;
		private weapons active_weapons_2;
		private weapons active_weapons_3;
		/// <summary>
		/// Maximum sideways camera travel in world units. It is 0 on iPad or landscape screens, and
		/// on portrait phones it is a 0..1 factor from the aspect ratio multiplied by
		/// s_camera_out_death_zone_max.
		/// </summary>
		[System.NonSerialized]
		public static float s_camera_out_death_zone;
		[System.NonSerialized]
		public static float s_camera_out_death_zone_max = 22.5f;
		/// <summary>
		/// Extra camera yaw in degrees at full sideways offset; it is applied in proportion to
		/// s_cam_rel_pos_x / s_camera_out_death_zone_max and is set from outside the class.
		/// </summary>
		[System.NonSerialized]
		public static float s_camera_out_death_zone_rot_y;
		/// <summary>
		/// When true, the camera offset smoothly follows the smoothed screen x; when false, it only
		/// moves while the target point is past the screen bands.
		/// </summary>
		[System.NonSerialized]
		public static bool s_use_camera_side_movement_2019 = true;
		private float cam_roll;
		private float cam_side_speed;
		private float tiltAroundZ = 0;
		private Vector3 m_rel_pos = Vector3.zero;
		private Transform m_transform;
		private Transform m_cam_transform;
		private Renderer m_plane_renderer;
		/// <summary>
		/// True while the 0.1 s hit-flash coroutine runs. OnDamage ignores all damage meanwhile, so
		/// hits landing inside one flash count once.
		/// </summary>
		private bool m_inside_material_change = false;
		private Material m_shared_material;
		private bool m_invulnerable = false;
		private float m_move_speed_ratio = 10;
		/// <summary>
		/// Target screen point after input handling, clamped each frame; m_rel_screen_start_pos is
		/// the anchor used by relative touch control.
		/// </summary>
		private Vector3 m_screen_pos = Vector3.zero;
		private Vector3 m_rel_screen_start_pos = Vector3.zero;
		/// <summary>
		/// Cleared by OnDisableControls: Update then skips input movement and lets the camera
		/// offset decay toward 0.
		/// </summary>
		private bool m_controls_enabled = true;
		private float m_controlls_camera_speed = 50;
		private ExplosionBase m_explosion_killed;
		[System.NonSerialized]
		public static float s_min_touch_pos_y;
		private Transform m_plane_transform;
		private Transform plane_shadow;
		private int m_gui_shift_x = 0;
		/// <summary>
		/// Pixels added to the touch y so the aircraft sits above the finger;
		/// InitControllsByResolutionAndOrientation sets it per platform.
		/// </summary>
		private float m_finger_touch_offset_y = 56f;
		private Vector2 m_cursor_pos = Vector2.zero;
		private bool m_roll_plane = false;
		private float m_max_speed_orig = 20;
		/// <summary>
		/// When set, LateUpdate copies this transform's pose onto the aircraft every frame, and
		/// IsAnimated reports true.
		/// </summary>
		private Transform m_animated_trans;
		private Vector3 m_prev_screen_pos = Vector3.zero;
		/// <summary>
		/// Smoothed screen point that chases m_screen_pos. The camera ray, side movement and
		/// perspective yaw all use this value, not the raw target.
		/// </summary>
		private Vector3 m_cur_screen_pos = Vector3.zero;
		/// <summary>
		/// Real seconds since the last touch in touch or relative modes. ResetLastTouchTime sets it
		/// to 10, so a touch right after a reset does not count as a quick re-touch, which needs a
		/// value above 0 and below 9.
		/// </summary>
		private float m_last_touch_time = 10.0f;
		/// <summary>
		/// Deferred-refresh flags: callers set them, and Update or LateUpdate perform at most one
		/// HUD update or score pass per frame.
		/// </summary>
		[System.NonSerialized]
		public static bool s_score_need_update;
		[System.NonSerialized]
		public static bool s_gui_need_update;
		/// <summary>
		/// Accumulates frame time; each whole second adds 10 to the travelled distance.
		/// </summary>
		private float m_traveled_distance_timer = 0;
		private TutorialActionType m_tutorial_action = TutorialActionType.TA_NONE;
		/// <summary>
		/// Set by the per-action checks in StartTutorialAction or by SetTutorialActionDone; it ends
		/// the slowed-time wait.
		/// </summary>
		private bool m_tutorial_action_done = false;
		private bool m_is_main_menu = false;
		private Vector3 m_default_local_pos = Vector3.zero;
		/// <summary>
		/// Smoothed screen velocity divided by screen width or height, so one unit means one screen
		/// size per second; Update scales it by 150 to get move_speed.
		/// </summary>
		private Vector2 m_screen_speed = Vector2.zero;
		private Vector3 m_screen_speed_smooth = Vector3.zero;
		private float m_cam_rel_pos_speed_smooth;
		/// <summary>
		/// Second controller in co-op; GetPlayer maps transforms under its root to it.
		/// </summary>
		[System.NonSerialized]
		public static player_controller s_instance_player_2;
		[System.NonSerialized]
		public static int s_preview_model_weapon_ix;
		[System.NonSerialized]
		private static Vector3 s_shadow_pos;
		private Vector2 m_prev_mouse_pos = Vector2.zero;
		/// <summary>
		/// Scheme actually in use this frame. It starts from s_controlls_type but Update can switch
		/// it to mouse or keyboard/joystick when those devices move.
		/// </summary>
		private eControllsType m_use_controlls_type = eControllsType.CTRL_TOUCH;
		/// <summary>
		/// Yaw added so the aircraft faces along its camera ray instead of straight ahead; it is 0
		/// when correction is off.
		/// </summary>
		private float m_perspective_correction_euler_angle_y = 0;
		[System.NonSerialized]
		public static float s_perspective_correction_euler_angle_y = 0;
		/// <summary>
		/// While true, Update for the local player only advances bullets and the HUD.
		/// </summary>
		private bool m_inside_camera_bomb_animation = false;
		private int m_camera_bomb_animation_cnt = 0;
		/// <summary>
		/// Reused each OnAddScore call to hold the active challenges not yet beaten that apply to
		/// the current mode.
		/// </summary>
		private List<ChallengeDBO> notBeatenActiveChallenges = new List<ChallengeDBO>();
		
		/// <summary>
		/// Registers the controller, keeps its whole hierarchy across scene loads, resets state,
		/// and loads coins, gems and each plane model's saved state.
		/// </summary>
		public virtual void Awake()
		{
			// The first controller to wake becomes the local player and the second becomes player
			// 2; any later ones are registered in neither slot.
			if ( (s_instance == null) )
			{
				s_instance = this;
			}
			else
			{
				if ( (s_instance_player_2 == null) )
				{
					s_instance_player_2 = this;
				}
			}
			// The root object is kept, so the aircraft, its models and child weapons survive level
			// loads together.
			DontDestroyOnLoad(transform.root.gameObject);
			// m_transform must be cached before AwakeInitPlayer, which reads and writes through
			// it.
			m_transform = transform;
			m_default_local_pos = m_transform.localPosition;
			// Only the local player owns the pause menu; the other controller hides its own copy.
			if ( (IsLocalPlayer() != false) )
			{
				s_player = gameObject;
				s_gui_pause_menu = gui_pause_menu;
			}
			else
			{
				if ( (gui_pause_menu != null) )
				{
					gui_pause_menu.SetActive(false);
				}
			}
			// Kept so SetMaxSpeed(0) can restore the inspector speed.
			m_max_speed_orig = max_speed;
			AwakeInitPlayer();
			if ( (explosion_type != eExplosionSetType.EXPLOSION_SET_NONE) )
			{
				ExplosionSet explosions_set = ExplosionSetList.GetExplosionSet(explosion_type);
				if ( (explosions_set != null) )
				{
					m_explosion_killed = explosions_set.explosion_air;
				}
			}
			// The FPS overlay preference is only read in debug builds.
			if ( (globals.s_debug != false) )
			{
				s_fps_visible = (PlayerPrefs.GetInt("s_fps_visible", 0) != 0);
			}
			PlayerInventory.LoadCoins();
			PlayerInventory.LoadGems();
			// Restores each plane model's saved state; Start later overwrites it with any
			// game-data items found.
			LoadState();
			iCadeBinding.setActive(true);
			SoundManagerLanvora.CreateInstance();
		}

		public virtual void OnDestroy()
		{
		}

		/// <summary>
		/// Unity calls every Awake before any Start, so LoadState has already run by the time game
		/// data is applied here.
		/// </summary>
		public virtual void Start()
		{
			// The missions read the game data before the player data is loaded (see
			// Missions.UpdateFromGameData): the planes take it here.
			UpdateFromGameData();
		}

		/// <summary>
		/// Per-run reset, called from Awake: returns the aircraft to its authored local pose and
		/// clears input. For the local player it also rebuilds the shared player plane and
		/// references, then sets physics, life and flag state for a living player.
		/// </summary>
		public virtual void AwakeInitPlayer()
		{
			m_transform.localPosition = m_default_local_pos;
			m_transform.localRotation = Quaternion.identity;
			// Clears buffered input so a press from the previous scene does not carry into this
			// run.
			InputMy.ClearState();
			UICamera.ClearInput();
			start_position = m_transform.position;
			if ( (IsLocalPlayer() != false) )
			{
				// The plane's distance equals the starting height because its normal points down
				// (see s_player_plane).
				s_player_height = start_position.y;
				s_player_plane.distance = s_player_height;
				s_player_plane.normal = -Vector3.up;
				s_player_transform = m_transform;
				s_player_collider = (GetComponentInChildren(typeof(Collider)) as Collider);
				s_cam_rel_pos_x = 0;
				s_lerp_len = 0;
				s_lerp_timer = 0;
			}
			m_move_speed_ratio = 10;
			m_invulnerable = false;
			lifes_cnt = 1;
			// Kinematic with no gravity so only Update moves the aircraft. OnDamage turns physics
			// on for the fatal fall and OnRevive turns it off again.
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			rigidbody.interpolation = RigidbodyInterpolation.None;
			alive = true;
			death_timer = 0;
			if ( (particle_explosion != null) )
			{
				// Stops the death particle emitter left on by a previous death.
				particle_explosion.particleEmitter.emit = false;
			}
			m_inside_material_change = false;
			m_inside_camera_bomb_animation = false;
			m_camera_bomb_animation_cnt = 0;
			s_score_need_update = false;
			s_gui_need_update = false;
			// Recomputes touch bounds, speeds and camera zones for the current resolution.
			InitControllsByResolutionAndOrientation();
		}

		/// <summary>
		/// Starts a level or menu for this controller: sets up HUD, shop and pause state, copies
		/// the camera pose, and resets input and position state. It then refreshes GUI, weapons and
		/// controls. It reads camera_movement.s_camera_transform, so the camera must exist before
		/// this call.
		/// </summary>
		public virtual void StartInitPlayer()
		{
			m_is_main_menu = Missions.IsMainMenuLoaded();
			if ( (IsLocalPlayer() != false) )
			{
				if ( (m_is_main_menu == false) )
				{
					// Activates the stored HUD object if no HUD has registered itself yet; the HUD
					// then starts, and the shop is hooked up once and kept hidden.
					if ( (GuiHud.s_instance == null && GlobalPlayerData.s_instance.hud_instance) )
					{
						GlobalPlayerData.s_instance.hud_instance.SetActive(true);
					}
					if ( (GuiHud.s_instance != null) )
					{
						GuiHud.s_instance.gameObject.SetActive(true);
						GuiHud.s_instance.StartInit();
						if ( (GuiShop.s_instance == null && GuiHud.s_instance.gui_shop != null) )
						{
							GuiShop.s_instance = GuiHud.s_instance.gui_shop;
							GuiShop.s_instance.AwakeInit();
						}
						if ( (GuiShop.s_instance != null) )
						{
							GuiShop.s_instance.gameObject.SetActive(false);
						}
					}
				}
				// With plane selection showing, the game starts paused. Time keeps running at
				// scale 1 in the main menu or when selection happens in game, and stops at 0
				// otherwise.
				if ( ((gui_main_menu.s_initialized != false || globals.s_debug_show_plane_select_always != false)) )
				{
					s_paused = true;
					if ( ((GuiHud.s_instance && GuiHud.s_instance.gui_plane_selection && GuiHud.s_instance.gui_plane_selection.in_game_plane_selection) || globals.s_plane_selection_ingame_allowed != false || m_is_main_menu != false) )
					{
						Time.timeScale = 1;
					}
					else
					{
						Time.timeScale = 0;
					}
				}
				else
				{
					s_paused = false;
					Time.timeScale = globals.s_game_time_scale;
				}
				// In the main menu both controllers return here, before any camera or gameplay
				// setup.
				if ( (m_is_main_menu != false) )
				{
					s_gui_pause_menu.SetActive(false);
					return;
				}
				else
				{
					s_gui_pause_menu.SetActive(true);
					s_gui_pause_menu.SendMessage("InitPauseMenu");
				}
			}
			else
			{
				if ( (m_is_main_menu != false) )
				{
					return;
				}
			}
			// From here on camera_movement must already hold the scene camera.
			m_camera = camera_movement.s_camera_transform.camera;
			m_cam_transform = camera_movement.s_camera_transform;
			cam_start_position = m_cam_transform.position;
			cam_start_rotation = m_cam_transform.rotation;
			if ( (IsLocalPlayer() != false) )
			{
				// Vertical gap between player and camera at start; Update keeps the player plane
				// this far from the camera.
				s_player_cam_offset_y = start_position.y - cam_start_position.y;
				s_start_player_cam_offset_y = s_player_cam_offset_y;
			}
			// Tutorials start invulnerable; the super-cannon step in StartTutorialAction clears
			// this.
			if ( (globals.s_tutorial != false) )
			{
				m_invulnerable = true;
			}
			OnSetNormalCollider();
			SetFullHealth();
			if ( (IsLocalPlayer() != false) )
			{
				if ( (gui_info_text != null) )
				{
					gui_info_text.gameObject.active = false;
				}
				if ( (gui_info_texture != null) )
				{
					gui_info_texture.gameObject.active = false;
				}
				if ( (gui_info_icon != null) )
				{
					gui_info_icon.gameObject.active = false;
				}
				Stats.GetLevelStats().ClearStats();
				// Restores health, lives and score saved by OnSaveCheckpointMultiMission.
				if ( (globals.s_load_check_point != false) )
				{
					StartCoroutine_Auto(OnLoadCheckpoint());
				}
				// The flag is raised only around SeekTriggers for the current mission part and
				// lowered right after.
				attack_spline.s_level_part_spawning_hack = true;
				camera_movement.s_instance.SeekTriggers(false, Missions.s_mission_part);
				attack_spline.s_level_part_spawning_hack = false;
				// Aligns camera_movement's saved poses with the real camera so the first paused or
				// held frame does not snap back to a stale pose.
				camera_movement.s_camera_pos = m_cam_transform.position;
				camera_movement.s_prev_cam_pos = m_cam_transform.position;
				camera_movement.s_prev_cam_rot = m_cam_transform.rotation;
				camera_movement.s_camera_pos_without_player_offset = m_cam_transform.position;
				camera_movement.s_camera_rot_without_tailgunner_offset = m_cam_transform.rotation;
			}
			UpdatePlaneModel();
			DeactivateAllTemporalShields();
			UpdateGuiPositions();
			joystick_scr.InitJoystick();
			UpdateJoystickGui();
			RecalcAllSpecialWeaponTextures((eButtonLayout)gui_settings.s_buttons_layout);
			UpdateLivesCnt();
			UpdateHealthBar();
			UpdateScoreAndCoins();
			UpdateSpecialWeaponTextures();
			PlatformUtils.InitTouch();
			InputMy.ClearState();
			// The aim point starts at the horizontal centre, 20% up the screen; on 1920x1080 that
			// is (960, 216). All smoothing state starts from that point at rest.
			m_screen_pos = new Vector3((PlatformUtils.GetScreenWidth() * 0.5f), (PlatformUtils.GetScreenHeight() * 0.2f), 0);
			m_prev_screen_pos = m_screen_pos;
			m_cur_screen_pos = m_screen_pos;
			m_screen_speed = Vector2.zero;
			m_screen_speed_smooth = Vector3.zero;
			m_cam_rel_pos_speed_smooth = 0;
			m_prev_mouse_pos = Input.mousePosition;
			// Gives the 10 s idle value so the first touch of the level does not fire a bomb.
			ResetLastTouchTime();
			m_tutorial_action = TutorialActionType.TA_NONE;
			m_tutorial_action_done = false;
			m_plane_renderer.gameObject.SetActive(true);
			SetDefaultMaterial();
			if ( (WorldClipper.s_instance != null) )
			{
				WorldClipper.s_instance.OnPlayerInitialized();
			}
			if ( (globals.s_sony_xperia != false) )
			{
				StartCoroutine(PlatformUtils.CheckSecondaryTouchPad());
			}
			// Standalone builds always use control type 4, whatever was saved.
			if ( (PlatformUtils.IsStandalone() != false) )
			{
				s_controlls_type = 4;
			}
			m_use_controlls_type = (eControllsType)s_controlls_type;
			// Event weapon setup runs only in gameplay, for the local player, and only when an
			// event is being played.
			if ( (m_is_main_menu == false && Achievements.s_event_playing != null && IsLocalPlayer() != false) )
			{
				StartCoroutine_Auto(SetWeaponsFromEventCR());
			}
			collider.enabled = true;
			if ( (bomb_reload_indicator != null) )
			{
				bomb_reload_indicator.SetActive(false);
			}
			// Includes inactive children (the true argument), so wingman emitters that are
			// currently disabled also get the current wingman bullet damage.
			particle_damage_player[] particle_damage_player_list = m_transform.root.gameObject.GetComponentsInChildren<particle_damage_player>(true);
			if ( (particle_damage_player_list != null) )
			{
				{
					int i = 0;
					while (i < particle_damage_player_list.Length)
					{
						if ( (particle_damage_player_list[i] != null) )
						{
							particle_damage_player_list[i].SetWingmanBulletDamage(DamageManager.s_wingman_bullet_damage);
						}
						++i;
					}
				}
			}
			if ( (PlayerControllerTester.s_instance != null) )
			{
				StartCoroutine_Auto(PlayerControllerTester.s_instance.OnGameStarted());
			}
		}

		/// <summary>
		/// Sizes controls to the screen. It sets the touch bounds, the tilt and joypad speeds
		/// (scaled by screen height relative to 480), the camera side-movement zones and the finger
		/// offset.
		/// </summary>
		public virtual void InitControllsByResolutionAndOrientation()
		{
			PlatformUtils.InitByResolutionAndOrientation();
			if ( (PlatformUtils.IsLandscape() != false) )
			{
				// Landscape keeps the target between 3% and 97% of the width and below 95% of the
				// height; portrait uses fixed 10-pixel side margins.
				s_max_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.97f;
				s_min_touch_pos_x = PlatformUtils.GetScreenWidth() * 0.03f;
				s_max_touch_pos_y = PlatformUtils.GetScreenHeight() * 0.95f;
			}
			else
			{
				s_min_touch_pos_x = 10;
				s_max_touch_pos_x = PlatformUtils.GetScreenWidth() - 10;
				s_max_touch_pos_y = PlatformUtils.GetScreenHeight() * 0.95f;
			}
			// At 960 pixels high, tilt speed becomes 800 px/s and joypad speed 700 px/s at full
			// input.
			acceleration_tilt = 400f * PlatformUtils.GetScreenHeight() / 480f;
			acceleration_joypad = 350f * PlatformUtils.GetScreenHeight() / 480f;
			// On iPad or landscape the camera never slides sideways: the death zone is 0 and the
			// zone bands span the whole width.
			if ( (PlatformUtils.IsiPad() || PlatformUtils.IsLandscape()) )
			{
				s_screen_camera_zone_max = PlatformUtils.GetScreenWidth();
				s_screen_camera_zone_min = 0;
				screen_pos_camera_zone = PlatformUtils.GetScreenWidth() * 70f / 320f;
				s_camera_out_death_zone = 0;
			}
			else
			{
				// On portrait phones the side travel factor is (0.75 - w/h) / 0.1875, clamped to
				// 0..1. A 900x1440 screen gives (0.75 - 0.625) / 0.1875 ≈ 0.667, a band of 0.667 *
				// 0.328125 * 900 ≈ 197 px at each edge, and 0.667 * 22.5 = 15 world units of
				// travel. A 3:4 screen gives 0.
				s_camera_out_death_zone = Mathf.Clamp01((0.75f - 1f * Screen.width / Screen.height) / 0.1875f);
				// Factors below 0.01 are treated as no side movement.
				if ( !(s_camera_out_death_zone >= 0.01f) )
				{
					s_camera_out_death_zone = 0;
				}
				screen_pos_camera_zone = s_camera_out_death_zone * 0.328125f * PlatformUtils.GetScreenWidth();
				s_screen_camera_zone_max = PlatformUtils.GetScreenWidth() - screen_pos_camera_zone;
				s_screen_camera_zone_min = screen_pos_camera_zone;
				s_camera_out_death_zone *= s_camera_out_death_zone_max;
			}
			// The finger offset is 56 px at 1024 high on iPad and 10% of the height on other
			// phones; other platforms, where no finger covers the aircraft, get none.
			if ( (PlatformUtils.IsiPad()) )
			{
				m_finger_touch_offset_y = 56f * PlatformUtils.GetScreenHeight() / 1024f;
			}
			else if ( (PlatformUtils.IsAndroid() || PlatformUtils.IsIPhone()) )
			{
				m_finger_touch_offset_y = PlatformUtils.GetScreenHeight() * 0.1f;
			}
			else
			{
				m_finger_touch_offset_y = 0;
			}
		}

		public virtual void SetWeaponsFromEventPlayer2RunningOnPlayerCR()
		{
			StartCoroutine_Auto(SetWeaponsFromEventCR());
		}

		/// <summary>
		/// Applies the playing event's weapon rules. First, for weapons locked by the event, it
		/// sets tail gunner and super cannon ammo from the event weapon or from a flag range. It
		/// then activates the event weapon, and for cycle events it keeps rotating the plane's
		/// weapons every 10 seconds for as long as the coroutine runs.
		/// </summary>
		public virtual IEnumerator SetWeaponsFromEventCR()
		{
			if ( (Achievements.s_event_playing == null) )
			{
				yield break;
			}
			if ( (PlayerInventory.s_instance != null) )
			{
				int ammoCount = 0;
				// Tail gunner ammo is 5 when the event weapon is the tail gunner. Otherwise it is
				// the offset of the first set flag in 46..51, so flag 48 gives 2 rounds; with none
				// set it is 0.
				if ( (PlayerSpecialWeapon.IsAmmoLockedByEvent(eSpecialWeaponType.SW_TAIL_GUNNER) != false) )
				{
					ammoCount = 0;
					if ( (Achievements.s_event_playing.weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER) )
					{
						ammoCount = 5;
					}
					else
					{
						int flagRangeStart = 46;
						int flagRangeEnd = 51;
						for ( int flagIndex = flagRangeStart; flagIndex <= flagRangeEnd; flagIndex++ )
						{
							if ( (Achievements.s_event_playing.HasEventFlag((EventFlag)flagIndex) != false) )
							{
								ammoCount = flagIndex - flagRangeStart;
								break;
							}
						}
					}
					PlayerInventory.s_instance.SetAmmo(eSpecialWeaponType.SW_TAIL_GUNNER, ammoCount);
				}
				// Super cannon ammo is 5 for any other ammo-using event weapon. Otherwise the
				// flags 40..45 give 0 to 5 in the same way.
				if ( (PlayerSpecialWeapon.IsAmmoLockedByEvent(eSpecialWeaponType.SW_SUPER_CANNON) != false) )
				{
					ammoCount = 0;
					if ( (PlayerSpecialWeapon.UsingAmmo(Achievements.s_event_playing.weapon_type) && Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_TAIL_GUNNER) )
					{
						ammoCount = 5;
					}
					else
					{
						int flagRangeStart = 40;
						int flagRangeEnd = 45;
						for ( int flagIndex = flagRangeStart; flagIndex <= flagRangeEnd; flagIndex++ )
						{
							if ( (Achievements.s_event_playing.HasEventFlag((EventFlag)flagIndex) != false) )
							{
								ammoCount = flagIndex - flagRangeStart;
								break;
							}
						}
					}
					PlayerInventory.s_instance.SetAmmo(eSpecialWeaponType.SW_SUPER_CANNON, ammoCount);
				}
				if ( (GuiShop.s_instance != null && IsLocalPlayer()) )
				{
					GuiShop.s_instance.UpdateGui();
				}
			}
			// The local player activates any weapon other than the tail gunner one frame later,
			// then waits out any pause. Every player then activates the event weapon again after
			// 0.25 s.
			if ( (Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_NONE) )
			{
				if ( (IsLocalPlayer() != false) )
				{
					if ( (Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_TAIL_GUNNER) )
					{
						yield return null;
						GetActivePlaneModel().ActivateEventWeapon(Achievements.s_event_playing.weapon_type);
					}
					while ( (s_paused != false) )
					{
						yield return null;
					}
				}
				yield return new WaitForSeconds(0.25f);
				GetActivePlaneModel().ActivateEventWeapon(Achievements.s_event_playing.weapon_type);
			}
			// Each plane type has a fixed three-step cycle ending in the tail gunner. Plane types
			// without a cycle listed here skip the rotation.
			if ( (Achievements.HasPlayingEventFlag(EventFlag.EF_CYCLE) || Achievements.HasPlayingEventFlag(EventFlag.EF_CYCLE_NO_TAIL_GUNNER)) )
			{
				while ( (s_paused != false) )
				{
					yield return null;
				}
				eSpecialWeaponType[] corsairCycle = new eSpecialWeaponType[] { eSpecialWeaponType.SW_ROCKETS_CORSAIR, eSpecialWeaponType.SW_ALT_CORSAIR, eSpecialWeaponType.SW_TAIL_GUNNER };
				eSpecialWeaponType[] spitfireCycle = new eSpecialWeaponType[] { eSpecialWeaponType.SW_FLAMETHROWER, eSpecialWeaponType.SW_SPHERE, eSpecialWeaponType.SW_TAIL_GUNNER };
				eSpecialWeaponType[] p38Cycle = new eSpecialWeaponType[] { eSpecialWeaponType.SW_LASER, eSpecialWeaponType.SW_ALT_P38, eSpecialWeaponType.SW_TAIL_GUNNER };
				eSpecialWeaponType[] yakCycle = new eSpecialWeaponType[] { eSpecialWeaponType.SW_LASER_ARC, eSpecialWeaponType.SW_ALT_YAK, eSpecialWeaponType.SW_TAIL_GUNNER };
				eSpecialWeaponType[] p40Cycle = new eSpecialWeaponType[] { eSpecialWeaponType.SW_ALT_RTYPE, eSpecialWeaponType.SW_ALT_P40, eSpecialWeaponType.SW_TAIL_GUNNER };
				eSpecialWeaponType[] activeCycle = null;
				PlayerPlaneType planeType = GetActivePlaneModel().plane_type;
				if ( (planeType == PlayerPlaneType.PPT_CORSAIR) )
				{
					activeCycle = corsairCycle;
				}
				else if ( (planeType == PlayerPlaneType.PPT_SPITFIRE) )
				{
					activeCycle = spitfireCycle;
				}
				else if ( (planeType == PlayerPlaneType.PPT_P38) )
				{
					activeCycle = p38Cycle;
				}
				else if ( (planeType == PlayerPlaneType.PPT_YAK) )
				{
					activeCycle = yakCycle;
				}
				else if ( (planeType == PlayerPlaneType.PPT_P40_TIGER_SHARK) )
				{
					activeCycle = p40Cycle;
				}
				if ( (activeCycle != null) )
				{
					// Endless rotation: each step waits 10 s, then waits while the player is dead
					// or animated. For Corsair this gives rockets at 10 s, the alternate weapon at
					// 20 s, and tail gunner at 30 s. The tail gunner runs for 10 s plus a 10 s
					// wait, so rockets return at 50 s.
					while (true)
					{
						for ( int flagIndex = 0; flagIndex < activeCycle.Length; flagIndex++ )
						{
							yield return new WaitForSeconds(10f);
							while ( (alive == false || IsAnimated() != false) )
							{
								yield return null;
							}
							if ( (activeCycle[flagIndex] == eSpecialWeaponType.SW_TAIL_GUNNER) )
							{
								// The no-tail-gunner variant uses the main cannon in that slot and
								// moves on without the extra wait.
								if ( (Achievements.HasPlayingEventFlag(EventFlag.EF_CYCLE_NO_TAIL_GUNNER) != false) )
								{
									GetActivePlaneModel().ActivateEventWeapon(eSpecialWeaponType.SW_MAIN_CANNON);
								}
								else
								{
									GetActivePlaneModel().ActivateEventWeapon(eSpecialWeaponType.SW_TAIL_GUNNER, 10f);
									yield return new WaitForSeconds(10f);
								}
							}
							else
							{
								GetActivePlaneModel().ActivateEventWeapon(activeCycle[flagIndex]);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Selects the first model whose plane type matches; if none matches, nothing changes.
		/// </summary>
		public virtual void UpdatePlaneModelByType(PlayerPlaneType _plane_type)
		{
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					if ( (plane_models_list[i] != null && plane_models_list[i].plane_type == _plane_type) )
					{
						s_plane_model_ix = i;
						UpdatePlaneModel();
						break;
					}
					++i;
				}
			}
		}

		/// <summary>
		/// Caches transform, shadow, renderer and hit material of the model at s_plane_model_ix. It
		/// then strips weapons from every model, leaves only that one active, and initialises it
		/// with its side planes.
		/// </summary>
		public virtual void UpdatePlaneModel()
		{
			m_plane_transform = plane_models_list[s_plane_model_ix].gameObject.transform;
			plane_shadow = plane_models_list[s_plane_model_ix].shadow;
			m_plane_renderer = plane_models_list[s_plane_model_ix].plane_renderer;
			m_material_hit = plane_models_list[s_plane_model_ix].material_hit;
			if ( (m_plane_renderer != null) )
			{
				// The renderer's current material is remembered as the default that
				// SetDefaultMaterial restores after a hit flash.
				m_shared_material = m_plane_renderer.sharedMaterial;
			}
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					plane_models_list[i].DeactivateAllWeapons();
					plane_models_list[i].gameObject.SetActive(i == s_plane_model_ix);
					++i;
				}
			}
			plane_models_list[s_plane_model_ix].InitPlaneModel();
			GetActivePlaneModel().ActivateSidePlanes(true);
			UpdateSpecialWeaponTextures();
		}

		public virtual PlayerPlaneModel GetActivePlaneModel()
		{
			return plane_models_list[s_plane_model_ix];
		}

		public virtual PlayerPlaneModel GetPlayerPlaneModel(PlayerPlaneType _plane_type)
		{
			if ( (plane_models_list != null) )
			{
				{
					int i = 0;
					while (i < plane_models_list.Length)
					{
						if ( (plane_models_list[i] != null && plane_models_list[i].plane_type == _plane_type) )
						{
							return plane_models_list[i];
						}
						++i;
					}
				}
			}
			return null;
		}

		public virtual Vector3 GetPlayerPos()
		{
			return m_player_pos;
		}

		/// <summary>
		/// Passing 0 restores the speed captured in Awake. max_speed divides the bank calculation
		/// in Update, so a smaller value banks harder at the same screen speed.
		/// </summary>
		public virtual void SetMaxSpeed(float _new_max_speed)
		{
			max_speed = ((_new_max_speed == 0) ? m_max_speed_orig : _new_max_speed);
		}

		/// <summary>
		/// Hiding the model also disables the collider and makes the player invulnerable; showing
		/// it rebuilds the model and reverses both.
		/// </summary>
		public virtual void ActivatePlaneModel(bool _activate)
		{
			if ( (_activate != false) )
			{
				UpdatePlaneModel();
				collider.enabled = true;
				m_invulnerable = false;
			}
			else
			{
				GetActivePlaneModel().gameObject.SetActive(false);
				GetActivePlaneModel().DeactivateAllWeapons();
				collider.enabled = false;
				m_invulnerable = true;
			}
		}

		/// <summary>
		/// Used around tail gunner mode. Returning gives a 1.5 s temporal shield with 1 s of
		/// blinking, and leaving drops the shield.
		/// </summary>
		public virtual void ActivatePlaneModelForTailGunner(bool _activate)
		{
			GetActivePlaneModel().gameObject.SetActive(_activate);
			if ( (_activate != false) )
			{
				plane_models_list[s_plane_model_ix].InitPlaneModel();
				collider.enabled = true;
				ActivateTemporalShield(1.5f, 1.0f);
			}
			else
			{
				collider.enabled = false;
				DeactivateTemporalShield();
			}
			GetActivePlaneModel().ActivateSidePlanes(_activate);
			UpdateSpecialWeaponTextures();
		}

		public virtual void ActivateTailGunnerScreenFade()
		{
			// The tail gunner weapon is looked up on the active model and cast with as; the
			// following calls expect that type.
			PlayerSpecialWeapon player_special_weapon = GetActivePlaneModel().FindWeapon(eSpecialWeaponType.SW_TAIL_GUNNER);
			if ( (player_special_weapon != null) )
			{
				PlayerSpecialWeaponTailGunner player_special_weapon_tail_gunner = (player_special_weapon as PlayerSpecialWeaponTailGunner);
				player_special_weapon_tail_gunner.ActivateTailGunnerScreenFade();
			}
		}

		public virtual void DeactivateTailGunnerScreenFade()
		{
			PlayerSpecialWeapon player_special_weapon = GetActivePlaneModel().FindWeapon(eSpecialWeaponType.SW_TAIL_GUNNER);
			if ( (player_special_weapon != null) )
			{
				PlayerSpecialWeaponTailGunner player_special_weapon_tail_gunner = (player_special_weapon as PlayerSpecialWeaponTailGunner);
				StartCoroutine_Auto(player_special_weapon_tail_gunner.DeactivateTailGunnerScreenFade());
			}
		}

		public virtual void ActivateTailGunner()
		{
			PlayerSpecialWeapon player_special_weapon = GetActivePlaneModel().FindWeapon(eSpecialWeaponType.SW_TAIL_GUNNER);
			if ( (player_special_weapon != null) )
			{
				PlayerSpecialWeaponTailGunner player_special_weapon_tail_gunner = (player_special_weapon as PlayerSpecialWeaponTailGunner);
				// Activation is skipped if the weapon is already active, so repeated calls do not
				// restart it.
				if ( (player_special_weapon_tail_gunner.IsWeaponActive() != true) )
				{
					player_special_weapon_tail_gunner.ActivateTailGunner();
				}
			}
		}

		public virtual void DeactivateTailGunner()
		{
			PlayerSpecialWeapon player_special_weapon = GetActivePlaneModel().FindWeapon(eSpecialWeaponType.SW_TAIL_GUNNER);
			if ( (player_special_weapon != null) )
			{
				PlayerSpecialWeaponTailGunner player_special_weapon_tail_gunner = (player_special_weapon as PlayerSpecialWeaponTailGunner);
				if ( (player_special_weapon_tail_gunner.IsWeaponActive() != false) )
				{
					player_special_weapon_tail_gunner.DeactivateTailGunner();
					// Turning the object off and on makes Unity run its OnDisable and OnEnable
					// handlers after deactivation.
					player_special_weapon_tail_gunner.gameObject.SetActive(false);
					player_special_weapon_tail_gunner.gameObject.SetActive(true);
				}
			}
		}

		public virtual void ActivateTemporalShield(float _shield_time, float _blik_time)
		{
			if ( (GetActivePlaneModel().temporal_shield != null) )
			{
				GetActivePlaneModel().temporal_shield.ActivateTemporalShield(_shield_time, _blik_time);
			}
		}

		public virtual void DeactivateTemporalShield()
		{
			if ( (GetActivePlaneModel().temporal_shield != null) )
			{
				GetActivePlaneModel().temporal_shield.DeactivateTemporalShield();
			}
		}

		/// <summary>
		/// Clears shields on every model, not just the active one, so a shield started on another
		/// model does not linger after a switch.
		/// </summary>
		public virtual void DeactivateAllTemporalShields()
		{
			if ( (plane_models_list != null) )
			{
				{
					int j = 0;
					while (j < plane_models_list.Length)
					{
						if ( (plane_models_list[j] != null && plane_models_list[j].temporal_shield != null) )
						{
							plane_models_list[j].temporal_shield.DeactivateTemporalShield();
						}
						++j;
					}
				}
			}
		}

		public virtual void EnableShooting(bool _enable)
		{
		}

		/// <summary>
		/// Hides the cursor texture and sizes it as a square 32 px across per 700 px of screen
		/// height; at 1400 high that is 64x64. Height is copied from the width just written.
		/// </summary>
		public virtual void UpdateGuiPositions()
		{
			GUIMy.UpdateByScreenResolution();
			gui_cursor.gameObject.active = false;
			float new_width = 32f * PlatformUtils.GetScreenHeight() / 700f;
			Rect cursor_inset = gui_cursor.pixelInset;
			cursor_inset.width = new_width;
			gui_cursor.pixelInset = cursor_inset;
			float new_height = gui_cursor.pixelInset.width;
			cursor_inset = gui_cursor.pixelInset;
			cursor_inset.height = new_height;
			gui_cursor.pixelInset = cursor_inset;
		}

		/// <summary>
		/// Per-frame driver. It advances camera and input for the local player, handles pause keys
		/// and menu navigation, and holds the camera while paused. Otherwise it runs either the
		/// death spin or the live path: read input into m_screen_pos, smooth it, move the camera
		/// sideways, raycast onto the player plane, place and bank the aircraft, fire bombs, and
		/// update distance and HUD.
		/// </summary>
		public virtual void Update()
		{
			// Without camera_movement nothing in the frame runs, not even input polling.
			if ( (camera_movement.s_instance != null) != true )
			{
				return;
			}
			// Only the local player advances the camera and shared input, so a second co-op
			// controller does not update them twice in one frame.
			if ( (IsLocalPlayer() != false) )
			{
				camera_movement.s_instance.UpdateInternal();
			}
			if ( (Time.deltaTime != 0.0f && IsLocalPlayer() != false) )
			{
				PlatformUtils.UpdateTouches();
			}
			if ( (IsLocalPlayer() != false) )
			{
				InputMy.UpdateState();
			}
			// While paused, axis buttons become arrow-key navigation. Down on one specific named
			// button, when the active plane is not purchased, goes to the selection screen's
			// buy/play button instead.
			if ( (s_paused != false && IsLocalPlayer() != false) )
			{
				InputMy.UpdateMenuKeysState();
				if ( (InputMy.GetAnyHorizontalAxisButton() == -1) )
				{
					UIKeyNavigation.NavigationKeyDown(KeyCode.LeftArrow);
				}
				if ( (InputMy.GetAnyHorizontalAxisButton() == 1) )
				{
					UIKeyNavigation.NavigationKeyDown(KeyCode.RightArrow);
				}
				if ( (InputMy.GetAnyVerticalAxisButton() == -1) )
				{
					if ( (UICamera.selectedObjectLanvora != null && UICamera.selectedObjectLanvora.name == "Button_Plus_Coins_#667" && GetActivePlaneModel().IsPurchased() != true) )
					{
						GuiHud.PlaneSelectionSelectBuyPlayButton();
					}
					else
					{
						UIKeyNavigation.NavigationKeyDown(KeyCode.DownArrow);
					}
				}
				if ( (InputMy.GetAnyVerticalAxisButton() == 1) )
				{
					UIKeyNavigation.NavigationKeyDown(KeyCode.UpArrow);
				}
				if ( ((InputMy.s_keys_or_gamepad != false && UICamera.selectedObjectLanvora != null)) )
				{
					UICamera.BlinkSelectedButton();
				}
			}
			// Pause keys are Escape (Return instead when globals.s_sony_xperia is set), Menu,
			// Pause or the controller pause button. Input is cleared first so the press does not
			// leak into the menu.
			if ( (Time.deltaTime != 0.0f && s_paused != true && IsLocalPlayer() != false) )
			{
				if ( ((globals.s_sony_xperia != true && Input.GetKeyDown(KeyCode.Escape)) || Input.GetKeyDown(KeyCode.Menu) || Input.GetKeyDown(KeyCode.Pause) || (globals.s_sony_xperia != false && Input.GetKeyDown(KeyCode.Return)) || InputMy.GetPauseControllerButton() != false) )
				{
					PlatformUtils.TouchInternalReset();
					ResetLastTouchTime();
					InputMy.ClearState();
					if ( (s_gui_pause_menu.active != true) )
					{
						GuiHud.WorldPause();
						// Puts the camera back on its previous pose because camera_movement has
						// already advanced it this frame.
						m_cam_transform.position = camera_movement.s_prev_cam_pos;
						m_cam_transform.rotation = camera_movement.s_prev_cam_rot;
					}
					return;
				}
			}
			// Paused or frozen frames keep the camera on its saved pose and only flush pending HUD
			// work.
			if ( (s_paused != false || Time.deltaTime == 0.0f) )
			{
				if ( (globals.s_debug != false) )
				{
					// Elapsed level time is camera travel divided by camera speed. The minutes use
					// integer division, so 125 s prints as 2:05.
					int cur_time = (int)((camera_movement.s_speed > 0.1f) ? ((camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed) : 0);
					GuiHud.SetDebugText("FPS: 30       Time: " + Mathf.Ceil((float)(cur_time / 60)).ToString() + ":" + (cur_time % 60).ToString("d2") + "    Loading Time: " + globals.s_level_loading_time.ToString("f1") + " (Init:" + globals.s_level_init_time.ToString("f1") + "  SB:" + globals.s_level_static_batching_time.ToString("f1") + " #" + globals.s_level_static_batching_count.ToString() + ")");
				}
				m_cam_transform.position = camera_movement.s_prev_cam_pos;
				m_cam_transform.rotation = camera_movement.s_prev_cam_rot;
				if ( (s_gui_need_update != false && IsLocalPlayer() != false) )
				{
					s_gui_need_update = false;
					GuiHud.UpdateGui();
				}
			}
			else
			{
				if ( (IsLocalPlayer() != false) )
				{
					camera_movement.s_instance.UpdateCameraPosition();
				}
				// Dividing by timeScale gives real frame time, so player movement keeps its speed
				// in slow motion; at scale 0.5 a 0.008 s frame yields 0.016 s. Scale cannot be 0
				// here, because deltaTime would then be 0 and the earlier branch would have run.
				float delta_time = (Time.deltaTime / Time.timeScale);
				if ( (globals.s_debug != false) )
				{
					if ( (s_fps_visible != false) )
					{
						frames_time += Time.deltaTime;
						frames_cnt++;
						// The debug FPS is averaged over 6 frames, then the counters restart.
						if ( (frames_cnt > 5) )
						{
							int cur_fps = (int)(frames_cnt / frames_time);
							int cur_time = (int)((camera_movement.s_speed > 0.1f) ? ((camera_movement.s_camera_transform.position.z - cam_start_position.z) / camera_movement.s_speed) : 0);
							bool survival_info = (globals.IsSurvival() && GameplaySurvival.s_instance != null);
							GuiHud.SetDebugText("FPS: " + cur_fps.ToString() + "       Time: " + Mathf.Ceil((float)(cur_time / 60)).ToString() + ":" + (cur_time % 60).ToString("d2") + "       Kill: " + Stats.GetLevelStats().GetKillPercentage() + " %" + (!survival_info ? " AttPw:" + DamageManager.s_player_attack_power_mp.ToString("f2") : " " + GameplaySurvival.s_instance.GetGroupName()) + (!survival_info ? " " : " Health_MP:" + DamageManager.s_survival_health_mp.ToString("f2")) + "  H:" + PlayerSpecialWeapon.s_health_value.ToString("f2") + "  M:" + Mathf.Sqrt(PlayerSpecialWeapon.s_bonus_magnet_radius_sq).ToString("f0"));
							frames_cnt = 0;
							frames_time = 0;
						}
					}
					else
					{
						GuiHud.SetDebugText(string.Empty);
					}
				}
				// During animation or the camera bomb sequence, the local player only advances
				// bullets and HUD and returns. A non-local player continues through the rest of
				// the frame.
				if ( (IsWeaponSelectionLocked() != false || m_inside_camera_bomb_animation != false) )
				{
					if ( (IsLocalPlayer() != false) )
					{
						BulletsManager.UpdateInternalAll();
						if ( (s_gui_need_update != false) )
						{
							s_gui_need_update = false;
							GuiHud.UpdateGui();
						}
						return;
					}
				}
				Matrix4x4 matrix = new Matrix4x4();
				// Death spin: the camera keeps its side offset while the plane rolls and pitches.
				// k = (death_timer / 3)^0.75 goes from 1 to 0, so roll goes 0 to 760° and pitch 0
				// to 60°. Halfway (timer 1.5) k ≈ 0.595, giving about 308° roll and 24° pitch.
				// OnGameOver runs once the timer drops below 0.
				if ( (alive == false) )
				{
					if ( (s_camera_out_death_zone_rot_y > 0 && s_cam_rel_pos_x != 0) )
					{
						float cur_rot_y = m_cam_transform.eulerAngles.y + s_camera_out_death_zone_rot_y * s_cam_rel_pos_x / s_camera_out_death_zone_max;
						Vector3 cam_euler = m_cam_transform.eulerAngles;
						cam_euler.y = cur_rot_y;
						m_cam_transform.eulerAngles = cam_euler;
					}
					// A yaw-only matrix, so the side offset moves the camera along its horizontal
					// right axis whatever its pitch.
					matrix.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1f, 1f, 1f));
					m_cam_transform.position = (m_cam_transform.position + matrix.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0)));
					float killed_lerp = death_timer / 3;
					killed_lerp = Mathf.Pow(killed_lerp, 0.75f);
					float angle = Mathf.Lerp(760f, 0, killed_lerp);
					Vector3 plane_euler = m_plane_transform.localEulerAngles;
					plane_euler.z = angle;
					m_plane_transform.localEulerAngles = plane_euler;
					angle = Mathf.Lerp(60f, 0, killed_lerp);
					plane_euler = m_plane_transform.localEulerAngles;
					plane_euler.x = angle;
					m_plane_transform.localEulerAngles = plane_euler;
					camera_movement.s_camera_pos = m_cam_transform.position;
					if ( (IsLocalPlayer() != false) )
					{
						BulletsManager.UpdateInternalAll();
					}
					death_timer -= delta_time;
					if ( (death_timer < 0) )
					{
						OnGameOver();
					}
					if ( (s_gui_need_update != false && IsLocalPlayer() != false) )
					{
						s_gui_need_update = false;
						GuiHud.UpdateGui();
					}
				}
				else
				{
					move_speed = Vector3.zero;
					Ray camera_ray = new Ray();
					Plane hplane = new Plane();
					float distance = 0f;
					// Counts the blend down in scaled time. SmoothStep of timer / length eases the
					// offset and roll from their start values to their end values. When the timer
					// reaches 0 the stored roll is cleared, so banking restarts from level.
					if ( (s_lerp_timer != 0.0f && s_lerp_len != 0.0f) )
					{
						s_lerp_timer = Mathf.Max(0f, s_lerp_timer - Time.deltaTime);
						float lerp_pow = Mathf.SmoothStep(0f, 1f, s_lerp_timer / s_lerp_len);
						s_player_cam_offset_y = Mathf.Lerp(s_lerp_end_player_cam_offset_y, s_lerp_start_player_cam_offset_y, lerp_pow);
						if ( (s_lerp_roll_degrees != 0.0f) )
						{
							float angle = Mathf.Lerp(0f, s_lerp_roll_degrees, lerp_pow);
							Vector3 plane_euler = m_plane_transform.localEulerAngles;
							plane_euler.z = angle;
							m_plane_transform.localEulerAngles = plane_euler;
						}
						if ( (s_lerp_timer == 0.0f) )
						{
							s_local_roll = Vector3.zero;
							s_local_roll_2 = Vector3.zero;
						}
					}
					if ( (alive != false && IsWeaponSelectionLocked() != true && IsLocalPlayer() != false) )
					{
						GetActivePlaneModel().HandleInput();
					}
					bool fire_bomb_evaluation = false;
					// While the radial weapon picker is open, the cursor follows the mouse, either
					// the system position or raw deltas scaled by height / 480. Gamepad buttons 3,
					// 0 or 1, tail gunner mode, death or a lock close it. In mouse mode, holding
					// the select button picks what the cursor is over and releasing activates it;
					// up/down keys pick and activate at once.
					if ( (GuiHud.IsWeaponSelectionDynamicActive() != false) )
					{
						if ( (gui_settings.s_mouse_use_system != false || Screen.fullScreen != true) )
						{
							m_cursor_pos = Input.mousePosition;
						}
						else
						{
							m_cursor_pos.x = m_cursor_pos.x + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
							m_cursor_pos.y = m_cursor_pos.y + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
						}
						if ( (InputMy.GetGamePadKeyDown(3) != false || InputMy.GetGamePadKeyDown(0) != false || InputMy.GetGamePadKeyDown(1) != false || globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER || alive != true || IsWeaponSelectionLocked() != false) )
						{
							GuiHud.HideWeaponSelectionDynamic();
						}
						else if ( (m_use_controlls_type == eControllsType.CTRL_MOUSE) )
						{
							if ( (InputMy.GetSelectWeaponMouse() != false) )
							{
								if ( (UICamera.currentCamera != null && UICamera.Raycast(m_cursor_pos) != false && UICamera.lastHit.collider != null) )
								{
									GuiHud.s_instance.weapon_selection_dynamic.OnTrySelectDynamicWeapon(UICamera.lastHit.collider.gameObject);
								}
							}
							else
							{
								StartCoroutine_Auto(GuiHud.s_instance.weapon_selection_dynamic.OnActivateDynamicWeapon());
							}
						}
						else if ( (InputMy.GetUpKey()) )
						{
							GuiHud.s_instance.weapon_selection_dynamic.OnTrySelectDynamicWeaponUp();
							StartCoroutine_Auto(GuiHud.s_instance.weapon_selection_dynamic.OnActivateDynamicWeapon());
						}
						else if ( (InputMy.GetDownKey()) )
						{
							GuiHud.s_instance.weapon_selection_dynamic.OnTrySelectDynamicWeaponDown();
							StartCoroutine_Auto(GuiHud.s_instance.weapon_selection_dynamic.OnActivateDynamicWeapon());
						}
						else if ( (InputMy.GetBombKeyDown() != false || InputMy.GetSelectWeaponKeyDown() != false) )
						{
							GuiHud.HideWeaponSelectionDynamic();
						}
					}
					else
					{
						// The picker can only be opened while alive, unlocked and outside tail
						// gunner mode.
						if ( (globals.s_gameplay_type != (int)eGameplayType.TAIL_GUNNER && alive != false && IsWeaponSelectionLocked() != true) )
						{
							if ( (m_use_controlls_type == eControllsType.CTRL_MOUSE && InputMy.GetSelectWeaponMouseDown() != false) || InputMy.GetSelectWeaponKeyDown() != false )
							{
								GuiHud.ShowWeaponSelectionDynamic();
							}
						}
					}
					// Control auto-switching. An active touch restores the configured scheme, and
					// a locked finger only refreshes the mouse reference. Otherwise, outside tilt
					// mode, the mouse takes over after moving more than 5% of the screen height
					// with no touch in the last second (54 px at 1080 high), and any axis past 0.5
					// switches to keyboard/joystick. In co-op the mouse can only take over player
					// 2.
					PlatformUtils.UpdateMovingTouch();
					if ( (PlatformUtils.GetTouchFingerId() != -1) )
					{
						m_use_controlls_type = (eControllsType)s_controlls_type;
						m_prev_mouse_pos = Input.mousePosition;
					}
					else if ( (PlatformUtils.GetLockedFingerId() != -1) )
					{
						m_prev_mouse_pos = Input.mousePosition;
					}
					else if ( (m_use_controlls_type != eControllsType.CTRL_TILT) )
					{
						if ( (InputMy.CanHaveMouse() != false && m_use_controlls_type != eControllsType.CTRL_MOUSE) )
						{
							if ( (VelvoNia.GlobalEx.s_coop != true || s_instance_player_2 == this) )
							{
								if ( (m_last_touch_time < 1.0f) )
								{
									m_prev_mouse_pos = Input.mousePosition;
								}
								else if ( (!((Input.mousePosition - (Vector3)m_prev_mouse_pos).sqrMagnitude <= Screen.height * Screen.height * 0.0025f)) )
								{
									m_use_controlls_type = eControllsType.CTRL_MOUSE;
								}
							}
						}
						if ( (m_use_controlls_type != eControllsType.CTRL_KEYBOARD_OR_JOYSTICK) )
						{
							if ( (VelvoNia.GlobalEx.s_coop != true || IsLocalPlayer() != false) )
							{
								if ( (Mathf.Abs(InputMy.GetHorizontalAxisRaw()) > 0.5f || !(Mathf.Abs(InputMy.GetVerticalAxisRaw()) <= 0.5f)) )
								{
									m_use_controlls_type = eControllsType.CTRL_KEYBOARD_OR_JOYSTICK;
									m_prev_mouse_pos = Input.mousePosition;
								}
							}
						}
					}
					// With controls disabled, the camera offset loses a delta_time fraction of
					// itself each frame, decaying toward 0.
					if ( (m_controls_enabled != true) )
					{
						s_cam_rel_pos_x -= s_cam_rel_pos_x * delta_time;
						move_speed.x = -m_rel_pos.x;
						move_speed.z = 30 - m_rel_pos.z;
						float cam_pos_x = m_cam_transform.position.x + s_cam_rel_pos_x;
						Vector3 cam_pos = m_cam_transform.position;
						cam_pos.x = cam_pos_x;
						m_cam_transform.position = cam_pos;
					}
					else if ( (globals.s_sony_xperia && PlatformUtils.IsSecondaryTouchPadVisible()) )
					{
						input_dir = Vector3.zero;
						PlatformUtils.GetSecondaryTouchJoypadLeft(ref input_dir);
						// Edge pattern used by all speed-based schemes: an axis only moves if the
						// point is inside its bound or the input points back inward. At the right
						// edge, input +0.5 is ignored but -0.5 still moves left. Joypad schemes
						// stop lowering at y = 20.
						if ( (m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0)) )
						{
							if ( (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0)) )
							{
								m_screen_pos.x = m_screen_pos.x + acceleration_joypad * delta_time * input_dir.x;
							}
						}
						if ( (m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0)) )
						{
							if ( (m_screen_pos.y > 20 || !(input_dir.z <= 0)) )
							{
								m_screen_pos.y = m_screen_pos.y + acceleration_joypad * delta_time * input_dir.z;
							}
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_TILT) )
					{
						Vector3 acc = Vector3.zero;
						input_dir.y = 0;
						if ( (PlatformUtils.GetAccelerationInput(ref acc) != false) )
						{
							input_dir.x = acc.x;
							input_dir.z = acc.y - s_controlls_zero_pos;
							if ( (globals.s_debug != false) )
							{
								GuiHud.SetDebugText("X: " + acc.x.ToString("f3") + " Y:" + acc.y.ToString("f3") + " input_z: " + input_dir.z.ToString("f3"));
							}
							if ( !(Mathf.Abs(input_dir.x) >= s_acc_death_zone_x) )
							{
								input_dir.x = 0;
							}
							else if ( !(input_dir.x <= 0) )
							{
								input_dir.x -= s_acc_death_zone_x;
								input_dir.x *= s_acc_sens_x;
							}
							else
							{
								input_dir.x += s_acc_death_zone_x;
								input_dir.x *= s_acc_sens_x;
							}
							if ( !(Mathf.Abs(input_dir.z) >= s_acc_death_zone_y) )
							{
								input_dir.z = 0;
							}
							else if ( !(input_dir.z <= 0) )
							{
								input_dir.z -= s_acc_death_zone_y;
								input_dir.z *= s_acc_sens_max_y;
							}
							else
							{
								input_dir.z += s_acc_death_zone_y;
								input_dir.z *= s_acc_sens_min_y;
							}
							if ( !(input_dir.sqrMagnitude <= 1) )
							{
								input_dir.Normalize();
							}
						}
						else
						{
							input_dir.x = 0;
							input_dir.z = 0;
						}
						if ( (m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0)) )
						{
							if ( (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0)) )
							{
								m_screen_pos.x = m_screen_pos.x + acceleration_tilt * delta_time * input_dir.x;
							}
						}
						if ( (m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0)) )
						{
							if ( (m_screen_pos.y > 0 || !(input_dir.z <= 0)) )
							{
								m_screen_pos.y = m_screen_pos.y + acceleration_tilt * delta_time * input_dir.z;
							}
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_TOUCH) )
					{
						m_screen_pos = PlatformUtils.GetMovingTouchPos();
						if ( (globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER && TailGunnerController.s_instance != null) )
						{
							m_screen_pos.y = m_screen_pos.y + TailGunnerController.s_instance.GetFingerTouchOffset();
						}
						else
						{
							m_screen_pos.y = m_screen_pos.y + m_finger_touch_offset_y;
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_RELATIVE) )
					{
						if ( (PlatformUtils.GetTouchBegan() != false || PlatformUtils.GetTouchBeganFromWeaponButton() != false) )
						{
							m_rel_screen_start_pos = m_screen_pos - (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
						}
						if ( (PlatformUtils.GetTouchFingerId() != -1) )
						{
							m_screen_pos = m_rel_screen_start_pos + (Vector3)(gui_settings.s_relative_sensitivity * PlatformUtils.GetMovingTouchPos());
							// An overshoot past a bound is moved into the anchor, so the point
							// stops at the edge and a reversing finger moves it back at once
							// instead of first undoing the overshoot.
							if ( !(m_screen_pos.y >= 0) )
							{
								m_rel_screen_start_pos.y -= m_screen_pos.y;
							}
							else if ( !(m_screen_pos.y <= s_max_touch_pos_y) )
							{
								m_rel_screen_start_pos.y -= (m_screen_pos.y - s_max_touch_pos_y);
							}
							if ( !(m_screen_pos.x >= s_min_touch_pos_x) )
							{
								m_rel_screen_start_pos.x -= (m_screen_pos.x - s_min_touch_pos_x);
							}
							else if ( !(m_screen_pos.x <= s_max_touch_pos_x) )
							{
								m_rel_screen_start_pos.x -= (m_screen_pos.x - s_max_touch_pos_x);
							}
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_JOYPAD) )
					{
						if ( (joystick_scr != null) )
						{
							joystick_scr.UpdateInternal();
							// Digital directions from iCadeBinding override the on-screen stick;
							// diagonals are scaled by 1/√2 so they move no faster than straight
							// input.
							if ( (iCadeBinding.state.JoystickLeft != false || iCadeBinding.state.JoystickRight != false || iCadeBinding.state.JoystickDown != false || iCadeBinding.state.JoystickUp != false) )
							{
								input_dir.x = 0;
								input_dir.z = 0;
								if ( (iCadeBinding.state.JoystickLeft != false) )
								{
									input_dir.x = -1f;
								}
								else if ( (iCadeBinding.state.JoystickRight != false) )
								{
									input_dir.x = 1f;
								}
								if ( (iCadeBinding.state.JoystickDown != false) )
								{
									input_dir.z = -1f;
								}
								else if ( (iCadeBinding.state.JoystickUp != false) )
								{
									input_dir.z = 1f;
								}
								if ( ((input_dir.x != 0) && (input_dir.z != 0)) )
								{
									input_dir.x *= 0.70710677f;
									input_dir.z *= 0.70710677f;
								}
							}
							else
							{
								input_dir.x = joystick_scr.position.x;
								input_dir.z = joystick_scr.position.y;
							}
							if ( (m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0)) )
							{
								if ( (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0)) )
								{
									m_screen_pos.x = m_screen_pos.x + acceleration_joypad * gui_settings.s_joypad_sensitivity * delta_time * input_dir.x;
								}
							}
							if ( (m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0)) )
							{
								if ( (m_screen_pos.y > 20 || !(input_dir.z <= 0)) )
								{
									m_screen_pos.y = m_screen_pos.y + acceleration_joypad * gui_settings.s_joypad_sensitivity * delta_time * input_dir.z;
								}
							}
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_KEYBOARD_OR_JOYSTICK) )
					{
						input_dir.y = 0;
						// Keyboard movement stops while the weapon picker is open, since the same
						// keys then choose weapons.
						if ( (GuiHud.IsWeaponSelectionDynamicActive() != false) )
						{
							input_dir.x = 0;
							input_dir.z = 0;
						}
						else
						{
							input_dir.x = InputMy.GetHorizontalAxisRaw();
							input_dir.z = InputMy.GetVerticalAxisRaw();
							if ( !(input_dir.sqrMagnitude <= 1) )
							{
								input_dir.Normalize();
							}
						}
						if ( (m_screen_pos.x < s_max_touch_pos_x || !(input_dir.x >= 0)) )
						{
							if ( (m_screen_pos.x > s_min_touch_pos_x || !(input_dir.x <= 0)) )
							{
								m_screen_pos.x = m_screen_pos.x + acceleration_tilt * gui_settings.s_keyboard_sensitivity * delta_time * input_dir.x;
							}
						}
						if ( (m_screen_pos.y < s_max_touch_pos_y || !(input_dir.z >= 0)) )
						{
							if ( (m_screen_pos.y > 0 || !(input_dir.z <= 0)) )
							{
								m_screen_pos.y = m_screen_pos.y + acceleration_tilt * gui_settings.s_keyboard_sensitivity * delta_time * input_dir.z;
							}
						}
					}
					else if ( (m_use_controlls_type == eControllsType.CTRL_MOUSE && GuiHud.IsWeaponSelectionDynamicActive() != true) )
					{
						// System cursor or windowed mode uses the mouse position directly. A
						// fullscreen custom cursor adds raw mouse deltas scaled by height / 480.
						if ( (gui_settings.s_mouse_use_system != false || Screen.fullScreen != true) )
						{
							m_screen_pos = Input.mousePosition;
						}
						else
						{
							m_screen_pos.x = m_screen_pos.x + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse X");
							m_screen_pos.y = m_screen_pos.y + gui_settings.s_mouse_sensitivity * PlatformUtils.GetScreenHeight() / 480f * Input.GetAxisRaw("Mouse Y");
						}
					}
					// In touch modes, a new touch after a gap of more than 0 and under 9 s
					// requests a bomb. While the finger stays down the time is held at 0, so one
					// touch fires at most once; a new touch also closes the weapon picker.
					if ( (m_use_controlls_type == eControllsType.CTRL_TOUCH || m_use_controlls_type == eControllsType.CTRL_RELATIVE) )
					{
						if ( (PlatformUtils.GetTouchFingerId() == -1) )
						{
							m_last_touch_time += Time.unscaledDeltaTime;
						}
						else
						{
							if ( (m_last_touch_time != 0.0f && !(m_last_touch_time >= 9.0f)) )
							{
								fire_bomb_evaluation = true;
							}
							m_last_touch_time = 0;
							GuiHud.HideWeaponSelectionDynamic();
						}
					}
					// y is clamped to 0 at the bottom, not to the x margins, so the aircraft can
					// reach the lowest screen row.
					m_screen_pos.x = Mathf.Clamp(m_screen_pos.x, s_min_touch_pos_x, s_max_touch_pos_x);
					m_screen_pos.y = Mathf.Clamp(m_screen_pos.y, 0, s_max_touch_pos_y);
					// SmoothDamp with 0.05 s smoothing and a cap of 1.67 screen widths (landscape)
					// or heights per second. Velocity is stored per screen size: 960 px/s on a
					// 1920-wide screen is 0.5.
					if ( (PlatformUtils.IsLandscape() != false) )
					{
						m_cur_screen_pos = Vector3.SmoothDamp(new Vector3(m_cur_screen_pos.x, m_cur_screen_pos.y, 0), new Vector3(m_screen_pos.x, m_screen_pos.y, 0), ref m_screen_speed_smooth, 0.05f, 1.66666663f * Screen.width, delta_time);
						m_screen_speed = (m_screen_speed_smooth / (float)Screen.width);
					}
					else
					{
						m_cur_screen_pos = Vector3.SmoothDamp(new Vector3(m_cur_screen_pos.x, m_cur_screen_pos.y, 0), new Vector3(m_screen_pos.x, m_screen_pos.y, 0), ref m_screen_speed_smooth, 0.05f, 1.66666663f * Screen.height, delta_time);
						m_screen_speed = (m_screen_speed_smooth / (float)Screen.height);
					}
					move_speed = Vector3.zero;
					// A tester or boat controller, if present, supplies the smoothed point
					// instead; the tester also replaces the target.
					if ( (PlayerControllerTester.s_instance != null) )
					{
						PlayerControllerTester.s_instance.UpdateInternal();
						m_cur_screen_pos = PlayerControllerTester.s_instance.m_smooth_screen_pos;
						m_screen_pos = m_cur_screen_pos;
					}
					else if ( (PlayerControllerBoatBase.s_instance != null) )
					{
						PlayerControllerBoatBase.s_instance.UpdateInternal();
						m_cur_screen_pos = PlayerControllerBoatBase.s_instance.m_smooth_screen_pos;
					}
					// In tail gunner mode the aircraft sits 100 units along the camera's forward
					// axis and has no move speed.
					if ( ((globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER && IsLocalPlayer() != false)) )
					{
						if ( (TailGunnerController.s_instance != null && TailGunnerController.s_instance.gameObject.active != false) )
						{
							TailGunnerController.s_instance.UpdateInternal();
						}
						m_transform.position = m_cam_transform.position + m_cam_transform.forward * 100f;
						move_speed = Vector3.zero;
					}
					moveDirection = move_speed * delta_time;
					float cam_rel_pos_x_speed = 0;
					if ( (globals.s_gameplay_type != (int)eGameplayType.TAIL_GUNNER) )
					{
						if ( (m_controls_enabled != true) )
						{
						}
						else if ( (s_use_camera_side_movement_2019 != false) )
						{
							// The smooth follow target slides from -zone at the left edge to +zone
							// at the right edge: x at 25% width with a 15-unit zone aims at -7.5.
							// It uses 0.5 s smoothing and a speed cap of 3.33 zones per second.
							if ( (s_camera_out_death_zone > 0) )
							{
								s_cam_rel_pos_x = Mathf.SmoothDamp(s_cam_rel_pos_x, Mathf.Lerp(-s_camera_out_death_zone, s_camera_out_death_zone, (m_cur_screen_pos.x / Screen.width)), ref m_cam_rel_pos_speed_smooth, 0.5f, (3.33332f * s_camera_out_death_zone), delta_time);
							}
							else
							{
								s_cam_rel_pos_x = 0;
							}
						}
						else if ( (m_screen_pos.x > s_screen_camera_zone_max) )
						{
							cam_rel_pos_x_speed = delta_time * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_max) / screen_pos_camera_zone;
							if ( !(cam_rel_pos_x_speed + s_cam_rel_pos_x <= s_camera_out_death_zone * 0.5f) )
							{
								cam_rel_pos_x_speed *= Mathf.Clamp(1 - (cam_rel_pos_x_speed + s_cam_rel_pos_x - s_camera_out_death_zone * 0.5f) / (s_camera_out_death_zone * 0.5f), 0f, 1f);
							}
							s_cam_rel_pos_x += cam_rel_pos_x_speed;
							if ( !(s_cam_rel_pos_x <= s_camera_out_death_zone) )
							{
								s_cam_rel_pos_x = s_camera_out_death_zone;
							}
						}
						else if ( (m_screen_pos.x < s_screen_camera_zone_min) )
						{
							cam_rel_pos_x_speed = delta_time * m_controlls_camera_speed * (m_screen_pos.x - s_screen_camera_zone_min) / screen_pos_camera_zone;
							if ( !(cam_rel_pos_x_speed + s_cam_rel_pos_x >= -s_camera_out_death_zone * 0.5f) )
							{
								cam_rel_pos_x_speed *= Mathf.Clamp(1 - (cam_rel_pos_x_speed + s_cam_rel_pos_x + s_camera_out_death_zone * 0.5f) / (-s_camera_out_death_zone * 0.5f), 0f, 1f);
							}
							s_cam_rel_pos_x += cam_rel_pos_x_speed;
							if ( !(s_cam_rel_pos_x >= -s_camera_out_death_zone) )
							{
								s_cam_rel_pos_x = -s_camera_out_death_zone;
							}
						}
						// Side offset can also turn the camera, in proportion to the offset over
						// the 22.5-unit maximum.
						if ( (s_camera_out_death_zone_rot_y > 0 && s_cam_rel_pos_x != 0) )
						{
							float cur_rot_y = m_cam_transform.eulerAngles.y + s_camera_out_death_zone_rot_y * s_cam_rel_pos_x / s_camera_out_death_zone_max;
							Vector3 cam_euler = m_cam_transform.eulerAngles;
							cam_euler.y = cur_rot_y;
							m_cam_transform.eulerAngles = cam_euler;
						}
						matrix.SetTRS(Vector3.zero, Quaternion.Euler(0, m_cam_transform.eulerAngles.y, 0), new Vector3(1f, 1f, 1f));
						m_cam_transform.position = (m_cam_transform.position + matrix.MultiplyVector(new Vector3(s_cam_rel_pos_x, 0, 0)));
					}
					m_rel_pos.x += moveDirection.x;
					m_rel_pos.z += moveDirection.z;
					m_perspective_correction_euler_angle_y = 0;
					// Yaw turns the aircraft toward its view ray: (x / width - 0.5) times the
					// field of view times the aspect ratio, times the horizontal share of camera
					// forward. At 75% width, fov 60 on 16:9, with the camera pitched 60° down,
					// that is 26.7° * 0.5 ≈ 13.3°.
					if ( (s_perspective_correction != false && PlayerSpecialWeapon.s_main_menu_preview != true) )
					{
						float ty_norm = ((m_cur_screen_pos.x / Screen.width) - 0.5f);
						float ty_angle = ((ty_norm * m_camera.fieldOfView) * Screen.width / Screen.height);
						m_perspective_correction_euler_angle_y = ty_angle * Mathf.Cos(Mathf.Asin(Mathf.Abs(m_cam_transform.forward.y)));
					}
					if ( (IsLocalPlayer() != false) )
					{
						s_perspective_correction_euler_angle_y = m_perspective_correction_euler_angle_y;
					}
					if ( (camera_movement.s_spline_cam) )
					{
						if ( (m_controls_enabled != false && m_roll_plane != false) )
						{
							float roll_z = m_plane_transform.localEulerAngles.z - 60 * Time.deltaTime;
							Vector3 plane_euler = m_plane_transform.localEulerAngles;
							plane_euler.z = roll_z;
							m_plane_transform.localEulerAngles = plane_euler;
						}
						float player_rot_y = m_cam_transform.rotation.eulerAngles.y + m_perspective_correction_euler_angle_y;
						Vector3 player_euler = m_transform.eulerAngles;
						player_euler.y = player_rot_y;
						m_transform.eulerAngles = player_euler;
					}
					else
					{
						float player_rot_y = m_cam_transform.rotation.eulerAngles.y + m_perspective_correction_euler_angle_y;
						Vector3 player_euler = m_transform.eulerAngles;
						player_euler.y = player_rot_y;
						m_transform.eulerAngles = player_euler;
					}
					camera_movement.s_camera_pos = m_cam_transform.position;
					// If the ray misses the plane, the aircraft falls back to the camera position.
					m_player_pos = m_cam_transform.position;
					if ( (globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER) )
					{
						// Tail gunner mode aims through a fixed point at the bottom centre, 5% up
						// the screen.
						camera_ray = m_camera.ScreenPointToRay(new Vector3((PlatformUtils.GetScreenWidth() * 0.5f), (PlatformUtils.GetScreenHeight() * 0.05f), 0f));
					}
					else
					{
						camera_ray = m_camera.ScreenPointToRay(m_cur_screen_pos);
					}
					// A boat controller can replace the plane height with its own y.
					if ( (PlayerControllerBoatBase.s_instance != null && PlayerControllerBoatBase.s_instance.rewrite_player_plane != false) )
					{
						hplane.distance = PlayerControllerBoatBase.s_instance.position_y;
					}
					else
					{
						hplane.distance = m_cam_transform.position.y + s_player_cam_offset_y;
					}
					hplane.normal = -Vector3.up;
					// The hit point is the aircraft position. move_speed is 150 times the
					// normalised screen speed, so 0.5 screens per second gives 75.
					if ( (hplane.Raycast(camera_ray, out distance) != false) )
					{
						m_player_pos = camera_ray.GetPoint(distance);
						m_rel_pos = m_player_pos - m_cam_transform.position;
						m_rel_pos.y = 0;
						move_speed.x = 150 * m_screen_speed.x;
						move_speed.z = 150 * m_screen_speed.y;
						move_speed.y = 0;
					}
					m_transform.position = m_player_pos;
					if ( (IsLocalPlayer() != false) )
					{
						s_player_pos = m_player_pos;
						s_player_height = s_player_pos.y;
						s_player_plane.distance = s_player_height;
					}
					// Bank input is speed times tiltAngle over max_speed: 75 * 30 / 20 = 112.5.
					// Each frame that is integrated into the roll along with a share of camera yaw
					// speed, then decayed at 5 per second and clamped to ±30° roll and ±7.5°
					// pitch.
					float tiltAroundX = (move_speed.z * tiltAngle) / max_speed;
					tiltAroundZ = (move_speed.x * tiltAngle) / max_speed;
					// Backward speed below -200 (more than 1.33 screens per second) flips the
					// aircraft toward -180° about x, and slower speeds ease it back to 0. Adding
					// or removing 360 first makes the lerp take the short way round.
					if ( !(move_speed.z >= -200f) )
					{
						if ( !(s_local_roll.x <= 45f) )
						{
							s_local_roll.x -= 360f;
						}
						s_local_roll.x = Mathf.Lerp(s_local_roll.x, -180f, 3f * delta_time);
					}
					else
					{
						if ( !(s_local_roll.x >= -45f) )
						{
							s_local_roll.x += 360f;
						}
						s_local_roll.x = Mathf.Lerp(s_local_roll.x, 0, 3f * delta_time);
					}
					if ( (m_roll_plane != true) )
					{
						// While a blend roll is running, it owns the z angle and banking is not
						// applied.
						if ( (s_lerp_timer == 0.0f || s_lerp_roll_degrees == 0.0f) )
						{
							s_local_roll_2.z = s_local_roll_2.z - tiltAroundZ * 30 * delta_time + camera_movement.s_camera_rot_speed.y * 0.25f;
							s_local_roll_2.z = Mathf.Clamp(s_local_roll_2.z - s_local_roll_2.z * 5 * delta_time, -tiltAngle, tiltAngle);
							s_local_roll_2.x += tiltAroundX * 30 * delta_time;
							s_local_roll_2.x = Mathf.Clamp(s_local_roll_2.x - s_local_roll_2.x * 5 * delta_time, -0.25f * tiltAngle, 0.25f * tiltAngle);
							if ( (globals.s_gameplay_type != (int)eGameplayType.TAIL_GUNNER || TailGunnerController.s_plane_visible == false) )
							{
								m_plane_transform.localEulerAngles = s_local_roll + s_local_roll_2;
							}
						}
					}
					GetActivePlaneModel().UpdateInternal();
					// Bombs need a non-animated aircraft and a finished reload, except during the
					// tutorial bomb step. Triggers are a double or second tap, the bomb key, a
					// fresh unlocked touch in tilt mode, a left click in mouse mode, or the quick
					// re-touch found above. A boat controller fires instead of the plane when
					// present.
					if ( (IsAnimated() != true) )
					{
						if ( (GetActivePlaneModel().IsBombReloading() == false || m_tutorial_action == TutorialActionType.TA_DROP_BOMB) )
						{
							if ( (PlatformUtils.GetTouchDoubleTap() != false || PlatformUtils.GetTouchSecondTap() != false || InputMy.GetBombKeyDown() != false || (m_use_controlls_type == eControllsType.CTRL_TILT && PlatformUtils.GetTouchBegan() && !(PlatformUtils.GetTouchLocked())) || (m_use_controlls_type == eControllsType.CTRL_MOUSE && Input.GetMouseButtonDown(0)) || fire_bomb_evaluation != false) )
							{
								if ( (PlayerControllerBoatBase.s_instance != null) )
								{
									PlayerControllerBoatBase.s_instance.ActivateBomb();
								}
								else
								{
									GetActivePlaneModel().ActivateBomb();
									GetActivePlaneModel().SidePlanesOnBombFire();
								}
								Stats.StatsBombDropped();
							}
						}
					}
					if ( (IsLocalPlayer() != false) )
					{
						BulletsManager.UpdateInternalAll();
					}
					m_traveled_distance_timer += Time.deltaTime;
					// One distance step per second. After a 3 s hitch the leftover becomes min(2,
					// 0.5) = 0.5, so missed seconds are not all credited.
					if ( (m_traveled_distance_timer > 1.0f && IsLocalPlayer() != false) )
					{
						m_traveled_distance_timer = Mathf.Clamp(m_traveled_distance_timer - 1.0f, 0, 0.5f);
						globals.s_traveled_distance = (globals.GetTraveledDistance() + 10);
						Stats.StatsEnemyKilled(eEnemyType.DISTANCE);
					}
					if ( (s_gui_need_update != false && IsLocalPlayer() != false) )
					{
						s_gui_need_update = false;
						GuiHud.UpdateGui();
					}
				}
			}
		}

		/// <summary>
		/// Moves the active shadow to the aircraft position plus the fixed offset; a hidden shadow
		/// is left where it is.
		/// </summary>
		public virtual void UpdateShadow()
		{
			if ( (plane_shadow != null && plane_shadow.gameObject.active != false) )
			{
				s_shadow_pos = m_transform.position + shadow_offset;
				plane_shadow.position = s_shadow_pos;
			}
		}

		public virtual void ResetPlaneRotation()
		{
			m_plane_transform.localRotation = Quaternion.identity;
		}

		/// <summary>
		/// After all Updates: the local player runs enemy late updates and mission time scale while
		/// unpaused. Any animated pose is copied even while paused, and a pending score change is
		/// flushed through OnAddScore(0).
		/// </summary>
		public virtual void LateUpdate()
		{
			if ( (camera_movement.s_instance != null) != true )
			{
				return;
			}
			if ( (s_paused != true && Time.deltaTime != 0.0f && IsLocalPlayer() != false) )
			{
				EnemyManager.GetInstance().LateUpdateInternalAll();
				globals.UpdateMissionTimeScale();
			}
			if ( (m_animated_trans != null) )
			{
				m_transform.position = m_animated_trans.position;
				m_transform.rotation = m_animated_trans.rotation;
				m_plane_transform.localRotation = Quaternion.identity;
				GetActivePlaneModel().UpdateInternal();
			}
			if ( (s_score_need_update != false) )
			{
				OnAddScore(0);
			}
		}

		/// <summary>
		/// Applies enemy damage scaled by the global attack multiplier: health 100 minus 30 * 1.5
		/// leaves 55. It returns early when dead, invulnerable by any source, in mission victory,
		/// or inside a hit flash.
		/// </summary>
		public virtual void OnDamage(float damage)
		{
			if ( (alive != true || PlayerSpecialWeapon.IsPlayerInvulnerable() != false || m_invulnerable != false || globals.IsInsideMissionVictory() != false || m_inside_material_change != false) )
			{
				return;
			}
			health -= damage * DamageManager.s_enemy_attack_power_mp;
			if ( (health <= 0) )
			{
				// With a tester running or the HUD hidden, fatal damage refills health instead of
				// taking a life.
				if ( (PlayerControllerTester.s_instance != null || GuiHud.s_hud_visible != true) )
				{
					health = 100;
				}
			}
			// A lost life drops each weapon upgrade by one level and plays the kill explosion. The
			// last life turns on physics so the aircraft falls, starts the 3 s death spin and
			// mutes audio; otherwise health refills and flight mode runs ProcessAfterDeath.
			if ( (health <= 0) )
			{
				weapon_upgrade = Mathf.Max(0, weapon_upgrade - 1);
				weapon_upgrade_2 = Mathf.Max(0, weapon_upgrade_2 - 1);
				weapon_upgrade_3 = Mathf.Max(-1, weapon_upgrade_3 - 1);
				weapon_upgrade_turret = Mathf.Max(-1, weapon_upgrade_turret - 1);
				if ( (m_explosion_killed != null) )
				{
					m_explosion_killed.OnExplosion(m_transform.position);
				}
				lifes_cnt.Dec();
				if ( (lifes_cnt.ToInt() <= 0) )
				{
					rigidbody.isKinematic = false;
					rigidbody.useGravity = true;
					rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
					alive = false;
					death_timer = 3.0f;
					health = 0;
					AudioListener.volume = 0;
					if ( (particle_explosion != null) )
					{
						particle_explosion.particleEmitter.emit = true;
					}
				}
				else
				{
					health = 100;
					if ( (globals.s_gameplay_type == (int)eGameplayType.FLIGHT) )
					{
						StartCoroutine_Auto(ProcessAfterDeath());
					}
				}
				UpdateLivesCnt();
				m_inside_material_change = false;
			}
			else
			{
				// Non-fatal hits flash the hit material, play hit sound and particles and count a
				// hit. Without a hit material or renderer the damage still applies, with no
				// feedback.
				if ( (m_material_hit != null && m_plane_renderer != null && m_inside_material_change != true) )
				{
					StartCoroutine_Auto(ChangeHitMaterial());
					ExplosionSetList.s_instance.PlayHitSound();
					ExplosionSetList.s_instance.PlayHitParticle(m_transform);
					Stats.AddStats(eEnemyType.PLAYER_HIT);
				}
			}
			UpdateHealthBar();
		}

		/// <summary>
		/// Snaps the aircraft's z to the camera's, then waits about 3 s of scaled time.
		/// </summary>
		public virtual IEnumerator ProcessAfterDeath()
		{
			float camera_z;
			Vector3 r_translation;
			camera_z = camera_movement.s_camera_pos.z;
			r_translation = m_transform.position;
			r_translation.z = camera_z;
			m_transform.position = r_translation;
			float invulnerable_timer = 3.0f;
			while ( (invulnerable_timer > 0) )
			{
				invulnerable_timer -= Time.deltaTime;
				yield return null;
			}
		}

		/// <summary>
		/// Restores play after a revive: one life, also saved under the mode-specific key, and
		/// coins saved. It resets physics, health and rotation, restarts time, audio and pause
		/// state, and grants a 3 s blinking shield.
		/// </summary>
		public virtual void OnRevive()
		{
			lifes_cnt = 1;
			ObscuredPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), (int)lifes_cnt);
			PlayerInventory.SaveCoins();
			rigidbody.isKinematic = true;
			rigidbody.useGravity = false;
			rigidbody.interpolation = RigidbodyInterpolation.None;
			alive = true;
			death_timer = 0;
			if ( (particle_explosion != null) )
			{
				particle_explosion.particleEmitter.emit = false;
			}
			m_inside_material_change = false;
			UpdateLivesCnt();
			UpdateScoreAndCoins();
			SetFullHealth();
			ResetPlaneRotation();
			StartCoroutine_Auto(ProcessAfterDeath());
			Time.timeScale = globals.s_game_time_scale;
			s_paused = false;
			PlayMusicAndSounds(false);
			PlayerSpecialWeapon.s_player_invulnerable_weapon_used = true;
			ActivateTemporalShield(3.0f, 1.0f);
		}

		/// <summary>
		/// Swaps in the hit material for 0.1 s of scaled time; OnDamage ignores damage until the
		/// flag clears.
		/// </summary>
		public virtual IEnumerator ChangeHitMaterial()
		{
			m_inside_material_change = true;
			m_plane_renderer.sharedMaterial = m_material_hit;
			yield return new WaitForSeconds(0.1f);
			SetDefaultMaterial();
			m_inside_material_change = false;
		}

		public virtual void SetDefaultMaterial()
		{
			m_plane_renderer.sharedMaterial = m_shared_material;
		}

		/// <summary>
		/// Variant that skips the swap while the renderer or default material is not yet cached.
		/// </summary>
		public virtual void SetDefaultMaterialSafe()
		{
			if ( (m_plane_renderer != null && m_shared_material != null) )
			{
				m_plane_renderer.sharedMaterial = m_shared_material;
			}
		}

		private void CloseChallengeCallback(bool ok)
		{
			Debug.Log("Challenge Closed");
		}

		/// <summary>
		/// Adds score after the inventory multiplier, truncating to int: 7 * 1.5 = 10.5 gives 10.
		/// In survival or event play it collects unbeaten challenges that apply (same event id, or
		/// no event id outside events). The first is shown as the next target, and each whose
		/// sender score is below the player's is marked beaten, announced, and replaced by the next
		/// entry or null.
		/// </summary>
		public virtual void OnAddScore(int _add_score)
		{
			_add_score = (int)(_add_score * PlayerInventory.GetScoreMP());
			globals.s_player_score = (globals.GetPlayerScore() + _add_score);
			Stats.AddStats(eEnemyType.SCORE);
			if ( (globals.IsSurvival() != false || Achievements.s_event_playing != null) )
			{
				int i = 0;
				notBeatenActiveChallenges.Clear();
				{
					i = 0;
					while (i < ChallengeManager.SortedActiveChallenges.Count)
					{
						if ( (ChallengeManager.SortedActiveChallenges[i].Beaten != false) )
						{
						}
						else if ( (Achievements.s_event_playing != null) )
						{
							if ( (Achievements.s_event_playing.GetIdentifier() == ChallengeManager.SortedActiveChallenges[i].EventId) )
							{
								notBeatenActiveChallenges.Add(ChallengeManager.SortedActiveChallenges[i]);
							}
						}
						else if ( (string.IsNullOrEmpty(ChallengeManager.SortedActiveChallenges[i].EventId)) )
						{
							notBeatenActiveChallenges.Add(ChallengeManager.SortedActiveChallenges[i]);
						}
						i++;
					}
				}
				ChallengeDBO topChallenge = (notBeatenActiveChallenges.Count <= 0 ? null : notBeatenActiveChallenges[0]);
				StartCoroutine_Auto(GuiHud.s_instance.ShowNextChallengeToBeat(topChallenge));
				if ( (notBeatenActiveChallenges.Count > 0) )
				{
					int playerScore = 0;
					if ( (Achievements.s_event_playing != null) )
					{
						// Events compare against achievement progress instead of raw score.
						playerScore = Achievements.s_event_playing.GetCurrentAchievementProgress();
					}
					else
					{
						playerScore = globals.GetPlayerScore();
					}
					i = 0;
					while (i < notBeatenActiveChallenges.Count)
					{
						if ( (notBeatenActiveChallenges[i].SenderScore < playerScore) )
						{
							ChallengeDBO nextChallenge = ((i == (notBeatenActiveChallenges.Count - 1)) ? (null) : (notBeatenActiveChallenges[i + 1]));
							StartCoroutine_Auto(GuiHud.s_instance.ShowNextChallengeToBeat(nextChallenge));
							StartCoroutine_Auto(GuiHud.s_instance.ShowInfoText("You beat " + notBeatenActiveChallenges[i].SenderPlayerInfo.Name + "'s Challenge"));
							notBeatenActiveChallenges[i].Beaten = true;
						}
						i++;
					}
				}
			}
			UpdateScoreAndCoins();
			s_score_need_update = false;
		}

		/// <summary>
		/// Half-coin mode halves with integer division, so 25 coins give 12.
		/// </summary>
		public virtual void OnAddCoins(int _add_coins)
		{
			if ( (globals.HasHalfCoins() != false) )
			{
				_add_coins /= 2;
			}
			PlayerInventory.AddCoinsInGame(_add_coins);
			PlayerInventory.s_game_collected_coins += _add_coins;
			Stats.AddStats(eEnemyType.COINS);
			UpdateScoreAndCoins();
		}

		public virtual void OnAddGems(int _add_gems)
		{
			PlayerInventory.AddGems(_add_gems);
			PlayerInventory.s_game_collected_gems += _add_gems;
			UpdateScoreAndCoins();
		}

		public virtual void UpdateScoreAndCoins()
		{
			GuiHud.UpdateGui();
		}

		/// <summary>
		/// Saves inventory and every plane model; each model slot is expected to be non-null here.
		/// </summary>
		public virtual void SaveInventoryState()
		{
			if ( (PlayerInventory.s_instance != null) )
			{
				PlayerInventory.s_instance.SaveState();
			}
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					plane_models_list[i].SaveState();
					++i;
				}
			}
		}

		public virtual void ClearInventorySavedState()
		{
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					if ( (plane_models_list[i] != null) )
					{
						plane_models_list[i].ClearSavedState();
					}
					++i;
				}
			}
			PlayerInventory.s_instance.ClearSavedState();
		}

		/// <summary>
		/// Tail gunner mode ignores triggers. Otherwise the other collider is told about the
		/// contact unless the player is invulnerable without a temporal shield; shield contacts are
		/// still reported.
		/// </summary>
		public virtual void OnTriggerEnter(Collider other)
		{
			if ( (globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER) )
			{
				return;
			}
			if ( (PlayerSpecialWeapon.IsPlayerInvulnerable() != true || PlayerSpecialWeapon.IsTemporalShieldActive() != false) )
			{
				other.SendMessage("OnPlayerTriggerEnter", null, SendMessageOptions.DontRequireReceiver);
			}
		}

		public virtual void SetFullHealth()
		{
			health = 100;
			UpdateHealthBar();
		}

		/// <summary>
		/// Health bonuses add 50 up to 100. Extra lives are capped at s_max_lifes_cnt, so 4 + 1
		/// goes back to 4, while counts of 50 or more are left alone.
		/// </summary>
		public virtual void OnBonusPickUp(eBonusType bonus_type)
		{
			switch (bonus_type)
			{
				case eBonusType.BONUS_HEALTH:
				{
					health = Mathf.Min(100, (health + 50));
					UpdateHealthBar();
					Stats.AddStats(eEnemyType.HEALTH);
					break;
				}
				case eBonusType.BONUS_COIN:
				{
					OnAddScore(100);
					break;
				}
				case eBonusType.BONUS_LIFE:
				{
					lifes_cnt.Inc();
					if ( (lifes_cnt.ToInt() > s_max_lifes_cnt && lifes_cnt.ToInt() < 50) )
					{
						lifes_cnt = s_max_lifes_cnt;
					}
					UpdateLivesCnt();
					break;
				}
				// Weapon and special-weapon bonuses are passed to the active model to upgrade.
				case eBonusType.BONUS_WEAPON:
				case eBonusType.BONUS_SW_ROCKETS:
				case eBonusType.BONUS_SW_TIMEWARP:
				case eBonusType.BONUS_SW_SHIELD:
				case eBonusType.BONUS_SW_LIGHTING:
				{
					GetActivePlaneModel().UpgradeWeapon(bonus_type);
					break;
				}
				case eBonusType.BONUS_BOMB:
				{
					break;
				}
				case eBonusType.BONUS_RANDOM:
				{
					OnAddScore(100);
					break;
				}
				case eBonusType.BONUS_COIN_10:
				{
					OnAddCoins(10);
					break;
				}
				case eBonusType.BONUS_COIN_50:
				{
					OnAddCoins(50);
					break;
				}
				case eBonusType.BONUS_COIN_100:
				{
					OnAddCoins(100);
					break;
				}
				case eBonusType.BONUS_COIN_200:
				{
					OnAddCoins(200);
					break;
				}
				case eBonusType.BONUS_GEM:
				{
					OnAddGems(PlayerInventory.GetGemReward());
					break;
				}
				case eBonusType.BONUS_POINTS:
				{
					Stats.StatsEnemyKilled(eEnemyType.STARS);
					OnAddScore(100);
					break;
				}
			}
		}

		/// <summary>
		/// Stores health, lives and score under keys with the game-mode suffix, so each mode keeps
		/// its own checkpoint. It can also reset the revive index and set shop visibility from
		/// event flags.
		/// </summary>
		public virtual void OnSaveCheckpointMultiMission()
		{
			if ( (Achievements.HasPlayingEventFlag(EventFlag.EF_RESET_REVIVE) != false) )
			{
				PlayerInventory.s_revive_ix = 0;
			}
			ObscuredPrefs.SetFloat("player_health" + globals.GetGMSufix(), health);
			ObscuredPrefs.SetInt("player_lifes_cnt" + globals.GetGMSufix(), (int)lifes_cnt);
			ObscuredPrefs.SetInt("player_score" + globals.GetGMSufix(), (int)globals.s_player_score);
			Stats.GetLevelStats().SaveStats();
			globals.s_shop_visible = Achievements.HasPlayingEventFlag(EventFlag.EF_SHOP_VISIBLE);
		}

		/// <summary>
		/// Restores the checkpoint with floors: health at least 100 and lives at least 2 (3 when
		/// nothing is saved). The load flag clears one frame later.
		/// </summary>
		public virtual IEnumerator OnLoadCheckpoint()
		{
			health = Mathf.Max(100, ObscuredPrefs.GetFloat("player_health" + globals.GetGMSufix(), 100));
			lifes_cnt = Mathf.Max(2, ObscuredPrefs.GetInt("player_lifes_cnt" + globals.GetGMSufix(), 3));
			globals.s_player_score = ObscuredPrefs.GetInt("player_score" + globals.GetGMSufix(), 0);
			Stats.GetLevelStats().LoadStats();
			yield return null;
			globals.s_load_check_point = false;
		}

		/// <summary>
		/// Looks the text up by id in TextsLibrary and shows it through the HUD.
		/// </summary>
		public virtual void ShowInfoText(TextID _text_id)
		{
			ShowInfoText(TextsLibrary.s_texts[(int)_text_id], false, null);
		}

		public virtual void ShowInfoText(string _info_text, bool _check_point, Texture _icon)
		{
			StartCoroutine_Auto(GuiHud.s_instance.ShowInfoText(_info_text));
		}

		public virtual void OnEnableControls()
		{
			m_controls_enabled = true;
		}

		public virtual void OnDisableControls()
		{
			m_controls_enabled = false;
		}

		public virtual void UpdateWeaponsFromShop(int _weapon_slot, int _weapon_upgrade)
		{
			UpdateSpecialWeaponTextures();
			UpdateScoreAndCoins();
		}

		/// <summary>
		/// These GUI methods only set the deferred flag; the HUD refreshes once in the next Update
		/// or LateUpdate flush.
		/// </summary>
		public virtual void UpdateSpecialWeaponTextures()
		{
			s_gui_need_update = true;
		}

		public virtual void RecalcAllSpecialWeaponTextures(eButtonLayout _button_layout)
		{
		}

		public virtual void RecalcSpecialWeaponTexturePos(eButtonLayout _button_layout, eSpecialWeaponType _weapon_type, int x_pos, int y_pos)
		{
			if ( (gui_settings.s_bomb_btn_visible != false && globals.s_sony_xperia != true) )
			{
				if ( (x_pos == 0 || x_pos == 5 && _button_layout != eButtonLayout.BL_MID) )
				{
					y_pos++;
				}
			}
		}

		/// <summary>
		/// Freezes time and audio. Events with the no-revive flag, or players without a revive
		/// item, end the game; otherwise the revive screen is shown.
		/// </summary>
		public virtual void OnGameOver()
		{
			Time.timeScale = 0;
			s_paused = true;
			PauseMusicAndSounds();
			if ( (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_REVIVE) != false) )
			{
				globals.GameFinished(GameFinishedReason.GFR_GAME_OVER);
			}
			else
			{
				if ( (PlayerInventory.HasRevive() != false) )
				{
					GuiHud.ShowRevive();
				}
				else
				{
					globals.GameFinished(GameFinishedReason.GFR_GAME_OVER);
				}
			}
		}

		public virtual void LoadState()
		{
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					plane_models_list[i].LoadState();
					++i;
				}
			}
		}

		public virtual Vector3 GetRelPos()
		{
			return m_rel_pos;
		}

		public virtual void UpdateHealthBar()
		{
			s_gui_need_update = true;
		}

		public static void SetGuiNeedUpdate()
		{
			s_gui_need_update = true;
		}

		public virtual void ShowBombReloadBar(bool _show)
		{
			GuiHud.ShowBombReloadBar(_show);
		}

		public virtual void UpdateLivesCnt()
		{
			s_gui_need_update = true;
		}

		/// <summary>
		/// Fixed upgrade ceiling used by callers.
		/// </summary>
		public virtual int GetMaxWeaponUpgrade()
		{
			return 14;
		}

		public virtual void ResyncMusicWithFade(bool _first_resync)
		{
		}

		/// <summary>
		/// Pauses music and sets the global listener volume to 0, muting every sound until
		/// ApplySoundVolume restores it.
		/// </summary>
		public static void PauseMusicAndSounds()
		{
			if ( (gui_settings.GetMusic() != null) )
			{
				gui_settings.GetMusic().Pause();
			}
			AudioListener.volume = 0;
		}

		/// <summary>
		/// Either resyncs music or restarts it and reapplies the volume. Without music the volume
		/// is still restored.
		/// </summary>
		public static void PlayMusicAndSounds(bool _resync)
		{
			if ( (gui_settings.GetMusic() != null) )
			{
				if ( (_resync != false) )
				{
					gui_settings.ResyncMusic();
				}
				else
				{
					gui_settings.GetMusic().Play();
					gui_settings.ApplySoundVolume();
				}
			}
			else
			{
				gui_settings.ApplySoundVolume();
			}
		}

		/// <summary>
		/// Clears local rotation before the model's own position blend starts, so that blend starts
		/// from a level aircraft.
		/// </summary>
		public virtual void StartPositionLerp()
		{
			ResetPlaneRotation();
			StartCoroutine_Auto(plane_models_list[s_plane_model_ix].StartPositionLerp());
		}

		/// <summary>
		/// The on-screen stick is shown only in joypad mode and is hidden when
		/// globals.s_sony_xperia is set. The shadow shows only above the lowest graphics quality.
		/// </summary>
		public virtual void UpdateJoystickGui()
		{
			if ( (joystick_scr != null) )
			{
				joystick_scr.gameObject.SetActiveRecursively(!globals.s_sony_xperia && m_use_controlls_type == eControllsType.CTRL_JOYPAD);
				joystick_scr.ResetInternal();
				s_gui_need_update = true;
			}
			if ( (plane_shadow != null) )
			{
				plane_shadow.gameObject.active = gui_settings.s_graphic_quality > 0;
			}
		}

		public virtual Transform GetPlaneModelTransform()
		{
			return m_plane_transform;
		}

		public virtual weapons GetActiveWeapons()
		{
			return active_weapons;
		}

		public virtual Vector3 GetMoveSpeed()
		{
			return move_speed;
		}

		public virtual bool IsAlive()
		{
			return alive;
		}

		/// <summary>
		/// Swaps the squared hit radius: 4.4² = 19.36 for the small setting and 6² = 36 for the
		/// normal one.
		/// </summary>
		public virtual void OnSetSmallCollider()
		{
			s_player_hit_radius_sq = s_player_hit_radius_small * s_player_hit_radius_small;
		}

		public virtual void OnSetNormalCollider()
		{
			s_player_hit_radius_sq = s_player_hit_radius * s_player_hit_radius;
		}

		public virtual void SetBulletsSpeedRatio(float _bullets_speed_ratio)
		{
		}

		public virtual void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
		{
			GetActivePlaneModel().SetBulletsFirerateRatio(_bullets_firerate_ratio);
		}

		public virtual Vector3 GetScreenPos()
		{
			return m_screen_pos;
		}

		public virtual Vector3 GetScreenPosSmooth()
		{
			return m_cur_screen_pos;
		}

		/// <summary>
		/// Giving a transform hands the pose to LateUpdate and drops the shield; null returns
		/// control with level rotation and resets touch timing. In co-op the local player's
		/// animation hides player 2's whole root until it ends.
		/// </summary>
		public virtual void SetAnimatedTransform(Transform _animated_trans)
		{
			m_animated_trans = _animated_trans;
			if ( (m_animated_trans != null) )
			{
				DeactivateTemporalShield();
			}
			else
			{
				m_transform.rotation = Quaternion.identity;
				ResetLastTouchTime();
			}
			if ( (VelvoNia.GlobalEx.s_coop != false && IsLocalPlayer() != false && s_instance_player_2 != null) )
			{
				s_instance_player_2.transform.root.gameObject.SetActive(m_animated_trans == null);
			}
			GuiHud.UpdateGui();
		}

		public virtual bool IsAnimated()
		{
			return m_animated_trans != null;
		}

		/// <summary>
		/// During the tail gunner tutorial step weapons stay usable even while animated; otherwise
		/// the lock follows IsAnimated.
		/// </summary>
		public virtual bool IsWeaponSelectionLocked()
		{
			return (globals.s_tutorial != false && GetTutorialAction() == TutorialActionType.TA_TAIL_GUNNER ? false : IsAnimated());
		}

		/// <summary>
		/// Runs one tutorial step. Ammo-full and game-over are handled at once. Otherwise it
		/// ignores the request while another step runs, slows time and music pitch by 1 per real
		/// second down to 0.01 and 0.1, waits until the step's check or SetTutorialActionDone marks
		/// it done, then ramps both back up and restores the game time scale.
		/// </summary>
		public virtual IEnumerator StartTutorialAction(TutorialActionType _new_tutorial_action, TextID _text_id)
		{
			if ( (_new_tutorial_action == TutorialActionType.TA_AMMO_FULL) )
			{
				PlayerInventory.s_instance.SetMaxWeaponsAmmo();
				s_gui_need_update = true;
				yield break;
			}
			if ( (_new_tutorial_action == TutorialActionType.TA_NONE) )
			{
				yield break;
			}
			if ( (m_tutorial_action != TutorialActionType.TA_NONE) )
			{
				yield break;
			}
			// Game over is forced by dropping to one life and taking 1000 damage.
			if ( (_new_tutorial_action == TutorialActionType.TA_GAME_OVER) )
			{
				m_invulnerable = false;
				lifes_cnt = 1;
				OnDamage(1000f);
				if ( (_text_id != TextID.TEXT_NONE) )
				{
					GuiHud.s_instance.ShowTutorialText(_new_tutorial_action, Localization.Get(_text_id.ToString()));
				}
				yield break;
			}
			if ( (_text_id != TextID.TEXT_NONE) )
			{
				GuiHud.s_instance.ShowTutorialText(_new_tutorial_action, Localization.Get(_text_id.ToString()));
			}
			m_tutorial_action = _new_tutorial_action;
			float minTimeScale = 0.01f;
			float musicPitch = 1f;
			// Unscaled time drives the ramp, so slowing from 1 to 0.01 takes about 0.99 real
			// seconds even though game time nearly stops.
			while ( (Time.timeScale > minTimeScale) )
			{
				Time.timeScale = Mathf.Max(Time.timeScale - Time.unscaledDeltaTime, minTimeScale);
				musicPitch = Mathf.Max(musicPitch - Time.unscaledDeltaTime, 0.1f);
				if ( (gui_settings.GetMusic() != null) )
				{
					gui_settings.GetMusic().pitch = musicPitch;
				}
				yield return null;
			}
			Time.timeScale = minTimeScale;
			PauseMusicAndSounds();
			Vector3 startScreenPos = m_screen_pos;
			int startBombCount = Stats.GetLevelStats().bombs_count;
			TutorialActionType tutorialAction = m_tutorial_action;
			switch (tutorialAction)
			{
				case TutorialActionType.TA_TAIL_GUNNER:
				{
					PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_TAIL_GUNNER, 1);
					s_gui_need_update = true;
					break;
				}
				case TutorialActionType.TA_SUPER_CANON:
				{
					PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_SUPER_CANNON, 1);
					s_gui_need_update = true;
					m_invulnerable = false;
					break;
				}
				case TutorialActionType.TA_ACTIVATE_FULL_GAME:
				{
					GuiHud.ShowActivateFullGame();
					break;
				}
			}
			m_tutorial_action_done = false;
			while ( (m_tutorial_action_done != true) )
			{
				TutorialActionType currentTutorialAction = m_tutorial_action;
				switch (currentTutorialAction)
				{
					case TutorialActionType.TA_FINGER_MOVE:
					{
						// The finger step completes once the target point is more than 100 px from
						// where it was when time froze.
						if ( (!(Vector3.Magnitude((startScreenPos - m_screen_pos)) <= 100f)) )
						{
							m_tutorial_action_done = true;
						}
						break;
					}
					case TutorialActionType.TA_DROP_BOMB:
					{
						if ( (Stats.GetLevelStats().bombs_count > startBombCount) )
						{
							m_tutorial_action_done = true;
						}
						break;
					}
					case TutorialActionType.TA_TAIL_GUNNER:
					{
						if ( (GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_TAIL_GUNNER)) )
						{
							m_tutorial_action_done = true;
						}
						break;
					}
					case TutorialActionType.TA_SUPER_CANON:
					{
						if ( (GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_FLAMETHROWER) || GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_RTYPE) || GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_LASER_ARC) || GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_LASER) || GetActivePlaneModel().IsWeaponActive(eSpecialWeaponType.SW_ROCKETS_CORSAIR)) )
						{
							m_tutorial_action_done = true;
						}
						break;
					}
					case TutorialActionType.TA_ACTIVATE_FULL_GAME:
					{
						if ( (globals.HasFullGame()) )
						{
							m_tutorial_action_done = true;
						}
						break;
					}
				}
				yield return null;
			}
			m_tutorial_action = TutorialActionType.TA_NONE;
			s_gui_need_update = true;
			PlayMusicAndSounds(false);
			musicPitch = 0.1f;
			while ( (Time.timeScale < 1f) )
			{
				Time.timeScale = Mathf.Min(Time.timeScale + Time.unscaledDeltaTime, 1f);
				musicPitch = Mathf.Min(musicPitch + Time.unscaledDeltaTime, 1f);
				if ( (gui_settings.GetMusic() != null) )
				{
					gui_settings.GetMusic().pitch = musicPitch;
				}
				yield return null;
			}
			if ( (gui_settings.GetMusic() != null) )
			{
				gui_settings.GetMusic().pitch = 1f;
			}
			Time.timeScale = globals.s_game_time_scale;
			if ( (_text_id != TextID.TEXT_NONE) )
			{
				GuiHud.s_instance.HideTutorialText();
			}
		}

		public virtual TutorialActionType GetTutorialAction()
		{
			return m_tutorial_action;
		}

		public virtual void SetTutorialActionDone(bool _done)
		{
			m_tutorial_action_done = _done;
		}

		public virtual void UploadGameData()
		{
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					if ( (plane_models_list[i] != null) )
					{
						GameDataWrapper.SaveItem("Airplanes_Android_19", plane_models_list[i].Serialize());
					}
					++i;
				}
			}
		}

		/// <summary>
		/// For each model, looks up a game-data item named after its plane type and deserializes it
		/// if found, then reinitialises DamageManager with the updated data.
		/// </summary>
		public virtual void UpdateFromGameData()
		{
			{
				int i = 0;
				while (i < plane_models_list.Length)
				{
					if ( (plane_models_list[i] != null) )
					{
						GameDataItem item = GameDataWrapper.GetItem(plane_models_list[i].plane_type.ToString());
						if ( (item != null) )
						{
							plane_models_list[i].Deserialize(item);
						}
					}
					++i;
				}
			}
			DamageManager.Init();
		}

		public virtual void SetInvulnerable(bool _invulnerable)
		{
			m_invulnerable = _invulnerable;
		}

		public virtual void ResetLastTouchTime()
		{
			m_last_touch_time = 10.0f;
		}

		/// <summary>
		/// Updates both the saved index and the local player's live scheme, so the change applies
		/// on the next frame.
		/// </summary>
		public static void SetControllsType(int _controlls_type)
		{
			s_controlls_type = _controlls_type;
			if ( (s_instance != null) )
			{
				s_instance.m_use_controlls_type = (eControllsType)_controlls_type;
			}
		}

		public static void SetControllsZeroPos(float _controlls_zero_pos)
		{
			s_controlls_zero_pos = _controlls_zero_pos;
		}

		/// <summary>
		/// The setting is inverted: 0.1..0.6 maps to a tilt range of 0.6..0.1, so higher settings
		/// need less tilt. A setting of 0.5 gives range 0.2 and gains of 5 on x and, with zero pos
		/// -0.5, on both y directions.
		/// </summary>
		public static void SetControllsSensitivity(float _controlls_sensitivity)
		{
			s_controlls_sensitivity = (0.7f - Mathf.Clamp(_controlls_sensitivity, 0.1f, 0.6f));
			s_acc_sens_min_y = 1f / Mathf.Min(s_controlls_sensitivity, (1f + s_controlls_zero_pos));
			s_acc_sens_max_y = 1f / Mathf.Min(s_controlls_sensitivity, (0.30f - s_controlls_zero_pos));
			s_acc_sens_x = 1f / s_controlls_sensitivity;
		}

		public static void WorldPause(bool _pause)
		{
			WorldPause(_pause, false);
		}

		/// <summary>
		/// Pausing stops time, optionally shows the built-in pause menu and saves global stats, and
		/// enables the screen saver unless a tester runs. Unpausing keeps 0.01 time during a
		/// tutorial step, re-arms joystick GUI and touch timing, and needs s_instance to exist.
		/// </summary>
		public static void WorldPause(bool _pause, bool _ngui)
		{
			if ( (_pause != false) )
			{
				Time.timeScale = 0;
				if ( (s_gui_pause_menu != null && _ngui != true) )
				{
					s_gui_pause_menu.active = true;
					s_gui_pause_menu.SendMessage("OnShowPauseMenu");
					Stats.SaveGlobalStats();
				}
				GuiHud.HideWeaponSelectionDynamic();
				GUIMy.ShowCursor();
				s_paused = true;
				PlatformUtils.EnableScreenSaver(PlayerControllerTester.s_instance == null);
				iCadeBinding.ClearState();
			}
			else
			{
				Time.timeScale = ((s_instance.GetTutorialAction() == TutorialActionType.TA_NONE) ? globals.s_game_time_scale : 0.01f);
				s_paused = false;
				if ( (s_player != null) )
				{
					s_instance.UpdateJoystickGui();
				}
				PlatformUtils.EnableScreenSaver(PlayerControllerTester.s_instance == null && GetUsedControllsType() != eControllsType.CTRL_TILT && InputMy.IsScreenSaverEnabled());
				s_instance.m_prev_mouse_pos = Input.mousePosition;
				s_instance.ResetLastTouchTime();
				iCadeBinding.ClearState();
			}
		}

		/// <summary>
		/// Reports touch when no local player exists yet.
		/// </summary>
		public static eControllsType GetUsedControllsType()
		{
			return ((s_instance == null) ? eControllsType.CTRL_TOUCH : s_instance.m_use_controlls_type);
		}

		public static Vector3 GetPlayerOrTailGunnerPos()
		{
			return (globals.s_gameplay_type == (int)eGameplayType.TAIL_GUNNER ? TailGunnerController.s_last_cam_pos : s_player_pos);
		}

		public virtual bool IsLocalPlayer()
		{
			return (s_instance == this);
		}

		public static bool IsChildOfLocalPlayer(Transform _trans)
		{
			return GetPlayer(_trans).IsLocalPlayer();
		}

		/// <summary>
		/// In co-op, a transform whose root matches player 2's root maps to player 2. Everything
		/// else, including null, maps to the local player. m_transform is filled in here if player
		/// 2 has not cached it yet.
		/// </summary>
		public static player_controller GetPlayer(Transform _trans)
		{
			if ( (VelvoNia.GlobalEx.s_coop && _trans != null && s_instance_player_2 != null) )
			{
				if ( (s_instance_player_2.m_transform == null) )
				{
					s_instance_player_2.m_transform = s_instance_player_2.transform;
				}
				if ( (_trans.root == s_instance_player_2.m_transform.root) )
				{
					return s_instance_player_2;
				}
			}
			return s_instance;
		}

		public virtual float GetPerspectiveCorrectionEulerAngleY()
		{
			return m_perspective_correction_euler_angle_y;
		}

		public virtual Transform GetPlayerTransform()
		{
			return m_transform;
		}

		public virtual void Main()
		{
		}
	}
