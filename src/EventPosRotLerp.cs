/*
 * On an event, moves and/or rotates animated_transform from its current pose to
 * pos_rot_transform's pose over anim_length seconds in a coroutine. The lerp can be linear or
 * SmoothStep-eased, and the clock stops while the player is paused.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventPosRotLerp : EventBase 
{
	public Transform animated_transform;
	public Transform pos_rot_transform;
	public float anim_length;
	private float anim_time;
	public bool change_position;
	public bool change_rotation;
	public bool smooth;
	
	private Vector3 start_pos;
	private Vector3 end_pos;
	private Quaternion start_rot;
	private Quaternion end_rot;

	/// <summary>
	/// Defaults are a 1 s animation that changes position only.
	/// </summary>
	public EventPosRotLerp()
	{
		anim_length = 1.0f;
		change_position = true;
		
		start_pos = Vector3.zero;
		end_pos = Vector3.zero;
		start_rot = Quaternion.identity;
		end_rot = Quaternion.identity;
	}

	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;

		if(animated_transform == null || pos_rot_transform == null)
			return;
		
		// Both end poses are captured at trigger time, so moving pos_rot_transform later does not
		// change this run's target.
		anim_time = 0;
		start_pos = animated_transform.position;
		end_pos = pos_rot_transform.position;
		start_rot = animated_transform.rotation;
		end_rot = pos_rot_transform.rotation;
		StartCoroutine(LerpPositionRotationCR());
	}
	
	IEnumerator LerpPositionRotationCR()
	{
		float t = 0;
		while(anim_time < anim_length)
		{
			// SmoothStep eases both ends; at a quarter of the way through, linear t is 0.25 and
			// smoothed t is 0.15625.
			t = (!smooth) ? (anim_time / anim_length) : Mathf.SmoothStep(0f, 1f, (anim_time / anim_length));
			if(change_position)
				animated_transform.position = Vector3.Lerp(start_pos, end_pos, t);
			if(change_rotation)
				animated_transform.rotation = Quaternion.Slerp(start_rot, end_rot, t);
			// While paused, the time stops advancing but the same pose is still applied each
			// frame, so the object holds still.
			if(!player_controller.s_paused)
				anim_time += Time.deltaTime;
			
			yield return null;
		}
		
		// Set the objects in the final position at the end of the event
		if(change_position)
			animated_transform.position = end_pos;
		if(change_rotation)
			animated_transform.rotation = end_rot;
	}

}
