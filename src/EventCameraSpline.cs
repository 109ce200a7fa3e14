/*
 * When enabled, this drives a SplineControllerEx once. It moves the controller along spline_parent
 * if that is set, and otherwise plays anim_clip on the controller's object. Afterwards it may set
 * static camera and player values. When spline_main_camera is set, the controller is taken from
 * the main camera object, overwriting the inspector value.
 */
using UnityEngine;

[System.Serializable]
public class EventCameraSpline : MonoBehaviour
{
	public float player_cam_offset_y = 0;//если не 0 то апдатим камеру на обьекте с мейнкамерой и front camera игрока
	public SplineControllerEx spline_contr_ex;
	public bool spline_main_camera;
	public Spline spline_parent;
	public AnimationClip anim_clip;
	public bool spline_end_to_default;
	public TriggerAnimationLinker animation_linker;

	public virtual void OnRunEvent()
	{
		if(!enabled) return;
		if(spline_main_camera) spline_contr_ex = camera_movement.s_instance.gameObject.GetComponent(typeof(SplineControllerEx)) as SplineControllerEx;
		if(spline_contr_ex)
		{
			// A spline takes priority, so anim_clip is used only when spline_parent is unset.
			if(spline_parent)
			{
				player_controller.s_instance.ResetPlaneRotation();
				spline_contr_ex.StartSplineEx(spline_parent, Vector3.zero, 0);
			}
			else if(anim_clip)
			{			
				spline_contr_ex.StartAnimation();
				// Removing the earlier anim_1 first lets a repeated run replace the clip under the
				// same name.
				if(spline_contr_ex.gameObject.animation.GetClipCount() != 0) spline_contr_ex.gameObject.animation.RemoveClip("anim_1");
				spline_contr_ex.gameObject.animation.AddClip(anim_clip, "anim_1");
				spline_contr_ex.gameObject.animation.Play("anim_1");
			}
		}
		if(spline_end_to_default) camera_movement.s_spline_end_to_default = true;
		if(player_cam_offset_y != 0) player_controller.s_lerp_end_player_cam_offset_y = player_cam_offset_y;
	}
}
