/*
 * Loads an AudioClip by name from Resources into this object's AudioSource, either on Awake when
 * load_on_awake is set or whenever LoadAudioClip is called.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class LoadResourceAudioClip : MonoBehaviour
{
	
	//
	// Fields
	//
	
	public string audio_clip_filename;
	
	public bool load_on_awake = false;
	
	//
	// Methods
	//
	
	public virtual void Awake()
	{
		if (load_on_awake)
		{
			LoadAudioClip();
		}
	}
	
	public virtual void LoadAudioClip()
	{
		if (String.IsNullOrEmpty(audio_clip_filename))
		{
			return;
		}
		AudioSource audio_source = (AudioSource)GetComponent(typeof(AudioSource));
		if (audio_source)
		{
			// A missing asset, or one that is not an AudioClip, yields null here and clears the
			// clip.
			audio_source.clip = Resources.Load(audio_clip_filename, typeof(AudioClip)) as AudioClip;
		}
	}
	
	public virtual void Main()
	{
	}
}
