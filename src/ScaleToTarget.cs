/*
 * Stretches this object along its local X axis toward a target: right points at the target and X
 * scale becomes the distance times scale_ratio.
 */
using System;
using UnityEngine;
[Serializable]
public class ScaleToTarget : MonoBehaviour  {
	public  Transform  target = null;
	public  bool  target_player = false;
	public  float  scale_ratio = 0.0054f;

	private Transform m_transform = null;

	private Vector3 m_prev_target_vector = Vector3.zero;
	//------------------------------
	public virtual void  Awake (){
		m_transform = transform;
		if (target_player)
			target = player_controller.s_player_transform;
	}

	//------------------------------
	public virtual void  LateUpdate (){
		if (!target)
			return;

		Vector3 temp_vector = target.position - m_transform.position;

		// Skips work until the offset to the target has changed by at least 0.1 units (0.01
		// squared).
		if ((temp_vector - m_prev_target_vector).sqrMagnitude < 0.01f)
			return;

		m_prev_target_vector = temp_vector;

		m_transform.right = temp_vector.normalized;
		// With the default ratio, a 100-unit distance gives an X scale of 0.54.
		float temp_scale = temp_vector.magnitude * scale_ratio;

		Vector3 temp_scale_vector = m_transform.localScale;
		temp_scale_vector.x = temp_scale;
		m_transform.localScale = temp_scale_vector;
	}

	//------------------------------
	public virtual void  Main (){}
}
