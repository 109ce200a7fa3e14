/*
 * Pairs a crash animation clip with a speed ratio, which defaults to 0.1.
 */
using System;
using UnityEngine;

[Serializable]
public class CrashAnimationInfo
{
    public AnimationClip crash_animation;
    public float speed_ratio;

    public CrashAnimationInfo()
    {
        this.speed_ratio = 0.1F;
    }
}
