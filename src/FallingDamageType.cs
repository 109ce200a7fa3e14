/*
 * Chooses the falling damage effect; FDT_DAMAGE is value 0 and the default.
 */
using System;
using UnityEngine;

[Serializable]
public enum FallingDamageType
{
    FDT_DAMAGE,
    FDT_DESTROY,
    FDT_GROUND_EXPLOSION
}
