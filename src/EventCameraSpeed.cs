/*
 * On an event, eases the shared static camera_movement.s_speed from its current value to
 * camera_speed over s_lerp_time seconds in a coroutine, then sets the exact target.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventCameraSpeed : MonoBehaviour
{
    public float camera_speed;
    [System.NonSerialized]public static float s_lerp_time = 2.0f;

    public void OnRunEvent()
    {
        if(!enabled)
            return;

        print("SET_CAMERA_SPEED: " + camera_speed.ToString());        
        StartCoroutine(SetCameraSpeedCR(camera_speed));
    }
    
    public IEnumerator SetCameraSpeedCR(float _new_speed)
    {
        float start_speed = camera_movement.s_speed;
        float end_speed = _new_speed;
        float lerp_timer = s_lerp_time;
        while(lerp_timer > 0)
        {
            // The timer counts down, so Lerp(end, start, timer/s_lerp_time) moves from start
            // toward end; with s_lerp_time 2 and 0.5 s left, the speed is 75% of the way to the
            // target.
            camera_movement.s_speed = Mathf.Lerp(end_speed, start_speed, Mathf.Clamp01(lerp_timer/s_lerp_time));
            lerp_timer -= Time.deltaTime;
            yield return null;
        }
        camera_movement.s_speed = _new_speed;
        print("CAMERA_SPEED: " + camera_movement.s_speed.ToString());
    }

}
