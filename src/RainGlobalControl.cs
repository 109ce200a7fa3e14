/*
 * Each frame reads the "RainAmount" axis into a static rain level clamped to 0..1 and eases tagged
 * scene objects toward values scaled from it. Particle and ripple alpha, refraction bump amount
 * and sound volume each close part of their gap per frame, so changes fade rather than jump.
 * Fullscreen effects show only in heavy rain when nothing lies above the main camera.
 */
using System;
using UnityEngine;

[Serializable]
public class RainGlobalControl : MonoBehaviour
{
    [NonSerialized]
    public static float rainLevel = 1;

    public int transitionSpeed;

    float rainSlider = 0.5f;

    public RainGlobalControl()
    {
        transitionSpeed = 2;
    }

    public void Update()
    {
        print("RainGlobalControl -> Update() !!!!!!!!!!");
        rainSlider = Input.GetAxis("RainAmount");
        // The axis can read from -1 to 1, so negative input counts as no rain.
        rainLevel = Mathf.Clamp(rainSlider, 0.0f, 1.0f);

        // With transitionSpeed 2 at 60 fps (about 0.0167 s a frame), each value closes about 3% of
        // its remaining gap per frame.
        float amount = Time.deltaTime * transitionSpeed;

        // Finding our multiple GameObjects
        GameObject[] rainParticles = GameObject.FindGameObjectsWithTag("RainParticles");
        GameObject[] rainProDrops = GameObject.FindGameObjectsWithTag("RainPro");
        GameObject[] rainRipples = GameObject.FindGameObjectsWithTag("RainRipples");
        GameObject[] rainSounds = GameObject.FindGameObjectsWithTag("RainSound");
        GameObject[] effectObjects = GameObject.FindGameObjectsWithTag("FullscreenEffectPro");

        // Rain Particles
        int i;

        for (i = 0; i < rainParticles.Length; i++)
        {
            float cached = rainParticles[i].renderer.material.color.a;
            float usedAlpha = Mathf.Lerp(cached, rainLevel * 0.2f, amount);

            Color tmp = rainParticles[i].renderer.material.color;
            tmp.a = usedAlpha;
            rainParticles[i].renderer.material.color = tmp;
        }

        // Rain Pro //

        int j;

        for (j = 0; j < rainProDrops.Length; j++)
        {
            // Renderers are hidden only at exactly zero rain, while the bump amount keeps easing
            // toward rainLevel * 60 either way.
            if (rainLevel == 0)
                rainProDrops[j].renderer.enabled = false;
            else
                rainProDrops[j].renderer.enabled = true;

            float cached = rainProDrops[j].renderer.material.GetFloat("_BumpAmt");
            rainProDrops[j].renderer.material.SetFloat("_BumpAmt", Mathf.Lerp(cached, rainLevel * 60, amount));
        }

        // Rain Ripples

        int k;

        for (k = 0; k < rainRipples.Length; k++)
        {
            float cached = rainRipples[k].renderer.material.color.a;
            float usedAlpha = Mathf.Lerp(cached, rainLevel * 0.5f, amount);

            Color tmp = rainRipples[k].renderer.material.color;
            tmp.a = usedAlpha;
            rainRipples[k].renderer.material.color = tmp;
        }

        // Rain Sound

        int l;

        for (l = 0; l < rainSounds.Length; l++)
        {
            float cachedVol = rainSounds[l].audio.volume;
            float cachedPitch = rainSounds[l].audio.pitch;

            rainSounds[l].audio.volume = Mathf.Lerp(cachedVol, rainLevel, amount);
        }

        // Fullscreen effects

        Vector3 up = new Vector3(0.0f, 1.0f, 0.0f);

        int m;

        for (m = 0; m < effectObjects.Length; m++)
        {
            if (rainLevel > 0.7f)
            {
                // A hit within 100 units straight up means the camera is under cover, so the
                // screen effect stays off.
                if (Physics.Raycast(Camera.main.transform.position, up, 100))
                    effectObjects[m].renderer.enabled = false;
                else
                    effectObjects[m].renderer.enabled = true;
            }
            else
                effectObjects[m].renderer.enabled = false;
        }
    }
}
