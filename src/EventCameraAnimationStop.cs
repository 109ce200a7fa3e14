/*
 * Asks the camera controller to end its animation, passing end_position_trans as the end position.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraAnimationStop : MonoBehaviour 
{
	public Transform end_position_trans;
	
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		camera_movement.s_instance.StopAnimation( end_position_trans );
	}
}
