/*
 * Moves this vehicle to the point where a ray from the touch position hits the ground, and turns
 * it toward that point relative to a linked model root. Update starts a setup coroutine once time
 * is running, then after a one-second countdown places the linked model root at this transform and
 * activates it. FixedUpdate casts the ray on every physics step.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class VehicleController6 : MonoBehaviour {
	[System.NonSerialized]
	public static int s_ground_layer_mask = 67108864;
	public WheelCollider vehicle_wheel;
	public WheelCollider vehicle_wheel2;
	public WheelCollider vehicle_wheel3;
	public WheelCollider vehicle_wheel4;
	public Transform vehicle_model1;
	public Transform vehicle_model2;
	public bool reverse_enabled;
	public Animation cam_animation;
	public GameObject linked_model_root;
	private float m_vehicle_speed;
	private Vector3 m_vehicle_prev_pos = Vector3.zero;
	private float m_vehicle_backward_time;
	private float cur_velocity;
	private float cur_velocity_x;
	private float cur_velocity_y;
	private float m_wheel_angle;
	private bool first_frame = true;
	private float m_start_delay = 1.0f;

	
	public void Start () {
		
	}

	/// <summary>
	/// Waits three frames, then disables this object unless the plane model index is zero;
	/// otherwise it plays the camera animation and sets camera speed to zero.
	/// </summary>
	public IEnumerator PrepareScene (){
		yield return null;
		yield return null;
		yield return null;

		if(player_controller.s_plane_model_ix != 0){
			gameObject.SetActiveRecursively(false);
		}else{
			camera_movement.s_camera_transform.animation.Play();
			camera_movement.s_speed = 0;
		}

	}

	public void Update () {
		// first_frame ensures the coroutine starts once, on the first frame where time is not
		// paused.
		if( Time.timeScale != 0.0f && first_frame){
			first_frame = false;
			StartCoroutine(PrepareScene());
		}
		
		if(!vehicle_wheel){
			return;
		}

		if(m_start_delay != 0.0f){
			m_start_delay -= Time.deltaTime;
			// Setting the delay to exactly zero stops this countdown block from running again.
			if(m_start_delay <= 0.0001f){
				m_start_delay = 0;
				linked_model_root.transform.position = transform.position;
				linked_model_root.transform.rotation = transform.rotation;
				linked_model_root.SetActiveRecursively(true);
			}
		}
	}
	
	public void FixedUpdate () {
		Vector2 touch_pos = PlatformUtils.GetMovingTouchPos();
		// The ray is cast from 100 pixels above the touch point.
		touch_pos.y += 100;
		
		float input_hrz = Input.GetAxis("Horizontal");
		
			RaycastHit hit;
			Ray ray = camera_movement.s_camera_transform.camera.ScreenPointToRay(touch_pos);
		
			if(Physics.Raycast(ray, out hit, 2000, s_ground_layer_mask+1)){
				// The object's position is set only when the hit object is on layer 26.
				if(hit.transform.gameObject.layer == 26){
					transform.position = hit.point + new Vector3(0,0,0);
					Vector3 destination = hit.point - linked_model_root.transform.position;
					destination.y = 0;
	
					// No turning happens when the target is within sqrt(5), about 2.24 units
					// horizontally; with a 0.02 s step, each Slerp moves 4% toward the target
					// direction.
					if(destination.sqrMagnitude > 5){
						transform.rotation = Quaternion.Slerp( transform.rotation , Quaternion.LookRotation( destination ), 2.0f*Time.deltaTime);
					}
				}
			}
	}
}
