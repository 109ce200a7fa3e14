/*
 * Asks the camera controller to blend back to its restored position over blend_time, using
 * position_z and airplane_roll_degrees.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraPositionRestore : MonoBehaviour 
{
	public float 	blend_time = 4;
	public float 	position_z = 0;
	public float	airplane_roll_degrees = 720;
	
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		camera_movement.s_instance.StartPositionRestoreLerp( blend_time, position_z, airplane_roll_degrees );
	}
}
