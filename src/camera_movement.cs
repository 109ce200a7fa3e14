using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The camera that flies the level. A track point moves forward along the level (its yaw
/// direction, +z at the start) at s_speed units a second, or along a spline when an EventCameraSpline
/// starts one; the camera sits at a local offset and rotation from that point, which the camera
/// events blend (EventCameraPosition, EventCameraPositionRestore), and an EventCameraAnimation can
/// hand the camera to an animated object for a while. The statics are the pose of this frame that
/// the player, enemies, bullets and turrets place themselves by. Passing the z of a Trigger runs it.
/// player_controller drives the frame: UpdateInternal at its start (also while paused), then
/// UpdateCameraPosition while the game runs; a scene without a running player drives it from Update.
/// </summary>
[Serializable]
public class camera_movement : MonoBehaviour
{
	/// <summary>
	/// The level's camera speed in units a second (s_default_speed).
	/// </summary>
	public float speed = 20.0f;
	/// <summary>
	/// The camera that is flown; the first Camera on or below this object when empty.
	/// </summary>
	public Camera camera_obj;
	public float landscape_z_offset = 0.0f;
	public Transform shadow_camera_trans;
	/// <summary>
	/// Distance ahead of the camera at which the shadow camera looks down (EventCameraShadowDistance).
	/// </summary>
	public float lights_camera_dist_z = 0.0f;
	/// <summary>
	/// Root of the level's triggers (inactive ones included).
	/// </summary>
	public Transform triggers_root;

	[NonSerialized]
	public static camera_movement s_instance;
	[NonSerialized]
	public static Camera s_camera;
	[NonSerialized]
	public static Transform s_camera_transform;
	[NonSerialized]
	public static Vector3 s_camera_pos = Vector3.zero;
	[NonSerialized]
	public static Vector3 s_prev_cam_pos = Vector3.zero;
	[NonSerialized]
	public static Vector3 s_camera_pos_without_player_offset = Vector3.zero;
	[NonSerialized]
	public static Quaternion s_prev_cam_rot = Quaternion.identity;
	[NonSerialized]
	public static Quaternion s_camera_rot_without_tailgunner_offset = Quaternion.identity;
	/// <summary>
	/// Turn rate of the camera in degrees a second about x, y and z.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_camera_rot_speed = Vector3.zero;
	[NonSerialized]
	public static float s_speed = 20.0f;
	[NonSerialized]
	public static float s_default_speed = 20.0f;
	[NonSerialized]
	public static float s_landscape_z_offset = 0.0f;
	[NonSerialized]
	public static bool s_spline_cam;
	[NonSerialized]
	public static bool s_spline_end_to_default;

	/// <summary>
	/// Portrait fields of view are given for a 320x480 screen.
	/// </summary>
	private const float c_portrait_reference_aspect = 320.0f / 480.0f;

	private Transform m_transform;
	private Transform m_cam_transform;
	private Camera m_camera;
	private SplineControllerEx m_spline_controller;

	// The track point and the camera's pose relative to it (yaw of the track only).
	private Vector3 m_track_pos;
	private float m_track_yaw;
	private Vector3 m_start_track_pos;
	private float m_start_track_yaw;
	private Vector3 m_local_pos = Vector3.zero;
	private Vector3 m_local_euler = Vector3.zero;
	private Vector3 m_default_local_pos = Vector3.zero;
	private Vector3 m_default_local_euler = Vector3.zero;
	private float m_default_fov = 60.0f;
	private bool m_move_along_camera_dir;

	// Blend of the local pose (EventCameraPosition / EventCameraPositionRestore).
	private float m_lerp_timer;
	private float m_lerp_len;
	private Vector3 m_lerp_from_pos;
	private Vector3 m_lerp_to_pos;
	private Vector3 m_lerp_from_euler;
	private Vector3 m_lerp_to_euler;
	private float m_lerp_from_fov;
	private float m_lerp_to_fov;

	// Yaw blend back to the level direction after a spline.
	private float m_yaw_restore_timer;
	private float m_yaw_restore_from;

	// Camera animation.
	private bool m_anim_playing;
	private int m_anim_id;
	private float m_anim_blend;
	private EventCameraAnimation m_anim_event;
	private Transform m_anim_trans;
	private Vector3 m_anim_local_pos;
	private Vector3 m_anim_local_euler;
	private float m_anim_saved_far;

	// Shake.
	private float m_shake_timer;
	private float m_shake_length;
	private float m_shake_amplitude;
	private float m_shake_frequency;

	private Quaternion m_last_base_rot = Quaternion.identity;
	private bool m_has_last_rot;

	private List<Trigger> m_triggers = new List<Trigger>();
	private int m_trigger_ix;

	public virtual void Awake()
	{
		s_instance = this;
		m_transform = transform;
		m_camera = camera_obj ? camera_obj : (Camera)GetComponentInChildren(typeof(Camera));
		if (!m_camera)
			m_camera = Camera.main;
		m_cam_transform = m_camera ? m_camera.transform : m_transform;
		s_camera = m_camera;
		s_camera_transform = m_cam_transform;
		m_spline_controller = (SplineControllerEx)GetComponent(typeof(SplineControllerEx));

		s_default_speed = speed;
		s_speed = speed;
		s_landscape_z_offset = PlatformUtils.IsLandscape() ? landscape_z_offset : 0;
		s_spline_cam = false;
		s_spline_end_to_default = false;

		if (m_cam_transform != m_transform && m_cam_transform.parent == m_transform)
		{
			// A camera on a rig: the rig is the track point and the camera keeps its place on it.
			m_track_pos = m_transform.position;
			m_track_yaw = m_transform.eulerAngles.y;
			m_local_pos = m_cam_transform.localPosition;
			m_local_euler = m_cam_transform.localEulerAngles;
		}
		else
		{
			// The track starts where the camera is, heading where it looks.
			Vector3 cam_euler = m_cam_transform.rotation.eulerAngles;
			m_track_pos = m_cam_transform.position;
			m_track_yaw = cam_euler.y;
			m_local_pos = Vector3.zero;
			m_local_euler = new Vector3(cam_euler.x, 0, cam_euler.z);
		}
		m_start_track_pos = m_track_pos;
		m_start_track_yaw = m_track_yaw;
		m_default_local_pos = m_local_pos;
		m_default_local_euler = m_local_euler;
		if (m_camera)
		{
			m_default_fov = PlatformUtils.IsLandscape() ? m_camera.fieldOfView : CalcPortraitFov(m_camera.fieldOfView, m_camera);
			m_camera.fieldOfView = m_default_fov;
		}
		if (shadow_camera_trans && lights_camera_dist_z == 0)
			lights_camera_dist_z = shadow_camera_trans.position.z - m_track_pos.z;

		s_camera_pos = m_cam_transform.position;
		s_prev_cam_pos = s_camera_pos;
		s_camera_pos_without_player_offset = s_camera_pos;
		s_prev_cam_rot = m_cam_transform.rotation;
		s_camera_rot_without_tailgunner_offset = s_prev_cam_rot;
		s_camera_rot_speed = Vector3.zero;
	}

	public virtual void Start()
	{
		CollectTriggers();
		m_trigger_ix = 0;
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
		{
			s_instance = null;
			s_camera = null;
			s_camera_transform = null;
			s_spline_cam = false;
		}
	}

	/// <summary>
	/// Moves the camera when no player is running the frame (a scene without a player, or the
	/// player switched off).
	/// </summary>
	public virtual void Update()
	{
		player_controller player = player_controller.s_instance;
		if (player && player.enabled && player.gameObject.activeInHierarchy)
			return;
		UpdateInternal();
		if (Time.deltaTime != 0 && !player_controller.s_paused)
			UpdateCameraPosition();
	}

	/// <summary>
	/// Start of a frame, paused or not: the pose the camera ended the last frame with becomes the
	/// previous pose (what a paused frame holds and what GetFramePositionDelta measures from).
	/// </summary>
	public virtual void UpdateInternal()
	{
		s_prev_cam_pos = s_camera_pos;
		s_prev_cam_rot = m_cam_transform.rotation;
	}

	/// <summary>
	/// One running frame: moves the track, blends the local pose and puts the camera there. The
	/// player adds its side offset to the camera afterwards and stores the result in s_camera_pos.
	/// </summary>
	public virtual void UpdateCameraPosition()
	{
		float dt = Time.deltaTime;
		UpdateTrack(dt);
		UpdateLocalLerp(dt);

		// Triggers passed by this move run first; what they start shows from the next frame.
		if (GetTriggersEnabled())
			CheckTriggers(false);

		Quaternion track_rot = Quaternion.Euler(0, m_track_yaw, 0);
		Vector3 base_pos = m_track_pos + track_rot * m_local_pos;
		Quaternion base_rot = Quaternion.Euler(m_local_euler.x, m_track_yaw + m_local_euler.y, m_local_euler.z);

		if (m_anim_blend > 0 && m_anim_trans)
		{
			Vector3 anim_pos = m_anim_trans.TransformPoint(m_anim_local_pos);
			Quaternion anim_rot = m_anim_trans.rotation * Quaternion.Euler(m_anim_local_euler);
			base_pos = Vector3.Lerp(base_pos, anim_pos, m_anim_blend);
			base_rot = Quaternion.Slerp(base_rot, anim_rot, m_anim_blend);
		}

		Vector3 cam_pos = base_pos + GetShakeOffset(dt);
		// The camera may sit under this object: the object follows the track, the camera is then
		// placed in world space.
		if (m_transform != m_cam_transform && !s_spline_cam)
		{
			m_transform.position = m_track_pos;
			m_transform.rotation = track_rot;
		}
		m_cam_transform.position = cam_pos;
		m_cam_transform.rotation = base_rot;

		if (m_has_last_rot && dt > 0)
		{
			Vector3 prev = m_last_base_rot.eulerAngles;
			Vector3 cur = base_rot.eulerAngles;
			s_camera_rot_speed = new Vector3(Mathf.LerpAngle(0, cur.x - prev.x, 1), Mathf.LerpAngle(0, cur.y - prev.y, 1), Mathf.LerpAngle(0, cur.z - prev.z, 1)) / dt;
		}
		m_last_base_rot = base_rot;
		m_has_last_rot = true;

		s_camera_pos_without_player_offset = base_pos;
		s_camera_rot_without_tailgunner_offset = base_rot;
		s_camera_pos = cam_pos;

		if (shadow_camera_trans)
			shadow_camera_trans.position = new Vector3(base_pos.x, shadow_camera_trans.position.y, base_pos.z + lights_camera_dist_z);
	}

	private void UpdateTrack(float _dt)
	{
		// An EventCameraSpline clip moves this object; the track follows it while the clip plays.
		if (m_spline_controller && m_spline_controller.IsAnimated())
		{
			Animation track_anim = m_transform.animation;
			if (track_anim && track_anim.isPlaying)
			{
				s_spline_cam = true;
				m_track_pos = m_transform.position;
				m_track_yaw = m_transform.eulerAngles.y;
				return;
			}
			m_spline_controller.StopSpline();
			OnCameraSplineEnd();
		}
		if (m_spline_controller && m_spline_controller.IsRunning())
		{
			s_spline_cam = true;
			m_spline_controller.speed = s_speed;
			m_spline_controller.UpdateInternal();
			Spline spline = m_spline_controller.GetSpline();
			m_track_pos = m_transform.position;
			if (spline)
			{
				Vector3 dir = spline.GetDirection(m_spline_controller.GetDistance());
				if (dir.x != 0 || dir.z != 0)
					m_track_yaw = Quaternion.LookRotation(new Vector3(dir.x, 0, dir.z)).eulerAngles.y;
			}
			if (!m_spline_controller.IsRunning())
				OnCameraSplineEnd();
			return;
		}
		s_spline_cam = false;

		if (m_yaw_restore_timer > 0)
		{
			m_yaw_restore_timer = Mathf.Max(0, m_yaw_restore_timer - _dt);
			m_track_yaw = Mathf.LerpAngle(m_start_track_yaw, m_yaw_restore_from, Mathf.SmoothStep(0, 1, m_yaw_restore_timer / 2.0f));
		}

		float yaw = m_track_yaw;
		if (m_move_along_camera_dir)
			yaw += m_local_euler.y;
		m_track_pos += Quaternion.Euler(0, yaw, 0) * Vector3.forward * (s_speed * _dt);
	}

	private void OnCameraSplineEnd()
	{
		s_spline_cam = false;
		if (s_spline_end_to_default)
		{
			// Turns back to the level's direction over two seconds.
			s_spline_end_to_default = false;
			m_yaw_restore_from = m_track_yaw;
			m_yaw_restore_timer = 2.0f;
		}
	}

	private void UpdateLocalLerp(float _dt)
	{
		if (m_lerp_timer <= 0 || m_lerp_len <= 0)
			return;
		m_lerp_timer = Mathf.Max(0, m_lerp_timer - _dt);
		// Runs from 1 to 0, as the player's own blend of its height offset.
		float lerp_pow = Mathf.SmoothStep(0, 1, m_lerp_timer / m_lerp_len);
		m_local_pos = Vector3.Lerp(m_lerp_to_pos, m_lerp_from_pos, lerp_pow);
		m_local_euler = new Vector3(Mathf.LerpAngle(m_lerp_to_euler.x, m_lerp_from_euler.x, lerp_pow), Mathf.LerpAngle(m_lerp_to_euler.y, m_lerp_from_euler.y, lerp_pow), Mathf.LerpAngle(m_lerp_to_euler.z, m_lerp_from_euler.z, lerp_pow));
		if (m_camera && m_lerp_to_fov > 0)
			m_camera.fieldOfView = Mathf.Lerp(m_lerp_to_fov, m_lerp_from_fov, lerp_pow);
	}

	/// <summary>
	/// Blends the camera to a pose relative to the track: _pos and _rot (euler) are the local
	/// offset and rotation, _fov the field of view (0 keeps it), _player_cam_offset_y the player's
	/// height below the camera (0 keeps it). Without _reset_z_pos the camera keeps its distance
	/// along the track. _move_along_camera_dir makes the track fly where the camera looks. The
	/// player plane rolls _roll_degrees over the blend.
	/// </summary>
	public virtual void StartPositionLerp(Vector3 _pos, Vector3 _rot, float _fov, float _player_cam_offset_y, float _blend_time, bool _reset_z_pos, bool _move_along_camera_dir, float _roll_degrees)
	{
		Vector3 target_pos = _pos;
		if (!_reset_z_pos)
			target_pos.z = m_local_pos.z;
		m_move_along_camera_dir = _move_along_camera_dir;
		StartLocalLerp(target_pos, _rot, _fov, _blend_time);
		StartPlayerLerp(_player_cam_offset_y != 0 ? _player_cam_offset_y : player_controller.s_player_cam_offset_y, _blend_time, _roll_degrees);
	}

	/// <summary>
	/// Blends back to the pose the level started with; _position_z, when not 0, is the local z to
	/// end at.
	/// </summary>
	public virtual void StartPositionRestoreLerp(float _blend_time, float _position_z, float _roll_degrees)
	{
		Vector3 target_pos = m_default_local_pos;
		if (_position_z != 0)
			target_pos.z = _position_z;
		m_move_along_camera_dir = false;
		StartLocalLerp(target_pos, m_default_local_euler, m_default_fov, _blend_time);
		StartPlayerLerp(player_controller.s_start_player_cam_offset_y, _blend_time, _roll_degrees);
	}

	private void StartLocalLerp(Vector3 _pos, Vector3 _euler, float _fov, float _blend_time)
	{
		m_lerp_from_pos = m_local_pos;
		m_lerp_from_euler = m_local_euler;
		m_lerp_to_pos = _pos;
		m_lerp_to_euler = _euler;
		m_lerp_from_fov = m_camera ? m_camera.fieldOfView : 0;
		m_lerp_to_fov = _fov > 0 ? _fov : m_lerp_from_fov;
		if (_blend_time <= 0)
		{
			m_local_pos = _pos;
			m_local_euler = _euler;
			if (m_camera && m_lerp_to_fov > 0)
				m_camera.fieldOfView = m_lerp_to_fov;
			m_lerp_timer = 0;
			m_lerp_len = 0;
			return;
		}
		m_lerp_len = _blend_time;
		m_lerp_timer = _blend_time;
	}

	/// <summary>
	/// The player blends its height below the camera and its roll itself (player_controller.Update);
	/// this sets the ends of that blend.
	/// </summary>
	private void StartPlayerLerp(float _end_offset_y, float _blend_time, float _roll_degrees)
	{
		player_controller.s_lerp_start_player_cam_offset_y = player_controller.s_player_cam_offset_y;
		player_controller.s_lerp_end_player_cam_offset_y = _end_offset_y;
		player_controller.s_lerp_start_fov = m_lerp_from_fov;
		player_controller.s_lerp_end_fov = m_lerp_to_fov;
		player_controller.s_lerp_start_cam_pos = m_cam_transform.position;
		player_controller.s_lerp_start_cam_rot = m_cam_transform.rotation;
		player_controller.s_lerp_roll_degrees = _roll_degrees;
		if (_blend_time <= 0)
		{
			player_controller.s_player_cam_offset_y = _end_offset_y;
			player_controller.s_lerp_len = 0;
			player_controller.s_lerp_timer = 0;
			return;
		}
		player_controller.s_lerp_len = _blend_time;
		player_controller.s_lerp_timer = _blend_time;
		if (player_controller.s_instance)
		{
			player_controller.s_lerp_start_player_pos = player_controller.s_instance.GetPlayerPos();
			player_controller.s_lerp_start_player_rot = player_controller.s_instance.transform.rotation;
			if (_roll_degrees != 0 && player_controller.s_instance.gameObject.activeInHierarchy)
				player_controller.s_instance.StartPositionLerp();
		}
	}

	/// <summary>
	/// Plays an EventCameraAnimation: the clip runs on its animation object and the camera blends
	/// over to that object (at the event's local offset), stays with it until the stop time or the
	/// clip's end, runs on_anim_end and blends back to the track. A newer animation or StopAnimation
	/// ends it.
	/// </summary>
	public virtual IEnumerator StartAnimation(EventCameraAnimation _event)
	{
		if (!_event || !_event.animation_obj || !_event.animation_clip)
			yield break;
		m_anim_id++;
		int anim_id = m_anim_id;
		Animation anim = _event.animation_obj;
		AnimationClip clip = _event.animation_clip;
		string clip_name = clip.name;
		if (anim[clip_name] == null)
			anim.AddClip(clip, clip_name);
		AnimationState state = anim[clip_name];
		state.speed = _event.animation_speed;
		state.time = _event.animation_start_time;
		if (_event.wrap_mode != WrapMode.Default)
			state.wrapMode = _event.wrap_mode;
		anim.Play(clip_name);

		m_anim_playing = true;
		m_anim_event = _event;
		m_anim_trans = anim.transform;
		m_anim_local_pos = _event.local_position;
		m_anim_local_euler = _event.local_rotation;
		float start_fov = m_camera ? m_camera.fieldOfView : 0;
		float anim_fov = _event.fov > 0 ? _event.fov : start_fov;
		if (m_camera)
		{
			m_anim_saved_far = m_camera.farClipPlane;
			if (_event.clip_far > 0)
				m_camera.farClipPlane = _event.clip_far;
		}
		if (player_controller.s_instance)
			player_controller.s_instance.SetBulletsSpeedRatio(_event.bullets_speed_ratio);
		float start_player_offset_y = player_controller.s_player_cam_offset_y;
		if (_event.player_cam_offset_y != 0)
			StartPlayerLerp(_event.player_cam_offset_y, _event.blend_time_start, _event.airplane_roll_degrees);

		// Blend in.
		float timer = 0;
		while (timer < _event.blend_time_start)
		{
			if (anim_id != m_anim_id)
				yield break;
			timer += Time.deltaTime;
			float blend = Mathf.SmoothStep(0, 1, Mathf.Clamp01(timer / _event.blend_time_start));
			m_anim_blend = blend;
			if (m_camera && anim_fov > 0)
				m_camera.fieldOfView = Mathf.Lerp(start_fov, anim_fov, blend);
			yield return null;
		}
		m_anim_blend = 1;
		if (m_camera && anim_fov > 0)
			m_camera.fieldOfView = anim_fov;

		// Hold until the stop time (or the clip's end); a looping clip without a stop time runs
		// until StopAnimation.
		bool looping = _event.wrap_mode == WrapMode.Loop || _event.wrap_mode == WrapMode.PingPong;
		float end_time = _event.animation_stop_time > 0 ? _event.animation_stop_time : clip.length;
		float play_time = _event.animation_speed != 0 ? Mathf.Abs((end_time - _event.animation_start_time) / _event.animation_speed) : 0;
		if (_event.animation_speed < 0)
			play_time = Mathf.Abs(_event.animation_start_time / _event.animation_speed);
		timer = 0;
		while ((looping && _event.animation_stop_time <= 0) || timer < play_time - _event.blend_time_start)
		{
			if (anim_id != m_anim_id)
				yield break;
			timer += Time.deltaTime;
			yield return null;
		}

		if (_event.on_anim_end)
			SendRunEvent(_event.on_anim_end);

		// Blend out.
		if (_event.player_cam_offset_y != 0)
			StartPlayerLerp(start_player_offset_y, _event.blend_time_end, _event.airplane_roll_degrees);
		timer = _event.blend_time_end;
		while (timer > 0)
		{
			if (anim_id != m_anim_id)
				yield break;
			timer -= Time.deltaTime;
			float blend = Mathf.SmoothStep(0, 1, Mathf.Clamp01(timer / _event.blend_time_end));
			m_anim_blend = blend;
			if (m_camera && anim_fov > 0)
				m_camera.fieldOfView = Mathf.Lerp(start_fov, anim_fov, blend);
			yield return null;
		}
		if (m_camera && anim_fov > 0)
			m_camera.fieldOfView = start_fov;
		EndAnimation();
	}

	private void EndAnimation()
	{
		m_anim_blend = 0;
		m_anim_playing = false;
		m_anim_trans = null;
		if (m_camera && m_anim_saved_far > 0)
			m_camera.farClipPlane = m_anim_saved_far;
		m_anim_saved_far = 0;
		if (player_controller.s_instance && m_anim_event)
			player_controller.s_instance.SetBulletsSpeedRatio(1.0f);
		m_anim_event = null;
	}

	/// <summary>
	/// Ends a camera animation at once; with _end_position_trans the track continues from there.
	/// </summary>
	public virtual void StopAnimation(Transform _end_position_trans)
	{
		m_anim_id++;
		if (m_anim_event && m_anim_event.animation_obj)
			m_anim_event.animation_obj.Stop();
		EndAnimation();
		if (_end_position_trans)
		{
			m_track_yaw = _end_position_trans.eulerAngles.y;
			m_track_pos = _end_position_trans.position - Quaternion.Euler(0, m_track_yaw, 0) * m_local_pos;
		}
	}

	public virtual bool IsPlayingAnimation()
	{
		return m_anim_playing;
	}

	/// <summary>
	/// Triggers run as the camera passes them, except while a camera animation that does not allow
	/// it is playing (a TriggerAnimationLinker runs them then).
	/// </summary>
	public virtual bool GetTriggersEnabled()
	{
		return !m_anim_playing || (m_anim_event != null && m_anim_event.triggers_enabled);
	}

	public virtual void StartCameraShake(ShakeInfo _shake_info)
	{
		if (_shake_info == null || _shake_info.length <= 0)
			return;
		m_shake_length = _shake_info.length;
		m_shake_timer = _shake_info.length;
		m_shake_amplitude = _shake_info.amplitude;
		m_shake_frequency = _shake_info.frequency > 0 ? _shake_info.frequency : 10.0f;
	}

	/// <summary>
	/// A shake that fades out over its length: the camera is pushed to a new random offset
	/// frequency times a second.
	/// </summary>
	private Vector3 GetShakeOffset(float _dt)
	{
		if (m_shake_timer <= 0)
			return Vector3.zero;
		m_shake_timer = Mathf.Max(0, m_shake_timer - _dt);
		float fade = m_shake_timer / m_shake_length;
		float phase = (m_shake_length - m_shake_timer) * m_shake_frequency * 2.0f * Mathf.PI;
		return new Vector3(Mathf.Sin(phase), Mathf.Sin(phase * 1.3f + 1.0f), 0) * (m_shake_amplitude * fade);
	}

	/// <summary>
	/// Debug seek (pause menu slider): puts the track _pos units along the level from where it
	/// started. SeekTriggers afterwards sorts out the triggers.
	/// </summary>
	public virtual void SetDebugPos(float _pos)
	{
		m_track_yaw = m_start_track_yaw;
		m_track_pos = m_start_track_pos + Quaternion.Euler(0, m_start_track_yaw, 0) * Vector3.forward * _pos;
		Vector3 base_pos = m_track_pos + Quaternion.Euler(0, m_track_yaw, 0) * m_local_pos;
		m_cam_transform.position = base_pos;
		s_camera_pos = base_pos;
		s_prev_cam_pos = base_pos;
		s_camera_pos_without_player_offset = base_pos;
	}

	/// <summary>
	/// Brings the triggers up to where the camera is: those behind it are passed. With
	/// _skip_passed (after a debug seek) they are only marked as passed; without it (the start of a
	/// mission part) their events run, with attack spawning held back by the caller.
	/// </summary>
	public virtual void SeekTriggers(bool _skip_passed, int _mission_part)
	{
		CollectTriggers();
		m_trigger_ix = 0;
		CheckTriggers(_skip_passed);
	}

	private float GetTriggerLineZ()
	{
		Vector3 base_pos = m_track_pos + Quaternion.Euler(0, m_track_yaw, 0) * m_local_pos;
		return base_pos.z + (PlatformUtils.IsLandscape() ? s_landscape_z_offset : 0);
	}

	private void CheckTriggers(bool _skip)
	{
		float line_z = GetTriggerLineZ();
		while (m_trigger_ix < m_triggers.Count)
		{
			Trigger trigger = m_triggers[m_trigger_ix];
			if (trigger && trigger.transform.position.z > line_z)
				break;
			m_trigger_ix++;
			if (!_skip && trigger && trigger.gameObject.activeInHierarchy)
				trigger.OnTriggerEnterMy();
		}
	}

	private void CollectTriggers()
	{
		m_triggers.Clear();
		m_triggers.AddRange(triggers_root.GetComponentsInChildren<Trigger>(true));
		m_triggers.Sort(TriggerZComparer);
	}

	private static int TriggerZComparer(Trigger _a, Trigger _b)
	{
		return _a.transform.position.z.CompareTo(_b.transform.position.z);
	}

	/// <summary>
	/// The Trigger or OnRunEvent routing of EventRun.
	/// </summary>
	private static void SendRunEvent(GameObject _target)
	{
		if (_target.GetComponent(typeof(Trigger)))
			_target.SendMessage("OnRunTrigger", null, SendMessageOptions.DontRequireReceiver);
		else
			_target.SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Portrait fields of view are set for a 320x480 screen; a narrower screen gets a wider
	/// vertical field so that it shows the same width. 0 stays 0 (no change).
	/// </summary>
	public static float CalcPortraitFov(float _fov, Camera _camera)
	{
		if (_fov <= 0)
			return _fov;
		float aspect = _camera ? _camera.aspect : (Screen.height != 0 ? (float)Screen.width / Screen.height : 0);
		if (aspect <= 0 || aspect >= c_portrait_reference_aspect)
			return _fov;
		float half = _fov * 0.5f * Mathf.Deg2Rad;
		return 2.0f * Mathf.Atan(Mathf.Tan(half) * c_portrait_reference_aspect / aspect) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// How far the camera moved this frame.
	/// </summary>
	public static Vector3 GetFramePositionDelta()
	{
		return s_camera_pos - s_prev_cam_pos;
	}
}
