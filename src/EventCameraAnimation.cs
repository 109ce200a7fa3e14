/*
 * Holds the settings of a scripted camera animation and, when the event runs, hands itself to the
 * camera_movement instance, which starts the animation from those fields. Start clamps the times
 * and resolves the orientation-specific values once, so the fields read later already match the
 * device orientation.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraAnimation : MonoBehaviour 
{
	public Animation animation_obj;
	public AnimationClip animation_clip;
	public float animation_speed = 1;
	public float animation_start_time = 0;
	public float animation_stop_time = 0;
	public float blend_time_start = 4;
	public float blend_time_end = 4;
	public WrapMode wrap_mode = WrapMode.Default;
	public Vector3 	local_position = Vector3.zero;
	public Vector3 	local_rotation = Vector3.zero;
	public float 	fov = 0;
	public float 	player_cam_offset_y = 0;
	public float 	airplane_roll_degrees = 720;
	public Vector3 	landscape_local_position = Vector3.zero;
	public Vector3 	landscape_local_rotation = Vector3.zero;
	public float 	landscape_fov = 0;
	public float 	landscape_player_cam_offset_y = 0;
	public float	clip_far = 0;
	public float	bullets_speed_ratio = 1;
	public bool		triggers_enabled = false;
	public TriggerAnimationLinker	animation_linker = null;
	public GameObject		on_anim_end = null;
	
	public virtual void Start ()
	{
		if( animation_start_time < 0 )
			animation_start_time = 0;	
		if( animation_stop_time < 0 )
			animation_stop_time = 0;
		
		// A stop time beyond the clip length is reset to zero, the same value as the default.
		if( animation_clip && animation_stop_time > animation_clip.length )
			animation_stop_time = 0;
		
		if( PlatformUtils.IsLandscape() )
		{
			// Landscape values replace the defaults only when they are set. A zero vector or a
			// non-positive fov keeps the default value.
			if( landscape_local_position != Vector3.zero )
				local_position = landscape_local_position;
			if( landscape_local_rotation != Vector3.zero )
				local_rotation = landscape_local_rotation;
			if( landscape_fov > 0 )
				fov = landscape_fov;
			if( landscape_player_cam_offset_y != 0 )
				player_cam_offset_y = landscape_player_cam_offset_y;
		}
		else
		{
			// In portrait, the stored fov is converted by camera_movement.CalcPortraitFov and
			// written back.
			fov = camera_movement.CalcPortraitFov( fov, camera_movement.s_camera );
		}
	}
	
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		if( !animation_clip || !animation_obj )
			return;
		
		StartCoroutine_Auto( camera_movement.s_instance.StartAnimation(this) );
		if( animation_linker )
			StartCoroutine_Auto( animation_linker.CheckTriggersByAnimationCR( animation_obj.transform,true) );
	}
}
