using System;
using UnityEngine;

/// <summary>
/// Moves its object along a Spline at speed units a second, facing the way it flies. A pooled
/// enemy is moved by its EnemyInfo (EnemyManager.LateUpdateInternalAll) and the camera's
/// controller by camera_movement; any other controller moves itself each frame. The velocity and
/// the turn rate of the last move are kept for the physics of a destroyed object.
/// </summary>
[Serializable]
public class SplineControllerEx : MonoBehaviour
{
	public float speed = 20.0f;
	public float turn_smooth = 10.0f;
	/// <summary>
	/// Downward pull on a falling wreck, in units a second squared.
	/// </summary>
	public float fall_gravity = 30.0f;

	[HideInInspector]
	public EnemyInfo m_enemy_info;

	private Transform m_transform;
	private Spline m_spline;
	private Vector3 m_offset = Vector3.zero;
	private float m_dist;
	private bool m_running;
	private bool m_finished;
	private bool m_falling;
	private bool m_animated;
	private Vector3 m_prev_pos;
	private Quaternion m_prev_rot;
	private bool m_has_prev;
	private Vector3 m_speed_vector = Vector3.zero;
	private Vector3 m_rotation_speed = Vector3.zero;

	public virtual void Awake()
	{
		m_transform = transform;
		// A controller under an enemy root belongs to that EnemyInfo's pool.
		if (!m_enemy_info)
		{
			EnemyInfo root_info = (EnemyInfo)m_transform.root.GetComponent(typeof(EnemyInfo));
			if (root_info && root_info.child_obj == gameObject)
				m_enemy_info = root_info;
		}
	}

	/// <summary>
	/// Starts at control point _start_ix of _spline; _offset is added in the path's own frame (x to
	/// the right of the flight direction, y up, z along it).
	/// </summary>
	public virtual void StartSplineEx(Spline _spline, Vector3 _offset, int _start_ix)
	{
		if (m_transform == null)
			m_transform = transform;
		m_spline = _spline;
		m_offset = _offset;
		m_finished = false;
		m_falling = false;
		m_animated = false;
		m_has_prev = false;
		m_speed_vector = Vector3.zero;
		m_rotation_speed = Vector3.zero;
		if (m_spline == null)
		{
			m_running = false;
			return;
		}
		m_running = true;
		m_dist = m_spline.GetPointDistance(_start_ix);
		PlaceOnSpline(true);
	}

	/// <summary>
	/// The object is moved by an animation from now on; only its velocity is still followed.
	/// </summary>
	public virtual void StartAnimation()
	{
		m_running = false;
		m_falling = false;
		m_animated = true;
		m_finished = false;
		m_has_prev = false;
	}

	public virtual void StopSpline()
	{
		m_running = false;
		m_animated = false;
	}

	public virtual void UpdateInternal()
	{
		if (m_transform == null)
			m_transform = transform;
		float dt = Time.deltaTime;
		if (dt <= 0)
			return;
		if (m_running)
		{
			m_dist += speed * dt;
			if (m_spline.IsEnd(m_dist))
			{
				m_dist = m_spline.GetLength();
				m_running = false;
				m_finished = true;
			}
			PlaceOnSpline(false);
			if (m_finished)
				SendMessage("OnSplineEnd", SendMessageOptions.DontRequireReceiver);
		}
		else if (m_falling)
		{
			// The wreck keeps its speed, drops and noses down along its flight.
			m_speed_vector.y -= fall_gravity * dt;
			m_transform.position = m_transform.position + m_speed_vector * dt;
			if (m_speed_vector.sqrMagnitude > 0.01f)
				m_transform.rotation = Quaternion.Slerp(m_transform.rotation, Quaternion.LookRotation(m_speed_vector), dt * 2.0f);
			m_transform.Rotate(Vector3.forward, m_rotation_speed.z * dt);
		}
		TrackMotion(dt);
	}

	/// <summary>
	/// Velocity and turn rate from the pose change since the last call.
	/// </summary>
	private void TrackMotion(float _dt)
	{
		if (m_falling)
		{
			m_prev_pos = m_transform.position;
			m_prev_rot = m_transform.rotation;
			m_has_prev = true;
			return;
		}
		if (m_has_prev)
		{
			m_speed_vector = (m_transform.position - m_prev_pos) / _dt;
			Vector3 prev_euler = m_prev_rot.eulerAngles;
			Vector3 cur_euler = m_transform.rotation.eulerAngles;
			m_rotation_speed = new Vector3(Mathf.LerpAngle(0, cur_euler.x - prev_euler.x, 1.0f), Mathf.LerpAngle(0, cur_euler.y - prev_euler.y, 1.0f), Mathf.LerpAngle(0, cur_euler.z - prev_euler.z, 1.0f)) / _dt;
		}
		m_prev_pos = m_transform.position;
		m_prev_rot = m_transform.rotation;
		m_has_prev = true;
	}

	private void PlaceOnSpline(bool _snap)
	{
		Vector3 dir = m_spline.GetDirection(m_dist);
		Vector3 right = Vector3.Cross(Vector3.up, dir);
		if (right.sqrMagnitude < 0.0001f)
			right = m_spline.transform.right;
		right.Normalize();
		Vector3 up = Vector3.Cross(dir, right);
		m_transform.position = m_spline.GetPosition(m_dist) + right * m_offset.x + up * m_offset.y + dir * m_offset.z;
		Quaternion target = Quaternion.LookRotation(dir);
		m_transform.rotation = (_snap || turn_smooth <= 0) ? target : Quaternion.Slerp(m_transform.rotation, target, Mathf.Clamp01(Time.deltaTime * turn_smooth));
	}

	/// <summary>
	/// Leaves the path; the object is handed to physics (destroyable adds the rigidbody).
	/// </summary>
	public virtual void DoDestructPhysical()
	{
		m_running = false;
		m_animated = false;
	}

	/// <summary>
	/// Leaves the path and falls with the speed it had, for a plane shot down in the air.
	/// </summary>
	public virtual void StartFalling(float _roll_speed)
	{
		m_running = false;
		m_animated = false;
		m_falling = true;
		m_rotation_speed.z = _roll_speed;
	}

	public virtual bool IsRunning()
	{
		return m_running;
	}

	public virtual bool IsAnimated()
	{
		return m_animated;
	}

	public virtual bool IsFinished()
	{
		return m_finished;
	}

	public virtual Spline GetSpline()
	{
		return m_spline;
	}

	public virtual float GetDistance()
	{
		return m_dist;
	}

	public virtual Vector3 GetSpeedVector()
	{
		return m_speed_vector;
	}

	/// <summary>
	/// Degrees a second about x, y and z.
	/// </summary>
	public virtual Vector3 GetRotationSpeed()
	{
		return m_rotation_speed;
	}

	public virtual void Update()
	{
		// Pooled enemies and the camera's controller are moved by their owners.
		if (m_enemy_info)
			return;
		if (camera_movement.s_instance && camera_movement.s_instance.gameObject == gameObject)
			return;
		if (m_running || m_falling || m_animated)
			UpdateInternal();
	}
}
