using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy side of a unit that flies a spline: what ai_controller does for a plane that steers
/// itself, done for one that a SplineControllerEx moves. It banks the model into the turns, fires
/// its weapons a given number of times while on screen, keeps the unit in the list of active
/// enemies that homing bullets and turrets pick from, and hands the unit back to its pool when it is
/// shot down, has fallen, has flown off the end of its path or was left behind the camera.
/// </summary>
[Serializable]
public class ai_controller_spline : MonoBehaviour
{
	public eEnemyType enemy_type = eEnemyType.NONE;
	public eFallFrequencyType fall_frequency_type = eFallFrequencyType.FFT_AUTO;
	public int score = 10;
	public Transform plane_model;
	public float tilt_angle = 30.0f;
	/// <summary>
	/// Turn rate, in degrees a second, that gives the full bank.
	/// </summary>
	public float tilt_turn_rate = 60.0f;
	public float smooth = 4.0f;
	public Transform shadow;
	public Vector3 shadow_offset = Vector3.zero;
	public float first_shoot_delay = 1.0f;
	public float shoot_interval = 1.0f;
	public float destroy_dist = 150.0f;
	public float fall_time = 3.0f;
	public float fall_roll_speed = 270.0f;

	/// <summary>
	/// Every unit that can be targeted right now, enemies and friends alike.
	/// </summary>
	[NonSerialized]
	public static List<ActiveEnemyInfo> s_active_enemy_list = new List<ActiveEnemyInfo>();

	private Transform m_transform;
	private SplineControllerEx m_spline_controller;
	private destroyable m_destroyable;
	private weapons[] m_weapons;
	private EnemyInfo m_enemy_info;
	private bool m_alive;
	private bool m_delayed_destroy;
	private bool m_deactivate_pending;
	private float m_fall_timer;
	private float m_shoot_timer;
	private int m_shoots_cnt = -1;
	private int m_shoots_left = -1;
	private float m_roll;
	private ActiveEnemyInfo m_active_enemy_info = new ActiveEnemyInfo();
	private List<bullet> m_following_bullets = new List<bullet>();

	public static void ClearStaticData()
	{
		s_active_enemy_list.Clear();
	}

	public virtual void Awake()
	{
		Init();
	}

	private void Init()
	{
		m_transform = transform;
		m_spline_controller = (SplineControllerEx)GetComponent(typeof(SplineControllerEx));
		m_destroyable = (destroyable)GetComponent(typeof(destroyable));
		m_weapons = GetComponentsInChildren<weapons>(true);
		EnemyInfo root_info = (EnemyInfo)m_transform.root.GetComponent(typeof(EnemyInfo));
		if (root_info && root_info.child_obj == gameObject)
			m_enemy_info = root_info;
	}

	/// <summary>
	/// The pool's template is never flown itself.
	/// </summary>
	public virtual void PrefabInit()
	{
		Init();
		RemoveFromEnemyList();
		m_alive = false;
	}

	/// <summary>
	/// A fresh copy made by the pool: bind it and its controller to the copy's EnemyInfo.
	/// </summary>
	public virtual void InternalInit()
	{
		Init();
		if (m_spline_controller)
			m_spline_controller.m_enemy_info = m_enemy_info;
		m_alive = false;
	}

	public virtual void Start()
	{
		// A unit placed straight into the level, not taken from a pool, is live from the start.
		if (!m_enemy_info && !m_alive)
			OnSpawn();
	}

	public virtual void OnSpawn()
	{
		if (m_transform == null)
			Init();
		m_alive = true;
		m_delayed_destroy = false;
		m_deactivate_pending = false;
		m_roll = 0;
		m_shoots_left = (m_shoots_cnt >= 0) ? m_shoots_cnt : DamageManager.s_planes_shoots_cnt;
		m_shoot_timer = first_shoot_delay;
		if (plane_model)
			plane_model.localRotation = Quaternion.identity;
		AddToEnemyList();
	}

	public virtual void SetShootsCount(int _shoots_cnt)
	{
		m_shoots_cnt = _shoots_cnt;
		m_shoots_left = (_shoots_cnt >= 0) ? _shoots_cnt : DamageManager.s_planes_shoots_cnt;
	}

	public virtual void LateUpdate()
	{
		// Pooled units are updated by EnemyManager through their EnemyInfo.
		if (m_enemy_info || Time.deltaTime == 0 || player_controller.s_paused)
			return;
		LateUpdateInternal();
	}

	public virtual void LateUpdateInternal()
	{
		if (m_deactivate_pending)
		{
			Deactivate();
			return;
		}
		float dt = Time.deltaTime;
		if (m_delayed_destroy && !m_alive)
		{
			m_fall_timer -= dt;
			if (m_fall_timer <= 0)
			{
				if (m_destroyable)
					m_destroyable.OnGroundExplosion();
				Deactivate();
			}
			UpdateShadow();
			return;
		}
		if (!m_alive)
			return;

		// Bank into the turn: a yaw rate of tilt_turn_rate gives the full tilt_angle.
		if (m_spline_controller && dt > 0)
		{
			float turn = Mathf.Clamp(m_spline_controller.GetRotationSpeed().y / tilt_turn_rate, -1.0f, 1.0f);
			m_roll = Mathf.Lerp(m_roll, -turn * tilt_angle, Mathf.Clamp01(dt * smooth));
			if (plane_model)
				plane_model.localRotation = Quaternion.Euler(0, 0, m_roll);
		}

		if (m_shoots_left != 0 && IsOnScreen())
		{
			m_shoot_timer -= dt;
			if (m_shoot_timer <= 0)
			{
				m_shoot_timer = shoot_interval;
				Fire();
			}
		}
		UpdateShadow();

		if (m_spline_controller && m_spline_controller.IsFinished())
		{
			Deactivate();
			return;
		}
		// Left behind by the camera.
		if (camera_movement.s_camera_transform && m_transform.position.z < camera_movement.s_camera_pos.z - destroy_dist)
			Deactivate();
	}

