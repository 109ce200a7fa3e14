/*
 * When enabled, passes the configured music_time to gui_settings.SetMusicTime on run.
 */
using UnityEngine;

[System.Serializable]
public class EventMusicTime : EventBase
{
	public float music_time;

	public override void OnRunEvent()
	{
		if(!enabled) return;
		gui_settings.SetMusicTime(music_time);
	}
}
