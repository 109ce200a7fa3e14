/*
 * Eases the camera controller's light distance to a new value over lerp_time when the event runs,
 * using a coroutine.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventCameraShadowDistance : MonoBehaviour 
{
	public float 	shadow_distance_z = 0;
	public float 	landscape_shadow_distance_z = 0;
	public float 	lerp_time = 4;
	
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		if( camera_movement.s_instance != null )
			StartCoroutine_Auto( StartPositionLerpCR() );
	}
	
	public virtual IEnumerator StartPositionLerpCR()
	{
		float new_shadow_distance_z = PlatformUtils.IsLandscape() && landscape_shadow_distance_z != 0 ? landscape_shadow_distance_z : shadow_distance_z;
		
		// Zero or negative targets leave the distance untouched.
		if( new_shadow_distance_z > 0 )
		{
			float start_shadow_distance = camera_movement.s_instance.lights_camera_dist_z;
			
			float _timer = lerp_time;
			while( _timer > 0 )
			{
				_timer = Mathf.Max( 0, _timer - Time.deltaTime );
				// The timer counts down and is clamped at zero, so the last frame lands exactly on
				// the target. SmoothStep makes the change start and end slowly.
				camera_movement.s_instance.lights_camera_dist_z = Mathf.Lerp(new_shadow_distance_z, start_shadow_distance, Mathf.SmoothStep(0, 1, _timer / lerp_time));
				yield return null;
			}
		}
	}
}
