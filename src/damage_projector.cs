/*
 * Maps points onto the player's plane as seen from the camera. Each function casts a ray from
 * camera_movement.s_camera_pos through a point and, if it meets player_controller.s_player_plane,
 * replaces the point with the intersection; a miss leaves the point unchanged. DamageProjectLine
 * projects both ends of a DamageProjectorInfo. DamageProjectRaycast also runs a physics raycast
 * along the projected segment into raycast_hit. DamageProjectPoint returns one projected point.
 * All of them share the static s_dp_ray.
 */
using System;
using UnityEngine;

[Serializable]
public class DamageProjectorInfo
{
    /// <summary>
    /// The endpoints are overwritten in place with their projections. line_length and raycast_hit
    /// are filled only by DamageProjectRaycast.
    /// </summary>
    public Vector3 start_pos;
    public Vector3 end_pos;
    public float line_length;
    public RaycastHit raycast_hit;
}

[Serializable]
public class DamageProjector : MonoBehaviour
{
    [NonSerialized]
    private static Ray s_dp_ray;

    public static bool DamageProjectRaycast(DamageProjectorInfo _dp_info, LayerMask _collision_mask)
    {
        Vector3 dir = _dp_info.start_pos - camera_movement.s_camera_pos;
        dir.Normalize();
        s_dp_ray.origin = camera_movement.s_camera_pos;
        s_dp_ray.direction = dir;
        float hit_dist = 0.0F;
        if (player_controller.s_player_plane.Raycast(s_dp_ray, out hit_dist)) {
            _dp_info.start_pos = s_dp_ray.GetPoint(hit_dist);
        }
        dir = _dp_info.end_pos - camera_movement.s_camera_pos;
        dir.Normalize();
        s_dp_ray.origin = camera_movement.s_camera_pos;
        s_dp_ray.direction = dir;
        if (player_controller.s_player_plane.Raycast(s_dp_ray, out hit_dist)) {
            _dp_info.end_pos = s_dp_ray.GetPoint(hit_dist);
        }
        Vector3 vdir = default(Vector3);
        vdir = _dp_info.end_pos - _dp_info.start_pos;
        // Length is measured after projection. For example, projected ends (0,0,0) and (3,0,4)
        // give 5, and the physics ray is limited to 5 units and the collision mask.
        _dp_info.line_length = vdir.magnitude;
        vdir.Normalize();
        return Physics.Raycast(_dp_info.start_pos, vdir, out _dp_info.raycast_hit, _dp_info.line_length, _collision_mask);        
    }
    
    public static void DamageProjectLine(DamageProjectorInfo _dp_info)
    {
        Vector3 dir = _dp_info.start_pos - camera_movement.s_camera_pos;
        dir.Normalize();
        s_dp_ray.origin = camera_movement.s_camera_pos;
        s_dp_ray.direction = dir;
        float hit_dist = 0.0F;
        if (player_controller.s_player_plane.Raycast(s_dp_ray, out hit_dist)) {
            _dp_info.start_pos = s_dp_ray.GetPoint(hit_dist);
        }
        dir = _dp_info.end_pos - camera_movement.s_camera_pos;
        dir.Normalize();
        s_dp_ray.origin = camera_movement.s_camera_pos;
        s_dp_ray.direction = dir;
        if (player_controller.s_player_plane.Raycast(s_dp_ray, out hit_dist)) {
            _dp_info.end_pos = s_dp_ray.GetPoint(hit_dist);
        }
    }

    public static Vector3 DamageProjectPoint(Vector3 _pos)
    {
        s_dp_ray.origin = camera_movement.s_camera_pos;
        s_dp_ray.direction = _pos - camera_movement.s_camera_pos;
        s_dp_ray.direction.Normalize();
        float hit_dist = 0.0F;
        if (player_controller.s_player_plane.Raycast(s_dp_ray, out hit_dist)) {
            _pos = s_dp_ray.GetPoint(hit_dist);
        }
        // Returned unchanged when the ray misses the plane.
        return _pos;
    }
    
    public virtual void Main()
    {
    }	
}
