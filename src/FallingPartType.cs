/*
 * Classifies falling parts; FPT_COUNT is 7, the number of kinds before it.
 */
using System;
using UnityEngine;

[Serializable]
public enum FallingPartType
{
    FPT_NORMAL,
    FPT_ROOT,
    FPT_SMALL,
    FPT_CRASH_DETACH,
    FPT_TURRET,
    FPT_WHEEL,
    FPT_EXPLOSION,
    FPT_COUNT
}
