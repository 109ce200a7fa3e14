/*
 * Pairs a pooled enemy with its child object and the child's spline, AI and destroyable
 * components, and forwards the setup and per-frame calls to them. Awake caches those components
 * and asks EnemyManager to create an array of enemy_cnt entries for this enemy type. Each pooled
 * copy holds a slot index and its array, both given through setters. DeactivateEnemy gives the
 * slot back to the manager, freezes or removes the child's rigidbody and hides the object.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class EnemyInfo : MonoBehaviour {
	/// <summary>
	/// Zero skips the array request in Awake, and so does a missing child_obj.
	/// </summary>
	public int enemy_cnt = 10;
	public eEnemyType enemy_type = eEnemyType.NONE;
	public GameObject camera_collider_obj;
	public GameObject child_obj;
	public bool dynamic_spawn;
	
	[HideInInspector]
	public SplineControllerEx m_spline_controller;
	[HideInInspector]
	public Transform m_root_transform;
	[HideInInspector]
	public Animation m_child_animation;
	[HideInInspector]
	public destroyable m_child_destroyable;
	[HideInInspector]
	public ai_controller_spline m_ai_controller_spline;
	/// <summary>
	/// -1 means no slot. DeactivateEnemy notifies the manager only when this is not -1, then resets
	/// it, so a repeated call does not release the slot twice.
	/// </summary>
	int m_enemy_ix = -1;
	EnemyArray m_enemy_array;
	[HideInInspector]
	public bool m_permanent_rigid_body;
	
	public virtual void Awake() {
		// Awake does nothing while EnemyManager.s_creating_instances is set, so objects created
		// during that time neither cache components nor request another array.
		if ((!EnemyManager.s_creating_instances) && child_obj && (enemy_cnt != 0)) {
			m_spline_controller = (SplineControllerEx)child_obj.GetComponent(typeof(SplineControllerEx));
			m_ai_controller_spline = (ai_controller_spline)child_obj.GetComponent(typeof(ai_controller_spline));
			// Records whether the child started with a rigidbody. DeactivateEnemy uses this to
			// decide whether to keep and freeze it or destroy it.
			m_permanent_rigid_body = (child_obj.rigidbody != null);
			m_root_transform = transform.root;
			m_child_animation = child_obj.animation;
			m_child_destroyable = (destroyable)child_obj.GetComponent(typeof(destroyable));
			EnemyManager.GetInstance().CreateEnemyArray(enemy_cnt,this,enemy_type);
		}
	}
	
	public virtual void PrefabInit() {
		if (m_ai_controller_spline) {
			m_ai_controller_spline.PrefabInit();
		}
		if (m_child_destroyable) {
			m_child_destroyable.PrefabInit();
		}
	}
	
	public virtual void InternalInit() {
		if (m_ai_controller_spline) {
			m_ai_controller_spline.InternalInit();
		}
	}

	public virtual void LateUpdateInternal() {
		if (m_spline_controller) {
			m_spline_controller.UpdateInternal();
		}
		if (m_ai_controller_spline) {
			m_ai_controller_spline.LateUpdateInternal();
		}
	}

	public virtual void SetEnemyIx(object _enemy_ix) {
		// Boo's runtime unboxing turns the boxed argument into an int.
		m_enemy_ix = RuntimeServices.UnboxInt32(_enemy_ix);
	}

	public virtual void DeactivateEnemy() {
		if (m_ai_controller_spline) {
			m_ai_controller_spline.RemoveFromEnemyList();
		}
		if (m_enemy_ix != -1) {
			EnemyManager.GetInstance().DeactivateEnemy(m_enemy_ix);
			m_enemy_ix = -1;
		}
		Rigidbody child_obj_rigidbody = child_obj ? child_obj.rigidbody : null;
		if (child_obj_rigidbody) {
			// A rigidbody the child started with is kept but made kinematic, with gravity and
			// interpolation off. One added later is destroyed.
			if (m_permanent_rigid_body) {
				child_obj_rigidbody.isKinematic = true;
				child_obj_rigidbody.useGravity = false;
				child_obj_rigidbody.interpolation = RigidbodyInterpolation.None;
			} else {
				Destroy(child_obj_rigidbody);
			}
		}
		this.gameObject.SetActive(false);
	}
	
	public virtual void SetEnemyArray(EnemyArray _enemy_array) {
		m_enemy_array = _enemy_array;
	}
	
	public virtual EnemyInfo SpawnEnemy() {
		EnemyInfo enemy_info = null;
		// Needs SetEnemyArray to have been called first. A null result is returned without
		// activation.
		enemy_info = m_enemy_array.SpawnEnemy(Vector3.zero, Quaternion.identity);
		if (enemy_info) {
			enemy_info.gameObject.SetActive(true);
		}
		return enemy_info;
	}
	
	public virtual void IncrementKilledCounter() {
		Stats.StatsEnemyKilled(enemy_type);
	}
	
	public virtual bool IsAirplane() {
		destroyable child_obj_destroyable = m_child_destroyable;
		return (child_obj_destroyable ? m_child_destroyable.is_plane : false);
	}
	
	public virtual eEnemyType GetEnemyType() {
		return enemy_type;
	}

	public virtual object IsFriend() {
		GameObject child_obj1 = this.child_obj;
		// When child_obj is set, returns a boxed bool telling whether its layer is 10. Otherwise
		// returns the child reference itself.
		return ((child_obj1 ? (object)(child_obj.layer == 10) : child_obj1));
	}
}
