/*
 * On an event, eases camera_movement.s_speed back to camera_movement.s_default_speed over this
 * class's own s_lerp_time, using the same countdown lerp as EventCameraSpeed.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventCameraSpeedRestore : MonoBehaviour
{
    public bool resync_music;
    [System.NonSerialized]public static float s_lerp_time = 2.0f;

    public void OnRunEvent()
    {
        if(!enabled)
            return;

        print("RESTORE_CAMERA_SPEED: " + camera_movement.s_default_speed.ToString());        
        StartCoroutine(SetCameraSpeedCR(camera_movement.s_default_speed));
    }
    
    public IEnumerator SetCameraSpeedCR(float _new_speed)
    {
        // The start speed is read once, when the coroutine begins, so changes to s_speed from
        // elsewhere during the fade are overwritten each frame.
        float start_speed = camera_movement.s_speed;
        float end_speed = _new_speed;
        float lerp_timer = s_lerp_time;
        while(lerp_timer > 0)
        {
            camera_movement.s_speed = Mathf.Lerp(end_speed, start_speed, Mathf.Clamp01(lerp_timer/s_lerp_time));
            lerp_timer -= Time.deltaTime;
            yield return null;
        }
        // The loop's last frame leaves a partial value, so the target is assigned directly once
        // the timer runs out.
        camera_movement.s_speed = _new_speed;
        print("CAMERA_SPEED_RESTORED: " + camera_movement.s_speed.ToString());
    }

}
