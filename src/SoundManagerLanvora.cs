/*
 * Plays copies of sounds through a pool of 20 AudioSources on a persistent object; the caller's
 * source is only read for clip, pitch, volume and position. CreateInstance must run before Play,
 * since it builds the pool. Slots are reused in turn, cutting off the oldest sound. A clip already
 * started less than 0.05 seconds ago is skipped. ClearStaticData resets pool state without
 * destroying the sources.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class SoundManagerLanvora : MonoBehaviour
{
	/// <summary>
	/// Shared pool; entries stay null until InitArrays fills all 20.
	/// </summary>
	[NonSerialized]
	private static AudioSourceInfo[] s_audio_source_list = new AudioSourceInfo[20];

	[NonSerialized]
	private static SoundManagerLanvora s_instance;

	/// <summary>
	/// Next pool slot to use, wrapping from 19 back to 0.
	/// </summary>
	[NonSerialized]
	private static int s_audio_source_ix;

	[NonSerialized]
	private static AudioSource s_audio_source;

	[NonSerialized]
	private static int s_i;

	public SoundManagerLanvora()
	{
	}

	/// <summary>
	/// Null entries are skipped, so this can run before the pool exists; clearing clips also clears
	/// Play's duplicate check.
	/// </summary>
	public static void ClearStaticData()
	{
		for (int i = 0; i < 20; i++)
		{
			if (RuntimeServices.EqualityOperator(s_audio_source_list[i], null))
			{
				continue;
			}
			s_audio_source_list[i].played_at_time = 0f;
			if ((UnityEngine.Object)s_audio_source_list[i].audio_source != (UnityEngine.Object)null)
			{
				s_audio_source_list[i].audio_source.clip = null;
			}
		}
		s_audio_source_ix = 0;
		s_audio_source = null;
	}

	public static void CreateInstance()
	{
		// Does nothing while an instance exists, so repeated calls keep a single pool.
		if (!s_instance)
		{
			GameObject gameObject = new GameObject("2__sound_manager");
			UnityEngine.Object.DontDestroyOnLoad(gameObject);
			s_instance = (SoundManagerLanvora)gameObject.AddComponent(typeof(SoundManagerLanvora));
			s_instance.InitArrays();
		}
	}

	public new void InitArrays()
	{
		GameObject gameObject = null;
		for (int i = 0; i < 20; i++)
		{
			gameObject = new GameObject(RuntimeServices.op_Addition("audio_source_", i.ToString()));
			gameObject.transform.parent = s_instance.gameObject.transform;
			AudioSource audioSource = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
			audioSource.playOnAwake = false;
			audioSource.bypassEffects = true;
			audioSource.bypassListenerEffects = true;
			audioSource.bypassReverbZones = true;
			// Full volume up to 490 units from the listener, fading linearly to silence at 500.
			audioSource.minDistance = 490f;
			audioSource.maxDistance = 500f;
			audioSource.rolloffMode = AudioRolloffMode.Linear;
			s_audio_source_list[i] = new AudioSourceInfo();
			s_audio_source_list[i].audio_source = audioSource;
			s_audio_source_list[i].played_at_time = 0f;
		}
	}

	public static void Play(AudioSource _audio_source)
	{
		if (!_audio_source || !_audio_source.clip)
		{
			return;
		}
		// Rejects the request if any pooled source holds the same clip started under 0.05 s ago.
		// For example, a clip started at 10.00 s is refused at 10.03 s but allowed at 10.05 s.
		s_i = 0;
		while (s_i < 20)
		{
			if ((UnityEngine.Object)s_audio_source_list[s_i].audio_source.clip == (UnityEngine.Object)_audio_source.clip && !(Time.timeSinceLevelLoad - s_audio_source_list[s_i].played_at_time >= 0.05f))
			{
				return;
			}
			s_i++;
		}
		// Takes the next slot whether or not it is still playing, so a 21st sound in quick
		// succession cuts off the first.
		s_audio_source_list[s_audio_source_ix].played_at_time = Time.timeSinceLevelLoad;
		s_audio_source = s_audio_source_list[s_audio_source_ix].audio_source;
		s_audio_source_ix++;
		if (s_audio_source_ix >= 20)
		{
			s_audio_source_ix = 0;
		}
		// Stops the slot before swapping in the caller's clip, pitch, volume and position, then
		// plays it.
		s_audio_source.Stop();
		s_audio_source.clip = _audio_source.clip;
		s_audio_source.pitch = _audio_source.pitch;
		s_audio_source.volume = _audio_source.volume;
		s_audio_source.transform.position = _audio_source.transform.position;
		s_audio_source.Play();
	}

	public new void Main()
	{
	}
}
