/*
 * Offsets this object locally by an amount that builds up with its parent's forward and sideways
 * speed, decays toward zero and is clamped per axis. AudioSourceInfo pairs an audio source with a
 * play time.
 */
using System;
using UnityEngine;
[Serializable]
public class AudioSourceInfo  {
	public  AudioSource audio_source;
	public  float  played_at_time;
}

[Serializable]
public class SpeedPositionOffset : MonoBehaviour  {
	public  float offset_dumping  = 1.0f;
	public  Vector3 axis_weight = new Vector3(0.0f, 0.0f, 1.0f);
	public  Vector3 offset_min = new Vector3(0.0f, 0.0f, 0.0f);
	public  Vector3  offset_max = new Vector3(0.0f, 0.0f, 50.0f);

	Vector3 m_prev_pos = Vector3.zero;
	Vector3 m_offset = Vector3.zero;
	Vector3 m_movement_speed = Vector3.zero;

	Transform m_parent_transform = null;
	Transform m_transform = null;
	//------------------------------
	public virtual void  Start (){
		m_transform = transform;
		// Without a parent, the object's own transform supplies the speed.
		m_parent_transform = (m_transform.parent) ? m_transform.parent : m_transform;
		m_prev_pos = m_parent_transform.position;
	}

	//------------------------------
	public virtual void  LateUpdate (){
		// Skipping a zero delta avoids dividing by zero while paused; the speed blends 80% of the
		// new sample with 20% of the previous value.
		if(Time.deltaTime != 0)
			m_movement_speed = m_movement_speed * 0.2f + 0.8f * (m_parent_transform.position - m_prev_pos) / Time.deltaTime;
		
		m_prev_pos = m_parent_transform.position;
		Vector3 temp_speed = Vector3.zero;

		if(axis_weight.z != 0){
			temp_speed.z = Vector3.Dot(m_parent_transform.forward ,m_movement_speed);
			// Backward motion adds no forward offset; Y speed is never computed, so axis_weight.y
			// has no effect.
			if( temp_speed.z <  0)
				temp_speed.z = 0;
		}

		if(axis_weight.x != 0)
			temp_speed.x = Vector3.Dot(m_parent_transform.right ,m_movement_speed);

		temp_speed.Scale(axis_weight);
		m_offset += temp_speed * Time.deltaTime;

		// At a steady forward speed of 10 with damping 1, the Z offset settles near 10.
		m_offset -= offset_dumping * m_offset * Time.deltaTime;

		m_offset.x = Mathf.Clamp(m_offset.x, offset_min.x, offset_max.x);
		m_offset.y = Mathf.Clamp(m_offset.y, offset_min.y, offset_max.y);
		m_offset.z = Mathf.Clamp(m_offset.z, offset_min.z, offset_max.z);
			
		m_transform.localPosition = m_offset;
	}

	//------------------------------
	public virtual void  Main (){}
}
