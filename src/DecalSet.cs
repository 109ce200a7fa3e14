/*
 * Places hit decals and hit explosions on surfaces, choosing an entry from decal_list by the
 * surface's layer and a decal type. Awake registers s_instance and replaces each entry's explosion
 * with a created instance. DecalCast handles a raycast hit. It probes four points around the hit
 * to test whether the surface is flat enough, and on layer 16 can switch to a corner or roof
 * decal. It then creates the decal through CreateDecal and parents it to the hit object. When that
 * object links through ObjectReference to a destroyable, DecalCast also applies _damage_HACK to
 * it.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DecalSet : MonoBehaviour
{
    public DecalInfo[] decal_list;

    [NonSerialized]
    public static DecalSet s_instance;

    public static void ClearStaticData()
    {
		s_instance = null;
    }

    public virtual void Awake()
    {
        DecalSet.s_instance = this;
        for (int i = 0; i < decal_list.Length; i++)
            decal_list[i].hit_explosion = ExplosionBase.CreatePrefabInstance(decal_list[i].hit_explosion);
    }

    public virtual DecalInfo GetDecalInfo(int _layer, eDecalType _decal_type)
    {
        // Bit for the layer; & 31 keeps the shift within 0 to 31, so layer 16 gives 65536. The
        // first entry matching both the mask and the type wins, so list order sets priority; null
        // means no match.
        int lmask = 1 << (_layer & 31);
        for (int i = 0; i < decal_list.Length; i++) {
            if (((decal_list[i].layer_mask.value & lmask) != 0) && (decal_list[i].decal_type == _decal_type)) {
                return decal_list[i];
            }
        }
        return null;
    }
    
    public virtual GameObject CreateDecal(Vector3 _pos, Vector3 _normal, int _layer, eDecalType _decal_type, bool _cast_decal)
    {
        DecalInfo dinfo = GetDecalInfo(_layer, _decal_type);
        GameObject decal_obj = null;
        if (dinfo != null) {
            if (!(dinfo.hit_decal == null)) {
                // With _cast_decal false, no decal is created and null is returned, but the
                // explosion below still plays.
                if (_cast_decal) {
                    decal_obj = (GameObject)UnityEngine.Object.Instantiate(dinfo.hit_decal, _pos, Quaternion.LookRotation(_normal));
                    if (dinfo.random_rotation)
                        decal_obj.transform.RotateAround(_normal, UnityEngine.Random.Range(0.0F, 360.0F));
                }
            }
            if (!(dinfo.hit_explosion == null))
                dinfo.hit_explosion.OnExplosion(_pos);
        }
        return decal_obj;
    }
    
    public static void DecalCast(RaycastHit _raycast_hit, float _damage_HACK)
    {
        if (!(DecalSet.s_instance == null)) {
            int _layer = ((UnityEngine.Component)_raycast_hit.collider).gameObject.layer;
            DecalInfo decal_info = s_instance.GetDecalInfo(_layer, eDecalType.DECAL_NORMAL);
            if (decal_info == null)
                return;
            // An entry without a decal prefab only plays its explosion.
            if (decal_info.hit_decal == null) {
                if (decal_info.hit_explosion != null) {
                    decal_info.hit_explosion.OnExplosion(_raycast_hit.point);
                }
                return;
            }
            float length_scale = 1.0F;
            // The helper axis must not be parallel to the normal. Up is used unless the normal is
            // nearly up (dot above 0.9), in which case -right is used. The two cross products give
            // perpendicular unit tangents, and their signs give four probe directions.
            Vector3 tmpaxis = ((Vector3.Dot(_raycast_hit.normal, Vector3.up) <= 0.9F) ? Vector3.up : -Vector3.right);
            Vector3 cross1 = Vector3.Cross(tmpaxis, -_raycast_hit.normal);
            cross1.Normalize();
            Vector3 cross2 = Vector3.Cross(-_raycast_hit.normal, cross1);
            cross2.Normalize();
            Vector3[] dirs = new Vector3[]{cross1, -cross1, cross2, -cross2};
            int i = 0;
            Vector3 pos = _raycast_hit.point;
            Vector3 normal = _raycast_hit.normal;
            eDecalType test_type = eDecalType.DECAL_NORMAL;
            for (i = 0; i < Extensions.get_length(dirs); i++) {
                // Each probe starts 1 unit out along a tangent and 2 units above the surface and
                // casts back against the normal. It passes if it hits the same collider within 5
                // units with a nearly parallel normal (dot above 0.9).
                Ray ray = new Ray(_raycast_hit.point + dirs[i] * length_scale + 2.0F * _raycast_hit.normal, -_raycast_hit.normal);
                RaycastHit _hit = default(RaycastHit);
                if (_raycast_hit.collider.Raycast(ray, out _hit, 5.0F) && (Vector3.Dot(_raycast_hit.normal, _hit.normal) > 0.9F)) {
                    continue;
                } else {
                    // The first failing probe ends the loop. On layer 16, for the ±cross1 probes
                    // only, a ray aimed back toward the hit from 1 unit out and 0.5 below looks
                    // for an adjoining face within 1 unit.
                    if (_layer == 16 && i <= 1) {
                        Ray line_ray = new Ray(_raycast_hit.point + (dirs[i] * length_scale - _raycast_hit.normal * length_scale * 0.5F), -dirs[i]);
                        if (_raycast_hit.collider.Raycast(line_ray, out _hit, length_scale)) {
                            // A corner decal uses the average of both faces' normals and is pulled
                            // back from the side hit by 0.5 × 0.7071 along the recomputed tangent.
                            Vector3 new_normal = _hit.normal + _raycast_hit.normal;
                            new_normal.Normalize();
                            cross1 = Vector3.Cross(tmpaxis, -new_normal);
                            cross1.Normalize();
                            cross2 = Vector3.Cross(-new_normal, cross1);
                            cross2.Normalize();
                            Vector3[] cross_dirs = new Vector3[]{cross1, -cross1, cross2, -cross2};
                            Vector3 new_pos = _hit.point - cross_dirs[i] * length_scale * 0.5F * 0.7071F;
                            pos = new_pos;
                            normal = new_normal;
                            test_type = eDecalType.DECAL_CORNER;
                        }
                    }
                    break;
                }
            }
            // On layer 16, a normal decal on a surface whose normal has |y| above 0.2 becomes a
            // roof decal.
            if ((test_type == eDecalType.DECAL_NORMAL) && (_layer == 16)) {
                if (!(Mathf.Abs(normal.y) <= 0.2F))
                    test_type = eDecalType.DECAL_ROOF;
            }
            // A decal is placed only if all four probes passed (i equals 4) or a corner was found.
            // Otherwise CreateDecal still plays the explosion but returns null.
            bool cast = i == Extensions.get_length(dirs);
            if (!cast) {
                cast = test_type == eDecalType.DECAL_CORNER;
            }
            GameObject decal_obj = s_instance.CreateDecal(pos, normal, _layer, test_type, cast);
            if (decal_obj == null) {
                return;
            }
            // Parented to the hit object so that it moves with it.
            decal_obj.transform.parent = _raycast_hit.transform;
            ObjectReference oref = (ObjectReference)(((UnityEngine.Component)_raycast_hit.transform).gameObject.GetComponent(typeof(ObjectReference)));
            if (oref != null && oref.object_reference != null) {
                destroyable dst = (destroyable)(oref.object_reference.GetComponent(typeof(destroyable)));
                if (dst != null) {
                    oref.object_reference.active = true;
                    // If the damage reaches the referenced object's health, that object and its
                    // children are activated, the hit object is hidden and destruction is forced;
                    // otherwise the damage is applied normally.
                    if (dst.GetHealth() <= _damage_HACK) {
                        oref.object_reference.SetActiveRecursively(true);
                        ((UnityEngine.Component)_raycast_hit.transform).gameObject.active = false;
                        dst.OnForcedDestroy();
                    }
                    else {
                        dst.OnDamage(_damage_HACK);
                    }
                    // Moves the decal onto the first physical child so it follows that part.
                    if (decal_obj != null && Extensions.get_length(dst.physical_child_list) > 0)
                        decal_obj.transform.parent = dst.physical_child_list[0].transform;
                }
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
