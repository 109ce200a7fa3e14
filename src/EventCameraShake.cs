/*
 * Starts a camera shake with shake_info on the camera controller, if one exists.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraShake : MonoBehaviour 
{
	public ShakeInfo shake_info;
		
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		if( camera_movement.s_instance != null )
			camera_movement.s_instance.StartCameraShake( shake_info );
	}
}
