/*
 * Keeps a separate collider hierarchy, collider_root, at the spot where this object appears on the
 * player's plane as seen from the camera. Awake caches this transform and its parent, looks up the
 * parent's destroyable and hands it to each child of collider_root that has a CameraColliderChild.
 * Each LateUpdate either copies this object's position or projects it onto the plane along a
 * camera ray. Enabling or disabling this component switches the whole collider hierarchy on or off
 * with it.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CameraColliderPlane : MonoBehaviour
{
    /// <summary>
    /// Must be assigned, because Awake, LateUpdate, OnEnable and OnSpawn use it without a null
    /// check.
    /// </summary>
    public Transform collider_root;

    private Transform m_transform;
    private destroyable m_parent_destroyable;
    private Transform m_parent_transform;

    /// <summary>
    /// Scratch values shared by every instance and overwritten on each LateUpdate, so they only
    /// hold the last instance's projection.
    /// </summary>
    [NonSerialized]
    public static Vector3 s_cc_dir;

    [NonSerialized]
    public static Ray s_cc_ray;

    public virtual void Awake()
    {
        this.m_transform = this.transform;
        this.m_parent_transform = this.m_transform.parent;
        // Requires a parent transform. A missing destroyable is passed on to the children as null.
        this.m_parent_destroyable = ((destroyable)(this.m_parent_transform.GetComponent(typeof(destroyable))));
        System.Collections.IEnumerator enumerator = UnityRuntimeServices.GetEnumerator(collider_root);
        while (enumerator.MoveNext()) {
            object item_obj = enumerator.Current;
            Transform item_transform;
            if (!(item_obj is Transform)) item_obj = RuntimeServices.Coerce(item_obj, typeof(Transform));
            item_transform = (Transform)item_obj;
            Transform j = (Transform)item_transform;
            CameraColliderChild camera_collider_child = (CameraColliderChild)(j.GetComponent(typeof(CameraColliderChild)) as CameraColliderChild);
            UnityRuntimeServices.Update(enumerator, j);
            // Children without a CameraColliderChild are skipped.
            if (!(camera_collider_child == null)) camera_collider_child.SetParentDestroyable(this.m_parent_destroyable);
        }
    }
    
    public virtual void LateUpdate()
    {
        // No projection is needed near the player's height. For example, parent y 10.5 and player
        // height 8 give a difference of 2.5, which is under 3, so the colliders sit at this
        // object's position.
        if (Mathf.Abs(this.m_parent_transform.position.y - player_controller.s_player_height) < 3.0F) {
            collider_root.position = this.m_transform.position;
            return;
        }
        s_cc_dir = this.m_transform.position - camera_movement.s_camera_pos;
        s_cc_dir.Normalize();
        s_cc_ray.origin = camera_movement.s_camera_pos;
        s_cc_ray.direction = s_cc_dir;
        float hit_dist = 0.0F;
        // If the ray misses the plane, for example when it is parallel to it, collider_root keeps
        // its previous position.
        if (player_controller.s_player_plane.Raycast(s_cc_ray, out hit_dist)) {
            collider_root.position = s_cc_ray.GetPoint(hit_dist);
        }
    }
    
    public virtual void OnDisable()
    {
        if (!(this.collider_root == null)) collider_root.gameObject.SetActiveRecursively(false);
    }
    
    public virtual void OnEnable()
    {
        collider_root.gameObject.SetActiveRecursively(true);
    }
    
    public virtual void OnDestroyMy()
    {
        // Deactivating the GameObject also runs OnDisable, which hides the collider hierarchy.
        gameObject.active = false;
    }
    
    public virtual void OnSpawn()
    {
        // LateUpdate only moves collider_root, so its rotation is reset here on spawn.
        collider_root.rotation = Quaternion.identity;
    }
    
    public virtual void Main()
    {
    }
}
