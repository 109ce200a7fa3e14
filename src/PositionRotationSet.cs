/*
 * Pins chosen axes of this object's world position and Euler rotation every frame. It runs in
 * LateUpdate so it overrides moves made during Update.
 */
using System;
using UnityEngine;


[Serializable]
public class PositionRotationSet : MonoBehaviour
{
	public Vector3 set_pos = new Vector3(0, 0, 0);
	public Vector3 set_rot = new Vector3(0, 0, 0);
	private Transform m_transform;
	
	
	public virtual void  Start (  )
	{
		this.m_transform = transform;
	}
	
	
	public virtual void  LateUpdate (  )
	{
		// Zero means "leave this axis alone", so an axis cannot be pinned to exactly 0. Each axis
		// is written separately so unpinned axes keep their current values.
		if ( set_pos.x != 0 )
		{
			var pos = this.m_transform.position;
			pos.x = set_pos.x;
			this.m_transform.position = pos;
		}
		if ( set_pos.y != 0 )
		{
			var pos = this.m_transform.position;
			pos.y = set_pos.y;
			this.m_transform.position = pos;
		}
		if ( set_pos.z != 0 )
		{
			var pos = this.m_transform.position;
			pos.z = set_pos.z;
			this.m_transform.position = pos;
		}
		if ( set_rot.x != 0 )
		{
			var rot = this.m_transform.eulerAngles;
			rot.x = set_rot.x;
			this.m_transform.eulerAngles = rot;
		}
		if ( set_rot.y != 0 )
		{
			var rot = this.m_transform.eulerAngles;
			rot.y = set_rot.y;
			this.m_transform.eulerAngles = rot;
		}
		if ( set_rot.z != 0 )
		{
			var rot = this.m_transform.eulerAngles;
			rot.z = set_rot.z;
			this.m_transform.eulerAngles = rot;
		}
	}
	
	
}
