/*
 * Moves the camera to a configured position, rotation and field of view over blend_time when the
 * event runs. It chooses landscape or portrait values on each run and hands the result to
 * camera_movement.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraPosition : MonoBehaviour 
{
	public Vector3 	camera_position 	= Vector3.zero;
	public Vector3 	camera_rotation 	= Vector3.zero;
	public float 	fov					= 0;
	public float	player_cam_offset_y = 0;
	public Vector3 	landscape_camera_position 	= Vector3.zero;
	public Vector3 	landscape_camera_rotation 	= Vector3.zero;
	public float 	landscape_fov = 0;
	public float 	landscape_player_cam_offset_y = 0;
	public float 	blend_time = 4;
	public float	airplane_roll_degrees = 720;
	
	public bool		reset_z_pos = false;
	public bool		move_along_camera_dir = false;
	
	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		
		StartPositionLerp();
	}
	
	public virtual void StartPositionLerp()
	{
		// Working copies leave the serialized fields unchanged, so every run starts again from the
		// configured values.
		Vector3 cam_pos_temp = camera_position;
		Vector3 cam_rot_temp = camera_rotation;
		float	fov_temp = fov;
		float	player_cam_offset_y_temp = player_cam_offset_y;
		if( PlatformUtils.IsLandscape() )
		{
			if( landscape_camera_position != Vector3.zero )
				cam_pos_temp = landscape_camera_position;
			if( landscape_camera_rotation != Vector3.zero )
				cam_rot_temp = landscape_camera_rotation;
			else
				cam_rot_temp.x -= 8;
			if( landscape_fov > 0 )
				fov_temp = landscape_fov;
			if( landscape_player_cam_offset_y != 0 )
				player_cam_offset_y_temp = landscape_player_cam_offset_y;
		}
		else
		{
			fov_temp = camera_movement.CalcPortraitFov( fov_temp, camera_movement.s_camera );
		}
		
		camera_movement.s_instance.StartPositionLerp( cam_pos_temp, cam_rot_temp, fov_temp, player_cam_offset_y_temp, blend_time, reset_z_pos, move_along_camera_dir, airplane_roll_degrees );
	}
}
