/*
 * Steers an AI plane forward along world z at a fixed speed while sliding sideways toward
 * enemy_plane's x position, banking in proportion to its lateral speed. Lateral speed accelerates
 * toward the target, is clamped, and decays every frame. Sideways movement pauses when the target
 * is just ahead. Movement stops after OnDestroyMy and resumes on OnSpawn, and an optional shadow
 * transform follows the root.
 */
using UnityEngine;

[System.Serializable]
public class ai_controller : MonoBehaviour
{
    public float speed;
    public float smooth;
    public float tiltAngle;
    public float max_move_speed;
    public float acceleration;
    public GameObject particle_explosion;
    public GameObject enemy_plane;
    public Transform shadow;
    public Vector3 shadow_offset;
    private Vector3 moveDirection;
    private Vector3 move_speed;
    private float roll;
    private Vector3 start_position;
    private bool alive;
    private weapons active_weapons;

    public ai_controller()
    {
        speed = 6f;
        smooth = 2f;
        tiltAngle = 30f;
        max_move_speed = 20f;
        acceleration = 20f;
        shadow_offset = Vector3.zero;
        moveDirection = Vector3.zero;
        move_speed = Vector3.zero;
        start_position = Vector3.zero;
    }

    public virtual void Awake()
    {
        start_position = transform.position;
        active_weapons = gameObject.GetComponent(typeof(weapons)) as weapons;
        alive = true;
    }

    public virtual void OnSpawn()
    {
        alive = true;
        moveDirection.x = 0;
        move_speed.x = 0;
    }

    public virtual void OnCollisionEnter(Collision collisionInfo)
    {
    }

    public virtual void Update()
    {
        if (!alive || Time.deltaTime == 0) return;
        if (!enemy_plane) print("FATAL: NO ENEMY"); else {
        Vector3 start = enemy_plane.transform.position - transform.position;
        // Within 0.5 units no acceleration is added, and the offset is capped at ±40 before it is
        // scaled by acceleration.
        if (Mathf.Abs(start.x) > 0.5f)
            move_speed.x = Mathf.Clamp(move_speed.x + (Mathf.Clamp(start.x, -40f, 40f)) * acceleration * Time.deltaTime, -max_move_speed, max_move_speed);
        // Damping removes 5·deltaTime of the speed each frame, about 8% per frame at 60 fps.
        move_speed.x = move_speed.x - move_speed.x * 5f * Time.deltaTime;
        moveDirection.x = move_speed.x * Time.deltaTime;
        // Sideways motion is suppressed while the enemy is between 1 and 15 units ahead in z.
        if (Mathf.Abs(start.z) < 15f && start.z > 1f) moveDirection.x = 0;
        // Roll reaches tiltAngle at full lateral speed; for example, a speed of 10 out of 20 gives
        // 15 degrees.
        roll = tiltAngle * move_speed.x / max_move_speed;
        float pitch = 0 * tiltAngle;
        Quaternion target = Quaternion.Euler(pitch, transform.eulerAngles.y, roll);
        transform.rotation = Quaternion.Slerp(transform.rotation, target, Time.deltaTime * smooth);
        transform.position = transform.position + new Vector3(moveDirection.x, 0, speed * Time.deltaTime);
        if (shadow)
        {
            shadow.eulerAngles = new Vector3(0, transform.root.eulerAngles.y + 180, -transform.root.eulerAngles.z);
            shadow.position = transform.root.position + shadow_offset;
        }
        } // end else
    }

    public virtual void OnDestroyMy()
    {
        alive = false;
    }

    public virtual void Main() { }
}
