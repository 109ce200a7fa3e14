using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventMusic : MonoBehaviour 
{
	public AudioSource music;
	public float seek_time;
	public float crossfade_time;
	public bool resync;
	private float m_orig_music_volume;

	public EventMusic()
	{
		crossfade_time = 3.0f;
	}
	
	/// <summary>
	/// For the track gui_settings already manages, its stored original volume is kept rather than
	/// its live volume.
	/// </summary>
	public virtual void Awake()
	{
		if(music)
			if(music == gui_settings.GetMusic())
				m_orig_music_volume = gui_settings.GetOriginalMusicVolume();
			else
				m_orig_music_volume = music.volume;
	}

	// EVENT TRIGGER
	public virtual void OnRunEvent()
	{
		if(!enabled)
			return;
			
		// Fading into the track that is already current is skipped.
		if(music && music != gui_settings.GetMusic())
			StartCoroutine(MusicCrossfade());
	}
	
	public virtual IEnumerator MusicCrossfade()
	{
		// @@@ HACK - Force directional/3D music to be global/stereo
		music.ignoreListenerVolume = true;
		// Starts almost silent. The equal min and max distances of 20000 keep distance from
		// cutting the volume down.
		music.volume = 0.01f;
		music.minDistance = 20000;
		music.maxDistance = 20000;
		// Resync the new music with the old music in case it is starting somewhere
		if(resync)
		{
			// Seeks the new track to the point the level has reached: camera distance from the
			// start divided by speed, wrapped by the clip length. Travelling 600 units at speed 10
			// gives 60 s, which becomes 15 s in a 45 s clip.
			float resync_time = Mathf.Max(0.0f, (camera_movement.s_camera_transform.position.z - player_controller.cam_start_position.z) / camera_movement.s_speed % music.clip.length);
			if(globals.s_debug)
			{
				int resync_time_int = (int)resync_time;
				print("MUSIC RESYNC - Time: " + Mathf.Ceil(resync_time_int / 60) + ":" + (resync_time_int % 60).ToString("d2"));
			}
			
			music.time = resync_time;
		}
			else if(seek_time != 0)
			music.time = seek_time;
		
		music.Play();
		
		// Do the crossfade
		float fade_timer = crossfade_time;
		float new_volume = 0;
		// The fade uses unscaled time but only runs while timeScale is non-zero. While the game is
		// paused the fade stops and the new track is paused.
		while(fade_timer > 0)
		{
			if(Time.timeScale != 0)
			{
				// Make sure the music is playing even if the game was resumed after the event started
				if(!music.isPlaying)
					music.Play();
				
				// Fade out old music
				new_volume = Mathf.Lerp(0.0f, gui_settings.GetMusicVolume(), fade_timer/crossfade_time);
				gui_settings.SetMusicVolume(new_volume);
				// Fade in new music
				new_volume = Mathf.Lerp(gui_settings.GetMusicVolume(), 0.0f, fade_timer/crossfade_time);
				music.volume = new_volume * m_orig_music_volume;
				
				fade_timer -= Time.unscaledDeltaTime;
			}
			else
			{
				if(music.isPlaying)
					music.Pause();
			}
			
			yield return null;
		}
		
		// Hands over control, so later volume changes apply to the new track using its own
		// original volume.
		if(gui_settings.GetMusic())
			gui_settings.GetMusic().Pause();
		gui_settings.SetMusic(music);
		gui_settings.SetOriginalMusicVolume(m_orig_music_volume);
		gui_settings.SetMusicVolume(gui_settings.GetMusicVolume());
	}


}
