/*
 * When OnDestroyMy is called, fades the Projector on this object from its current material colour
 * to dest_color over lerp_time seconds, then deactivates the object if auto_deactivate is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class ProjectorColor : MonoBehaviour
{
	public Color dest_color = Color.black;
	public float lerp_time = 1.0f;
	public bool auto_deactivate = false;
	
	
	public virtual void  OnDestroyMy (  )
	{
		StartCoroutine( this.ProjectorLerpColor() );
	}
	
	
	public virtual IEnumerator  ProjectorLerpColor (  )
	{
		var projector = (Projector)GetComponent(typeof(Projector));
		if ( projector == null )
		{
			yield break;
		}
		var w_lerp_timer = this.lerp_time;
		var start_color = projector.material.color;
		// Works on a copy so the shared material, and anything else using it, keeps its colour.
		projector.material = new Material(projector.material);
		while(w_lerp_timer > 0)
		{
			projector.material.color = Color.Lerp( this.dest_color,start_color,w_lerp_timer / this.lerp_time);
			w_lerp_timer -= Time.deltaTime;
			yield return null;
		}
		if ( this.auto_deactivate )
		{
			this.gameObject.active = false;
		}
	}
	
	
}
