/*
 * Serializable record pairing a scene object with a minimum and maximum z value.
 */
using UnityEngine;

[System.Serializable]
public class MyRendererInfo
{
	public GameObject m_object = null;
	public float m_min_z;
	public float m_max_z;
}
