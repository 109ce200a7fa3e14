/*
 * Rule matched by DecalSet on layer and decal type, giving the decal prefab and hit explosion to
 * use.
 */
using System;
using UnityEngine;

[Serializable]
public class DecalInfo
{
    public ExplosionBase hit_explosion;
    public GameObject hit_decal;
    public LayerMask layer_mask;
    public eDecalType decal_type;
    public bool random_rotation;
}
