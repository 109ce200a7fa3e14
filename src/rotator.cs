/*
 * Spins a transform around one local axis at a speed given in turns per second. A random start
 * angle, speed and direction can be set on each enable, and a stop call can arm a gradual
 * slow-down. Init runs once through OnEnable and fixes the target and axis. OnEnable then resets
 * the per-enable speed, Update applies the spin every frame, and the stop methods only arm the
 * decay that Update carries out.
 */
using System;
using UnityEngine;

[Serializable]
public class rotator : MonoBehaviour
{
	public float rot_speed = 1.0f;
	public Transform rot_object;
	public RotationAxis axis_front_right_up = RotationAxis.Front;
	public bool on_enable_reset_rot = false;
	public bool randomize_start_rot;
	public float randomize_start_speed_percentage;
	public bool randomize_start_rot_dir;
	
	bool m_alive = false;
	Vector3 m_rot_axis = Vector3.forward;
	float m_rot_speed;
	float m_rot_acc;
	bool m_initialized = false;
	Quaternion m_start_rot = Quaternion.identity;


	// MonoBehaviour: OnEnable()
	public virtual void Init()
	{
	// The guard means the start rotation is captured only on the first enable; every later enable
	// with on_enable_reset_rot restores that same rotation.
	if (m_initialized) return;
	m_initialized = true;
	
	if (!rot_object)
		rot_object = gameObject.transform;

	// setup rotation axis
	if (axis_front_right_up == RotationAxis.Front)
		m_rot_axis = Vector3.forward;
	else if (axis_front_right_up == RotationAxis.Right)
		m_rot_axis = Vector3.right;
	else if (axis_front_right_up == RotationAxis.Up)
		m_rot_axis = Vector3.up;
		
	if (on_enable_reset_rot)
		m_start_rot = rot_object.localRotation;
	}

	public virtual void OnEnable()
	{
	Init();

	m_alive = true;
	
	if (on_enable_reset_rot)
		rot_object.localRotation = m_start_rot;
		
	if (randomize_start_rot)
		rot_object.Rotate(m_rot_axis * UnityEngine.Random.Range(0, 360f));

	m_rot_speed = rot_speed;
	m_rot_acc = 0;
	
	// randomize start speed
	if (randomize_start_speed_percentage != 0)
		m_rot_speed *= 0.01f * UnityEngine.Random.Range(100f
			- randomize_start_speed_percentage, 100f + randomize_start_speed_percentage);
	
	// Integer Range(0, 2) yields 0 or 1, so the direction flips half the time.
	if (randomize_start_rot_dir && UnityEngine.Random.Range(0, 2) > 0)
	 m_rot_speed = -m_rot_speed;
	}

	public virtual void Update()
	{
	if (!m_alive || !rot_object)
		return;

	// Any nonzero m_rot_acc only switches decay on; speed loses its own value times deltaTime,
	// about 1% per frame at 100 fps.
	if (m_rot_acc != 0)
		m_rot_speed -= m_rot_speed * Time.deltaTime;
			
	// rotation
	rot_object.Rotate(m_rot_axis * (360.0f * m_rot_speed * Time.deltaTime));
	}

	public virtual void StopRotation(GameObject _sender)
	{
	if (!m_alive || _sender != rot_object.gameObject)
		return;

	// slow down rotation
	m_rot_acc = -0.005f;
	}

	public virtual void StopRotationNull()
	{
	if (m_alive)
		m_rot_acc = -m_rot_speed * 0.005f;
	}

	public virtual void OnDestroyMy()
	{
	if (m_alive)
	{
		m_rot_acc = -m_rot_speed * 0.005f;

		// rigidbody present, stop rotation
		if (rot_object && rot_object.GetComponent<Rigidbody>())
			m_alive = false;
	}
	}
}
