/*
 * Stores an inspector-set array of entries, each wrapping one AudioClip reference, with no
 * behaviour.
 */
using System;
using UnityEngine;
[Serializable]
public class SoundCompressionInfo  {
	public  AudioClip m_sound;
}

[Serializable]
public class SoundCompressionList : MonoBehaviour  {
	public  SoundCompressionInfo[] sound_compression = null;

	//------------------------------
	public virtual void  Main (){}
}
