// Stand-in for NGUI's UIPlaySound (UI plug-in; not rebuilt): plays a clip when its object is clicked or when asked to.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public enum Trigger
	{
		OnClick
	}

	public AudioClip audioClip;
	public Trigger trigger = Trigger.OnClick;
	[Range(0f, 1f)]
	public float volume = 1f;
	public float pitch = 1f;

	protected virtual void OnClick()
	{
		if (trigger == Trigger.OnClick)
		{
			Play();
		}
	}

	// As NGUI: through an AudioSource on the object of the audio listener (or of the main camera).
	public void Play()
	{
		if (audioClip == null || !enabled)
		{
			return;
		}
		AudioListener listener = (AudioListener)Object.FindObjectOfType(typeof(AudioListener));
		GameObject host = listener != null ? listener.gameObject : (Camera.main != null ? Camera.main.gameObject : null);
		if (host == null)
		{
			return;
		}
		AudioSource source = host.GetComponent<AudioSource>();
		if (source == null)
		{
			source = host.AddComponent<AudioSource>();
		}
		source.clip = audioClip;
		source.volume = volume;
		source.pitch = pitch;
		source.Play();
	}
}
