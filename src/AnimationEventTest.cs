/*
 * Builds a clip at startup that eases local x from 0 to 10 over three seconds, with an event at
 * one second that spawns the prefab at the object's current position and rotation.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Animation))]
public class AnimationEventTest : MonoBehaviour
{
    public GameObject prefab;

    public void Start()
    {
        AnimationClip clip = new AnimationClip();
        AnimationCurve curve = AnimationCurve.EaseInOut(0, 0, 3, 10);
        clip.SetCurve("", typeof(Transform), "m_LocalPosition.x", curve);

        AnimationEvent evt = new AnimationEvent();
        evt.time = 1.0f;
        // The event calls a method of this name on the object, here InstantiateParticle below.
        evt.functionName = "InstantiateParticle";
        clip.AddEvent(evt);

        animation.AddClip(clip, "test");
        animation.Play("test");
    }

    public void InstantiateParticle(AnimationEvent animEvent)
    {
        Instantiate(prefab, transform.position, transform.rotation);
    }
}
