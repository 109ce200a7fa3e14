/*
 * Chooses a damage projection mode; DPT_NONE is 0 and so the default.
 */
using System;

[Serializable]
public enum DamageProjectionType
{
    DPT_NONE,
    DPT_DAMAGE,
    DPT_GRAPHICS
}
