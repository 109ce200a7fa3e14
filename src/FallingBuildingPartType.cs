/*
 * Classifies falling building parts; values 0 to 3 match FallingPartType's, but value 4 differs.
 */
using System;
using UnityEngine;

[Serializable]
public enum FallingBuildingPartType
{
    FBPT_NORMAL,
    FBPT_ROOT,
    FBPT_SMALL,
    FBPT_CRASH_DETACH,
    FBPT_VOLUMETRIC_ROOT
}
