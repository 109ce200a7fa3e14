/*
 * Swaps an intact building for its destroyed version when damaged. OnSetExplosion records the last
 * volumetric explosion. Unless destruction is off or blocked, OnDamage hides this object and
 * prepares the FallingBuildingRoot, cloning it when it is marked runtime_clone and copying
 * lightmap data to its parts. It then activates that object and forwards the explosion, a
 * max-destroy-distance message and the damage to it. Destroyed buildings also count down a shared
 * counter that spawns a coin. GetEnemyType reads the type from the destroyed object's
 * FallingBuildingRoot.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyableSimple : MonoBehaviour
{
    public GameObject destroyed_object;
    public Vector3 orig_position;
    public bool dynamic_shadow_caster;
    /// <summary>
    /// Set by OnSetExplosion; OnDamage may replace it for tail gunner damage.
    /// </summary>
    protected ExplosionVolumetric m_last_volumetric_explosion;
    
    [NonSerialized]
    public static bool s_buildings_destroyable = true;

    public DestroyableSimple()
    {
        this.orig_position = Vector3.zero;
    }

    public static void ClearStaticData()
    {
        DestroyableSimple.s_buildings_destroyable = true;
    }
    
    public virtual void OnSetExplosion(ExplosionVolumetric _explosion_volumetric)
    {
        this.m_last_volumetric_explosion = _explosion_volumetric;
    }
    
    public virtual void OnDamage(float _damage)
    {
        if (this.destroyed_object == null || !s_buildings_destroyable)
            return;
        // While globals.s_plane_fall_building_part_cnt is 0, damage whose last explosion is on
        // layer 30 is ignored.
        if (globals.s_plane_fall_building_part_cnt == 0 && (m_last_volumetric_explosion != null) && (m_last_volumetric_explosion.gameObject.layer == 30))
            return;
        gameObject.SetActive(false);
        FallingBuildingRoot fbr = (FallingBuildingRoot)(this.destroyed_object.GetComponent(typeof(FallingBuildingRoot)) as FallingBuildingRoot);
        if (fbr != null) {
            // The referenced object serves as a template: a copy is made at this building's pose,
            // and the copy becomes destroyed_object for all later calls.
            if (fbr.runtime_clone) {
                Transform parent = transform;
                fbr = (FallingBuildingRoot)UnityEngine.Object.Instantiate(fbr, parent.position, parent.rotation);
                this.destroyed_object = fbr.gameObject;
                this.destroyed_object.SetActive(false);
                this.destroyed_object.transform.localScale = transform.localScale;
                if (fbr.base_object != null) {
                    // Reflects base_object's position across this building: root = 2 × this −
                    // base. If base_object moves with the root, this lands it on this building.
                    // For example, this at (10,0,0) and base at (12,0,0) move the root by −4 and
                    // base to (10,0,0).
                    this.destroyed_object.transform.position = (2.0F * (transform.position) - fbr.base_object.transform.position);
                }
                MeshRenderer mrend = (MeshRenderer)(this.gameObject.GetComponent(typeof(MeshRenderer)));
                if (mrend != null) {
                    Renderer rend = null;
                    // This renderer's lightmap index and tiling offset are copied to every falling
                    // part and to the base, so the debris uses the same baked lighting.
                    int lightmap_idx = mrend.lightmapIndex;
                    Vector4 lightmap_offset = mrend.lightmapTilingOffset;
                    int partcnt = fbr.falling_parts.Length;
                    for (int i = 0; i < partcnt; i++) {
                        if (fbr.falling_parts[i] != null) {
                            rend = fbr.falling_parts[i].GetComponent<Renderer>();
                            if (rend != null) {
                                rend.lightmapIndex = lightmap_idx;
                                rend.lightmapTilingOffset = lightmap_offset;
                            }
                        }
                    }
                    if (fbr.base_object != null) {
                        rend = fbr.base_object.gameObject.GetComponent<Renderer>();
                        if (rend != null) {
                            rend.lightmapIndex = lightmap_idx;
                            rend.lightmapTilingOffset = lightmap_offset;
                        }
                    }
                }
            }
            // Runs on the template or the copy before it is activated.
            fbr.OnPrepareColliders();
        }
        this.destroyed_object.SetActive(true);
        this.SolveDynamicAttach();
        if (PlayerSpecialWeapon.s_damage_weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER)
            m_last_volumetric_explosion = particle_damage_raycast.s_explosion_volumetric;
        if (m_last_volumetric_explosion != null)
            this.destroyed_object.SendMessage("OnSetExplosion", m_last_volumetric_explosion, SendMessageOptions.DontRequireReceiver);
        this.destroyed_object.SendMessage("OnSetMaxDestroyDist", null, SendMessageOptions.DontRequireReceiver);
        this.destroyed_object.SendMessage("OnDamage", _damage, SendMessageOptions.DontRequireReceiver);
        // Shared countdown: every s_house_bonus_freq destroyed buildings spawn a coin at this
        // position, then the counter resets. With a frequency of 5, every fifth building pays.
        globals.s_house_bonus_cnt--;
        if (globals.s_house_bonus_cnt <= 0) {
            bonus.SpawnGroundBonus(eBonusType.BONUS_COIN, this.gameObject.transform.position);
            globals.s_house_bonus_cnt = globals.s_house_bonus_freq;
        }
    }
    
    /// <summary>
    /// Empty hook called after the destroyed object is activated.
    /// </summary>
    public virtual void SolveDynamicAttach()
    {
    }
    
    public virtual eEnemyType GetEnemyType()
    {
        if (this.destroyed_object == null)
            return eEnemyType.NONE;
        FallingBuildingRoot building_root = (FallingBuildingRoot)(this.destroyed_object.GetComponent(typeof(FallingBuildingRoot)) as FallingBuildingRoot);
        if (building_root != null) {
            // A root without an explicit type counts as BUILDING only when it is on layer 16.
            if (building_root.enemy_type == eEnemyType.NONE) {
                if (building_root.gameObject.layer == 16) {
                    return eEnemyType.BUILDING;
                }
            } else {
                return building_root.enemy_type;
            }
        }
        return eEnemyType.NONE;
    }
    
    public virtual void Main()
    {
    }
}
