/*
 * Rotates animated_object from one stored rotation to another over anim_length seconds with
 * smooth-step easing, then deactivates its own GameObject. Start captures the object's initial
 * rotation; StartMovement turns from it toward this component's own transform rotation, and
 * InvertMovement turns back.
 */
using System;
using UnityEngine;
[Serializable]
public class RotationSlerp : MonoBehaviour  {
	public  Transform animated_object;
	public  float  anim_length = 1.0f;
	//------------------------------
	Quaternion  default_start_rot = Quaternion.identity;
	Quaternion  start_rot = Quaternion.identity;
	Quaternion  end_rot = Quaternion.identity;
	float  anim_time = 0;
	//------------------------------
	public virtual void  Start (){
		if(animated_object){
			default_start_rot = animated_object.rotation;
			StartMovement();
		}
		anim_time = 0;
	}

	//------------------------------
	public virtual void  Update (){
		// Once finished, reactivating the object deactivates it again on the first frame unless
		// StartMovement or InvertMovement has reset anim_time.
		if(anim_time >= anim_length) {
			gameObject.active = false;
			return;
		}
	
		animated_object.rotation = Quaternion.Slerp(start_rot, end_rot, Mathf.SmoothStep(0, 1, anim_time/anim_length));
		anim_time += Time.deltaTime;
	}

	//------------------------------
	public virtual void  StartMovement (){
		anim_time = 0;
		start_rot = default_start_rot;
		end_rot = transform.rotation;
	}
	//------------------------------
	public virtual void  InvertMovement (){
		anim_time = 0;
		end_rot = default_start_rot;
		start_rot = transform.rotation;
	}
	//------------------------------
	public virtual void  Main (){}
}
