/*
 * Each frame after updates, eases this renderer's "_BumpAmt" toward cam1's local x Euler angle
 * times effectIntensity, closing Time.deltaTime * transitionSpeed of the gap.
 */
using System;
using UnityEngine;

[Serializable]
public class RainScreenEffectPro : MonoBehaviour
{
    public GameObject cam1;

    public float transitionSpeed;
    public float effectIntensity;

    public RainScreenEffectPro()
    {
        transitionSpeed = 0.5f;
        effectIntensity = 0.3f;
    }

    public void LateUpdate()
    {
        float cached = renderer.material.GetFloat("_BumpAmt");
        // The x angle reads 0 to 360, so a slight upward tilt reads near 360 and gives a large
        // target.
        renderer.material.SetFloat("_BumpAmt", Mathf.Lerp(cached, cam1.transform.localEulerAngles.x * effectIntensity, Time.deltaTime * transitionSpeed));
    }
}
