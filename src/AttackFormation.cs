/*
 * Computes where an attacker sits at a given time in a chain of formations, each holding a list of
 * slot transforms and an optional next formation. GetLerpData holds an attacker in its slot for a
 * stay time, blends it to the matching slot of the next formation, then hands the remaining time
 * to that formation recursively. Results go into an AttackFormationData passed in by the caller,
 * whose follow_camera flag picks local instead of world positions. GetLerpMatrix uses one shared
 * static instance of that data, so each call overwrites the previous result.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// follow_camera is read as an input and the other fields are outputs. dir is only written during a
/// blend, so at other times it keeps its last value.
/// </summary>
[Serializable]
public class AttackFormationData
{
	public Vector3 position;
	public Quaternion rotation;
	public bool follow_camera;
	public float airplane_tilt;
	public Vector3 dir;
	
	public AttackFormationData()
	{
		dir = Vector3.zero;
	}
}

[Serializable]
public class AttackFormation : MonoBehaviour
{
	public float stay_time;
	public float blend_time_to_next;
	public float stay_delay_per_attacker;
	public bool random;
	public Transform[] m_pos_list;
	public AttackFormation m_next_formation;
	[NonSerialized]
	public static AttackFormationData s_attack_formation_data = new AttackFormationData();

	public AttackFormation()
	{
		stay_time = 2f;
		blend_time_to_next = 2f;
	}
	
	public virtual Transform GetPosTransform(int _ix)
	{
		// Attacker indices wrap over the slots, so with 3 slots index 4 uses slot 1. An empty list
		// returns null.
		var result = (UnityScript.Lang.Extensions.get_length(m_pos_list) != 0) ? m_pos_list[_ix % UnityScript.Lang.Extensions.get_length(m_pos_list)] : null;
		return result;
	}
	
	public virtual AttackFormation GetNextFormation()
	{
		var result = m_next_formation;
		return result;
	}
	
	public virtual void GetLerpData(int _enemy_ix, float _time, AttackFormationData _attack_data)
	{
		var pos_t = GetPosTransform(_enemy_ix);
		if (m_next_formation == null)
		{
			_attack_data.position = !_attack_data.follow_camera ? pos_t.position : pos_t.localPosition;
			_attack_data.rotation = pos_t.rotation;
			_attack_data.airplane_tilt = 0;
		}
		else
		{
			// Each slot waits stay_delay_per_attacker longer than the one before. With stay 2,
			// delay 0.5 and 4 slots, attacker 6 is in slot 2 and stays 3 seconds.
			var stay_lerp_time = Mathf.Max(0, stay_time + stay_delay_per_attacker * (_enemy_ix % UnityScript.Lang.Extensions.get_length(m_pos_list)));
			if (_time < stay_lerp_time)
			{
				_attack_data.position = !_attack_data.follow_camera ? pos_t.position : pos_t.localPosition;
				_attack_data.rotation = pos_t.rotation;
				_attack_data.airplane_tilt = 0;
			}
			else
			{
				// The blend lasts at least 0.1 seconds, which also keeps the divisions below away
				// from zero.
				var half_blend_time_to_next = Mathf.Max(0.1f, blend_time_to_next);
				if (_time > (stay_lerp_time + half_blend_time_to_next))
				{
					// The next formation's clock subtracts the base stay_time, not the
					// per-attacker stay. With stay 2, delay 1 and blend 2, slot 1 stays 3 seconds,
					// and at time 6 the next formation is given time 2.
					m_next_formation.GetLerpData(_enemy_ix, Mathf.Max(0, _time - stay_time - half_blend_time_to_next), _attack_data);
				}
				else
				{
					var next_pos_t = m_next_formation.GetPosTransform(_enemy_ix);
					// Eased fraction of the blend elapsed; the rotation uses this value before
					// lerp_factor is reused for tilt.
					var lerp_factor = Mathf.SmoothStep(0, 1f, Mathf.Clamp01((_time - stay_lerp_time) / half_blend_time_to_next));
					if (_attack_data.follow_camera)
					{
						_attack_data.position = Vector3.Lerp(pos_t.localPosition, next_pos_t.localPosition, lerp_factor);
						_attack_data.dir = next_pos_t.localPosition - pos_t.localPosition;
					}
					else
					{
						_attack_data.position = Vector3.Lerp(pos_t.position, next_pos_t.position, lerp_factor);
						_attack_data.dir = next_pos_t.position - pos_t.position;
					}
					_attack_data.rotation = Quaternion.Slerp(pos_t.rotation, next_pos_t.rotation, lerp_factor);
					if (!(_attack_data.dir.sqrMagnitude <= 0))
					{
						lerp_factor = Mathf.PingPong(Mathf.Clamp01((_time - stay_lerp_time) / half_blend_time_to_next) * 2f, 1f);
						// Tilt rises to its peak halfway through the blend and falls back to zero,
						// because PingPong of twice the blend fraction reaches 1 at the midpoint.
						// The peak is 2·distance/blend capped at 60, so 30 units over 2 seconds
						// peaks at 30.
						_attack_data.airplane_tilt = Mathf.Min(2f * _attack_data.dir.magnitude / half_blend_time_to_next, 60f) * Mathf.SmoothStep(0, 1f, lerp_factor);
						_attack_data.dir.Normalize();
					}
					else
					{
						_attack_data.airplane_tilt = 0;
					}
				}
			}
		}
	}
	
	public virtual Matrix4x4 GetLerpMatrix(int _enemy_ix, float _time)
	{
		GetLerpData(_enemy_ix, _time, s_attack_formation_data);
		// Scale is always one.
		return Matrix4x4.TRS(s_attack_formation_data.position, s_attack_formation_data.rotation, Vector3.@one);
	}

	public virtual void Main()
	{
	}
}
