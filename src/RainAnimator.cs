/*
 * Cycles a material texture slot through frames at a fixed rate while the static flag on is set,
 * which Start turns on.
 */
using System;
using UnityEngine;

[Serializable]
public class RainAnimator : MonoBehaviour
{
    public Texture2D[] frames;

    public float framesPerSecond;
    public string param_name;

    [NonSerialized]
    public static bool on;

    public RainAnimator()
    {
        framesPerSecond = 16.0f;
        param_name = "_BumpMap";
    }

    public void Start()
    {
        on = true;
    }

    public void Update()
    {
        int index;

        if (on)
        {
            index = (int)(Time.time * framesPerSecond);
            // Wraps the count, e.g. 2.5 s at 16 fps gives 40, and 40 % 8 = 0 with 8 frames; frames
            // must not be empty.
            index = index % frames.Length;

            renderer.sharedMaterial.SetTexture(param_name, frames[index]);
        }
    }
}
