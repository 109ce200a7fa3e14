// Stand-in for NGUI's UIPlaySound (UI plug-in; not rebuilt): no scene here gives it a clip, so its Play is silent.
using UnityEngine;

public class UIPlaySound : MonoBehaviour
{
	public void Play()
	{
	}
}
