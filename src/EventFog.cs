/*
 * Holds only a fog intensity value, which defaults to 1, and runs no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class EventFog : MonoBehaviour
{
	public float fog_intensity = 1.0f;
}
