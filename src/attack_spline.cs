using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One attack wave: when its trigger runs it (OnRunEvent) or survival starts it (SpawnAll), it takes
/// attacker_count units from the pool of the attacker's EnemyInfo one after another and sends each
/// along the spline, side by side at attacker_offset. It counts the units shot down, and once all it
/// spawned are destroyed it fires its spawned-destroyed trigger and tells survival.
/// </summary>
[Serializable]
public class attack_spline : MonoBehaviour
{
	public Spline spline;
	public SplineControllerEx attacker;
	public float attacker_count = 1;
	public float spawn_delay = 0.5f;
	/// <summary>
	/// Offset of attacker i is i times this, in the path's frame (x to the right of the flight).
	/// </summary>
	public Vector3 attacker_offset = Vector3.zero;
	public float attacker_speed;
	/// <summary>
	/// Shots each attacker fires; -1 takes the mission's DamageManager.s_planes_shoots_cnt.
	/// </summary>
	public int shoots_cnt = -1;
	public float survival_attack_delay;
	public float survival_next_attack_delay = 2.0f;
	public AnimationClip anim_clip;
	public float anim_speed = 1.0f;
	public float anim_start_time;

	/// <summary>
	/// Raised while the triggers behind the start of a mission part are run: attacks that lie
	/// before the start point do not spawn.
	/// </summary>
	[NonSerialized]
	public static bool s_level_part_spawning_hack;

	private int m_attacker_count;
	private int m_shoots_cnt;
	private int m_spawned_cnt;
	private int m_destroyed_cnt;
	private bool m_spawning;
	private Trigger m_on_spawned_destroyed_trigger;

	public virtual void Awake()
	{
		if (!spline)
			spline = (Spline)GetComponentInChildren(typeof(Spline));
		// A prefab attacker is replaced by its scene copy, whose EnemyInfo registers the pool.
		attacker = EnemyManager.CreatePrefabInstance(attacker);
		m_attacker_count = Mathf.Max(0, (int)attacker_count);
		m_shoots_cnt = shoots_cnt;
	}

	public virtual void SetOnSpawnedDestroyedTrigger(Trigger _trigger)
	{
		m_on_spawned_destroyed_trigger = _trigger;
	}

	public virtual void SetAttackerCount(float _attacker_count)
	{
		m_attacker_count = Mathf.Max(0, (int)_attacker_count);
	}

	public virtual void SetShootsCount(int _shoots_cnt)
	{
		m_shoots_cnt = _shoots_cnt;
	}

	/// <summary>
	/// Survival plays the same template many times: the counts start afresh.
	/// </summary>
	public virtual void SurvivalInit()
	{
		m_spawned_cnt = 0;
		m_destroyed_cnt = 0;
		m_spawning = false;
	}

	public virtual void OnRunEvent()
	{
		if (!enabled)
			return;
		StartCoroutine(SpawnAll());
	}

	public virtual IEnumerator SpawnAll()
	{
		if (s_level_part_spawning_hack || m_spawning)
			yield break;
		EnemyInfo enemy_info = GetAttackerInfo();
		if (!enemy_info || !spline)
			yield break;
		m_spawning = true;
		m_spawned_cnt = 0;
		m_destroyed_cnt = 0;
		for (int i = 0; i < m_attacker_count; i++)
		{
			if (i > 0 && spawn_delay > 0)
				yield return new WaitForSeconds(spawn_delay);
			SpawnOne(enemy_info, i);
		}
		m_spawning = false;
		// Everything was shot down while the last ones were still coming.
		if (m_destroyed_cnt > 0)
			CheckAllDestroyed();
	}

	private EnemyInfo GetAttackerInfo()
	{
		if (!attacker)
			return null;
		if (attacker.m_enemy_info)
			return attacker.m_enemy_info;
		return (EnemyInfo)attacker.transform.root.GetComponent(typeof(EnemyInfo));
	}

	private void SpawnOne(EnemyInfo _enemy_info, int _ix)
	{
		EnemyInfo spawned = _enemy_info.SpawnEnemy();
		// The pool is empty or the manager is full.
		if (!spawned)
			return;
		GameObject unit = spawned.child_obj;
		m_spawned_cnt++;

		destroyable unit_destroyable = (destroyable)unit.GetComponent(typeof(destroyable));
		if (unit_destroyable)
			unit_destroyable.SetSpawner(this);
		ai_controller_spline unit_ai = (ai_controller_spline)unit.GetComponent(typeof(ai_controller_spline));
		if (unit_ai)
			unit_ai.SetShootsCount(m_shoots_cnt);

		SplineControllerEx controller = spawned.m_spline_controller;
		if (controller)
		{
			if (attacker_speed > 0)
				controller.speed = attacker_speed;
			controller.StartSplineEx(spline, attacker_offset * _ix, 0);
		}
		spawned.gameObject.BroadcastMessage("OnSpawn", SendMessageOptions.DontRequireReceiver);
		spawned.gameObject.BroadcastMessage("OnSetAttackInfo", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Sent by a spawned unit's destroyable when it is shot down.
	/// </summary>
	public virtual void SpawnedDestroyed(GameObject _spawned, ai_controller_spline _ai_controller)
	{
		m_destroyed_cnt++;
		CheckAllDestroyed();
	}

	private void CheckAllDestroyed()
	{
		if (m_spawning || m_destroyed_cnt < m_spawned_cnt)
			return;
		if (m_on_spawned_destroyed_trigger)
			m_on_spawned_destroyed_trigger.OnSpawnedDestroyed();
		if (GameplaySurvival.s_instance)
			GameplaySurvival.s_instance.AllAttackersDestroyed(this);
	}

	/// <summary>
	/// Time from the first spawn until the last attacker has flown the whole path.
	/// </summary>
	public virtual float GetTotalAttackTime()
	{
		float speed = attacker_speed;
		if (speed <= 0 && attacker)
			speed = attacker.speed;
		float fly_time = (spline && speed > 0) ? spline.GetLength() / speed : 0;
		return Mathf.Max(0, m_attacker_count - 1) * spawn_delay + fly_time;
	}
}
