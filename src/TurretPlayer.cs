/*
 * Aims a turret at an enemy and switches its weapons on or off. Each LateUpdate picks a random
 * enemy of target_enemy_type when there is no target or the target is inactive, and sends that
 * enemy SetFollowingTurret. A ray from the camera toward the target is intersected with the player
 * plane, and turret_mesh turns smoothly, around the vertical only, toward that point. Shooting
 * stays enabled while any target is held; ResetEnemyPlane forces a new pick on the next frame.
 */
using UnityEngine;

[System.Serializable]
public class TurretPlayer : MonoBehaviour
{
    private weapons active_weapons;
    private Transform m_enemy_plane_trans = null;

	public float smooth = 2.0f;
	public Transform turret_mesh;
    public eActiveEnemyType target_enemy_type = eActiveEnemyType.AET_ENEMY_ALL;

    public virtual void Awake()
    {
        // A weapons component on this object is required, because LateUpdate calls it without a
        // check.
        active_weapons = (weapons)this.gameObject.GetComponent(typeof(weapons));
    }

    public virtual void ResetEnemyPlane()
    {
        m_enemy_plane_trans = null;
    }

    public virtual void LateUpdate()
    {
        // An inactive target is treated like a missing one, and a new one is picked.
        if (m_enemy_plane_trans == null || !m_enemy_plane_trans.gameObject.active)
        {
            Transform enem_trans = globals.s_instance.GetRandomEnemyTransform(target_enemy_type, turret_mesh);

            if (enem_trans != null)
            {
                m_enemy_plane_trans = enem_trans;
                m_enemy_plane_trans.SendMessage("SetFollowingTurret", this.gameObject,
                                                    SendMessageOptions.DontRequireReceiver);
            }
        }
        if (m_enemy_plane_trans != null)
        {
            var ray = new Ray();
            ray.origin = camera_movement.s_camera_pos;
            Vector3 dir = m_enemy_plane_trans.position - ray.origin;
            dir.Normalize();
            ray.direction = dir;

            float rayDistance;

            // The turret aims at the point where the enemy appears on the player plane as seen
            // from the camera. If the ray misses the plane, the rotation stays but shooting is
            // still enabled.
            if (player_controller.s_player_plane.Raycast(ray, out rayDistance))
            {
                Vector3 point = ray.GetPoint(rayDistance);
                
                // Determine the target rotation
                Vector3 target_dir = point - turret_mesh.position;
                // Zeroing y keeps the turret turning around the vertical axis only.
                target_dir.y = 0;
                Quaternion rotation = new Quaternion();
                rotation.SetLookRotation(target_dir);
                // With smooth 2 at 60 frames per second, t is about 0.033, so each frame closes
                // roughly 3% of the remaining angle.
                turret_mesh.rotation = Quaternion.Slerp(turret_mesh.rotation, rotation,
                                                       Time.deltaTime * smooth);            
            }
            active_weapons.EnableShooting(true);
        }
        else
        {
            active_weapons.EnableShooting(false);
        }

    }

}
