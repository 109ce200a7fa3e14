/*
 * On an event, fades the current gui_settings music in or out over fade_time, waiting first while
 * the player is paused and, for fade-in, holding silence for fade_in_silence_time.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventMusicFade : MonoBehaviour 
{
	public MusicFadeType fade_type;
	public float fade_time;
	public float fade_in_silence_time;

	public EventMusicFade()
	{
		fade_type = MusicFadeType.FadeIn;
		fade_time = 1f;
	}

	// EVENT TRIGGER
	public virtual void OnRunEvent()
	{
		if(!enabled)
			return;
			
		if(gui_settings.GetMusic())
			StartCoroutine(MusicFadeCR());
	}
	
	public virtual IEnumerator MusicFadeCR()
	{
		// While paused, a fade-in keeps the volume at zero, so no music plays before the fade
		// begins.
		while(player_controller.s_paused)
		{
			if(fade_type == MusicFadeType.FadeIn)
				gui_settings.SetMusicVolume(0);
			yield return null;
		}
		
		if(fade_type == MusicFadeType.FadeIn && fade_in_silence_time > 0)
		{
			gui_settings.SetMusicVolume(0);
			yield return new WaitForSeconds(fade_in_silence_time);
		}
		
		float timer = fade_time;
		float fade_value = 0;
		while(timer > 0)
		{
			if(Time.timeScale != 0)
			{
				// fade_value runs from 1 to 0 for fade-out and is flipped to run from 0 to 1 for
				// fade-in; it scales the volume that GetMusicVolume returns.
				fade_value = timer / fade_time;
				if(fade_type == MusicFadeType.FadeIn)
					fade_value = 1.0f - fade_value;
				gui_settings.SetMusicVolume(Mathf.Lerp(0.0f, gui_settings.GetMusicVolume(), fade_value));
				// Dividing by timeScale turns scaled time back into real time, so the fade length
				// ignores slow motion; at timeScale 0.5 and deltaTime 0.01, 0.02 is removed. The
				// timeScale != 0 check keeps this from dividing by zero.
				timer -= Time.deltaTime / Time.timeScale;
			}
			yield return null;
		}

		// The loop ends on a partial value, so the final volume is set directly: full for fade-in,
		// zero for fade-out.
		gui_settings.SetMusicVolume((fade_type == MusicFadeType.FadeIn) ? gui_settings.GetMusicVolume() : 0);
	}

}
