/*
 * Keeps a shadow transform under this object each LateUpdate, at the object's X and Z and the
 * fixed height shadow_pos.y. OnSpawn re-enables the component; OnDestroyMy disables it and
 * deactivates the shadow object.
 */
using System;
using UnityEngine;
[Serializable]
public class Shadow : MonoBehaviour  {
	public  Transform shadow = null;
	public  Vector3 shadow_pos = Vector3.zero;
	//---------------------------

	Transform m_transform = null;

	/// <summary>
	/// Scratch vector shared by all instances.
	/// </summary>
	[NonSerialized]
	public static Vector3 s_shadow_pos;
	//-----------------------------
	public virtual void  Awake (){
		m_transform = transform;
	}

	//------------------------------
	public virtual void  OnSpawn (){
		enabled = true;
	}

	//------------------------------
	public virtual void  LateUpdate (){
		if (shadow)
		{
			s_shadow_pos = m_transform.position;
			s_shadow_pos.y = shadow_pos.y;
			shadow.position = s_shadow_pos;
		}
	}

	//------------------------------
	virtual public void  OnDestroyMy (){
	       enabled = false;
           if (shadow)
		       shadow.gameObject.active = false;
	}

	//------------------------------
	public virtual void  Main (){}
}
