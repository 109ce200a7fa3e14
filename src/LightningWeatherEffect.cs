/*
 * Runs an endless lightning loop as a coroutine, started once from Start. Each cycle resets the
 * global shader float "_SpecularOverbrightGlobal" to 0 and the optional light to intensity 1, then
 * waits a random delay. It then plays the next sound and flickers a cross-fade value for a random
 * sustain time. Finally it decays that value to zero. The clamped value drives both the shader
 * float and the light's intensity above 1.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class LightningWeatherEffect : MonoBehaviour
{
	
	//
	// Fields
	//
	
	public float lightning_overbright = 2f;
	
	public float lightning_blinking = 10f;
	
	public float lightning_sustain = 1f;
	
	public float lightning_delay_min = 2f;
	
	public float lightning_delay_max = 4f;
	
	public AudioSource[] lightning_sounds;
	
	public float debug_overbright = 0f;
	
	public Light light_obj;
	
	private float m_cross_fade;
	
	private int m_sound_ix;
	
	//
	// Methods
	//
	
	public virtual IEnumerator UpdateLightningCR()
	{
		while (true)
		{
			Shader.SetGlobalFloat("_SpecularOverbrightGlobal", 0f);
			if (light_obj)
			{
				light_obj.intensity = 1f;
			}
			float wait_time = UnityEngine.Random.Range(lightning_delay_min, lightning_delay_max);
			yield return new WaitForSeconds(wait_time);

			// Sounds are skipped when audio is muted or no clips are set; m_sound_ix cycles
			// round-robin, so with 3 clips the order is 0, 1, 2, 0.
			if (AudioListener.volume != 0 && lightning_sounds.Length != 0)
			{
				lightning_sounds[m_sound_ix].Play();
				m_sound_ix = m_sound_ix + 1;
				if (m_sound_ix >= lightning_sounds.Length)
				{
					m_sound_ix = 0;
				}
			}
			// Sustain varies by ±20%: lightning_sustain 1 gives a flicker lasting between 0.8 and
			// 1.2 seconds.
			float time_left = UnityEngine.Random.Range(lightning_sustain * 0.8f, lightning_sustain * 1.2f);
			m_cross_fade = 0f;
			while (time_left > 0)
			{
				// Targets span below zero and above lightning_overbright, so the clamped output
				// often saturates at 0 or at full overbright, giving the blink; with overbright 2
				// the targets lie in [-4, 8] and the output in [0, 2].
				m_cross_fade = Mathf.SmoothStep(m_cross_fade, UnityEngine.Random.Range(-lightning_overbright * 2f, lightning_overbright * 4f), lightning_blinking * Time.deltaTime);
				Shader.SetGlobalFloat("_SpecularOverbrightGlobal", Mathf.Clamp(m_cross_fade, 0f, lightning_overbright));
				if (light_obj)
				{
					light_obj.intensity = 1f + Mathf.Clamp(m_cross_fade, 0f, lightning_overbright);
				}
				time_left -= Time.deltaTime;
				yield return null;
			}
			// Clamping first bounds the decay, so with overbright 2 and blinking 10 the fade-out
			// takes at most 0.2 seconds.
			m_cross_fade = Mathf.Clamp(m_cross_fade, 0f, lightning_overbright);
			while (m_cross_fade > 0)
			{
				m_cross_fade = m_cross_fade - lightning_blinking * Time.deltaTime;
				Shader.SetGlobalFloat("_SpecularOverbrightGlobal", Mathf.Clamp(m_cross_fade, 0f, lightning_overbright));
				if (light_obj)
				{
					light_obj.intensity = 1f + Mathf.Clamp(m_cross_fade, 0f, lightning_overbright);
				}
				yield return null;
			}
		}
	}
	
	public virtual void Main()
	{
	}
	
	public virtual void Start()
	{
		// Nothing else in this class starts or stops this loop.
		StartCoroutine_Auto(UpdateLightningCR());
	}
}