	private void Fire()
	{
		bool fired = false;
		for (int i = 0; i < m_weapons.Length; i++)
		{
			// Autofire weapons keep their own rhythm once OnSpawn has started them.
			if (m_weapons[i] && m_weapons[i].gameObject.activeInHierarchy && !m_weapons[i].cannon_autofire)
			{
				m_weapons[i].OnCannonFire();
				fired = true;
			}
		}
		if (fired && m_shoots_left > 0)
			m_shoots_left--;
	}

	private bool IsOnScreen()
	{
		if (!camera_movement.s_camera)
			return false;
		Vector3 view_pos = camera_movement.s_camera.WorldToViewportPoint(m_transform.position);
		return view_pos.z > 0 && view_pos.x > 0 && view_pos.x < 1 && view_pos.y > 0 && view_pos.y < 1;
	}

	private void UpdateShadow()
	{
		if (shadow)
		{
			shadow.eulerAngles = new Vector3(0, m_transform.eulerAngles.y + 180, -m_transform.eulerAngles.z);
			shadow.position = m_transform.position + shadow_offset;
		}
	}

	/// <summary>
	/// Sent by destroyable when the unit's health runs out. MakePhysical has decided by then
	/// whether the plane falls (SetDelayedDestroy) or is gone at once.
	/// </summary>
	public virtual void OnDestroyMy()
	{
		if (!m_alive)
			return;
		m_alive = false;
		RemoveFromEnemyList();
		ReleaseFollowers();

		if (!IsFriend())
		{
			if (player_controller.s_instance)
				player_controller.s_instance.OnAddScore(score);
			// destroyable counts the kill itself when it has its own type.
			if (!m_destroyable || m_destroyable.enemy_type == eEnemyType.NONE)
			{
				if (m_enemy_info)
					m_enemy_info.IncrementKilledCounter();
				else if (GetEnemyType() != eEnemyType.NONE)
					Stats.StatsEnemyKilled(GetEnemyType());
			}
		}

		// destroyable marks the n-th plane of FFT_AUTO; an FFT_ALWAYS plane that it made physical
		// falls every time.
		if (fall_frequency_type == eFallFrequencyType.FFT_ALWAYS && m_destroyable && m_destroyable.is_plane && m_destroyable.physical_self)
			m_delayed_destroy = true;
		if (m_delayed_destroy)
		{
			m_fall_timer = fall_time;
			if (m_spline_controller)
				m_spline_controller.StartFalling(UnityEngine.Random.Range(0, 2) == 0 ? -fall_roll_speed : fall_roll_speed);
		}
		else
		{
			m_deactivate_pending = true;
		}
	}

	public virtual void OnSplineEnd()
	{
		if (m_alive)
			m_deactivate_pending = true;
	}

	private bool IsFriend()
	{
		return gameObject.layer == 10;
	}

	private void Deactivate()
	{
		m_deactivate_pending = false;
		m_alive = false;
		RemoveFromEnemyList();
		ReleaseFollowers();
		if (m_enemy_info)
			m_enemy_info.DeactivateEnemy();
		else
			gameObject.SetActive(false);
	}

	public virtual void OnDisable()
	{
		RemoveFromEnemyList();
	}

	public virtual void AddToEnemyList()
	{
		if (s_active_enemy_list.Contains(m_active_enemy_info))
			return;
		m_active_enemy_info.m_enemy_go = gameObject;
		// An enemy on the ground has no type of its own: only the all-enemies search finds it.
		bool is_plane = m_destroyable ? m_destroyable.is_plane : true;
		if (IsFriend())
			m_active_enemy_info.m_enemy_type = is_plane ? eActiveEnemyType.AET_PLAYER_AIR : eActiveEnemyType.AET_PLAYER_GROUND;
		else
			m_active_enemy_info.m_enemy_type = is_plane ? eActiveEnemyType.AET_ENEMY_AIR : eActiveEnemyType.AET_ENEMY_ALL;
		s_active_enemy_list.Add(m_active_enemy_info);
	}

	public virtual void RemoveFromEnemyList()
	{
		s_active_enemy_list.Remove(m_active_enemy_info);
	}

	public virtual void SetFollowingBullet(bullet _bullet)
	{
		if (!m_following_bullets.Contains(_bullet))
			m_following_bullets.Add(_bullet);
	}

	public virtual void ClearFollowingBullet(bullet _bullet)
	{
		m_following_bullets.Remove(_bullet);
	}

	/// <summary>
	/// Homing bullets aimed at this unit fly on straight once it is gone.
	/// </summary>
	private void ReleaseFollowers()
	{
		for (int i = 0; i < m_following_bullets.Count; i++)
		{
			if (m_following_bullets[i])
				m_following_bullets[i].SetEnemyToFollow(null);
		}
		m_following_bullets.Clear();
	}

	public virtual void SetDelayedDestroy()
	{
		m_delayed_destroy = true;
	}

	public virtual bool IsDelayedDestroy()
	{
		return m_delayed_destroy;
	}

	public virtual eEnemyType GetEnemyType()
	{
		if (enemy_type != eEnemyType.NONE)
			return enemy_type;
		return m_enemy_info ? m_enemy_info.GetEnemyType() : eEnemyType.NONE;
	}

	public virtual eFallFrequencyType GetFallFrequencyType()
	{
		return fall_frequency_type;
	}
}
