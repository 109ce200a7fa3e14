/*
 * Turns the object toward a target, or toward the player when target_player is set, on every
 * frame. A nonzero smooth slerps toward a rotation that looks along the flattened direction at a
 * rate of smooth * deltaTime. With smooth zero it snaps forward, flattened unless axis_xyz is 0.
 * m_alive is set once in Start and cleared by OnDestroyMy.
 */
using System;
using UnityEngine;

[Serializable]
public class LookAtTargetMy : MonoBehaviour {
	public float smooth = 1;
	public int axis_xyz;
	public Transform target_transform = null;
	public bool target_player;
	
	private bool			m_alive;
	private Vector3			m_rot_axis;
	private Transform		m_transform;
		
	public virtual	void	Start() {
		if( target_player )	target_transform = player_controller.s_player_transform;
		m_alive		= target_transform != null;
		
		if( axis_xyz == 0 )			m_rot_axis = Vector3.right;
		else if( axis_xyz == 1 )	m_rot_axis = Vector3.up;
		else						m_rot_axis = Vector3.forward;
		
		m_transform = transform;
	}
	
	public virtual	void	Update() {
		if( ! m_alive )	return;
		Vector3	w_target_dir = target_transform.position - m_transform.position;
	    if (smooth != 0 ) {
			// Dropping the height difference limits the turn to yaw.
			w_target_dir.y	= 0;
			Quaternion	w_target_rot = new Quaternion();
			w_target_rot.SetLookRotation( w_target_dir.normalized );
			// Smoothly turn to forward
			m_transform.rotation = Quaternion.Slerp (m_transform.rotation, w_target_rot, Time.deltaTime * smooth);
	    } 
		else if( axis_xyz != 0 ) {
			w_target_dir.y	= 0;
			m_transform.forward = w_target_dir.normalized;
		}
		else
			m_transform.forward = w_target_dir.normalized;
	}

	public	virtual	void	StopRotation( GameObject _sender ){
		if( ! m_alive )	return;
	}	
	
	public	virtual	void	StopRotationNull(){
		if( ! m_alive )	return;
	}
	

	public virtual	void	OnDestroyMy(){
		// Stops all later updates, so a destroyed target is no longer read.
		m_alive	= false;
	}
}
