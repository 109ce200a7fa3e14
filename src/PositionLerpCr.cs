/*
 * Moves a target transform toward this component's own position and rotation, or back to the pose
 * the target had at Awake, over anim_length seconds. Both start methods record the target's
 * current pose as the starting point. Each then hands off to one coroutine, which interpolates
 * through shared fields and stops advancing while the player is paused.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PositionLerpCr : MonoBehaviour
{
	public Transform animated_object;
	public float anim_length = 1.0f;
	public bool on_awake = false;
	public bool change_position = true;
	public bool change_rotation = false;
	public bool smooth = false;
	private Vector3 start_pos = Vector3.zero;
	private Vector3 default_start_pos = Vector3.zero;
	private Vector3 end_pos = Vector3.zero;
	private Quaternion start_rot = Quaternion.identity;
	private Quaternion default_start_rot = Quaternion.identity;
	private Quaternion end_rot = Quaternion.identity;
	private float anim_time = 0.0f;
	
	
	public virtual void  Awake (  ){
		if ( animated_object == null )
		{
			return;
		}
		// The pose is recorded once here, so InvertMovement always returns to it rather than to
		// where the last movement started.
		this.default_start_pos = animated_object.position;
		this.default_start_rot = animated_object.rotation;
		this.anim_time = 0.0f;
		if ( this.on_awake )
		{
			StartMovement();
		}
	}
	
	
	public virtual void  StartMovement (  )
	{
		if ( animated_object == null )
		{
			return;
		}
		this.anim_time = 0.0f;
		this.start_pos = animated_object.position;
		this.end_pos = transform.position;
		this.start_rot = animated_object.rotation;
		this.end_rot = transform.rotation;
		StartCoroutine( this.LerpPositionRotationCR() );
	}
	
	
	public virtual void  InvertMovement (  )
	{
		if ( animated_object == null )
		{
			return;
		}
		this.anim_time = 0.0f;
		this.start_pos = animated_object.position;
		this.end_pos = this.default_start_pos;
		this.start_rot = animated_object.rotation;
		this.end_rot = this.default_start_rot;
		StartCoroutine( this.LerpPositionRotationCR() );
	}
	
	
	private IEnumerator  LerpPositionRotationCR (  )
	{
		var t = 0.0f;
		while(this.anim_time < this.anim_length)
		{
			// For example, anim_length 2 and anim_time 0.5 give t 0.25 linearly, or 0.15625 with
			// SmoothStep.
			t = this.smooth ? Mathf.SmoothStep( 0, 1.0f, (this.anim_time / this.anim_length) ) : (this.anim_time / this.anim_length);
			if ( this.change_position )
			{
				animated_object.position = Vector3.Lerp( this.start_pos,this.end_pos,t);
			}
			if ( this.change_rotation )
			{
				animated_object.rotation = Quaternion.Slerp( this.start_rot,this.end_rot,t);
			}
			// While paused, the same t is reapplied every frame, so the object holds still.
			if ( player_controller.s_paused == false )
			{
				this.anim_time += Time.deltaTime;
			}
			yield return null;
		}
		// The loop ends before t reaches 1, so the exact end pose is set here. With anim_length 0
		// or less, this is the only step.
		if ( this.change_position )
		{
			animated_object.position = this.end_pos;
		}
		if ( this.change_rotation )
		{
			animated_object.rotation = this.end_rot;
		}
	}
	
	
}
