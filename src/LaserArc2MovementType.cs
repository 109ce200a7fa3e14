/*
 * Chooses between LINEAR, value 0 and the default, and EXP, value 1.
 */
using System;
using UnityEngine;

[Serializable]
public enum LaserArc2MovementType
{
    LINEAR,
    EXP
}
