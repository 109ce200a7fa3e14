/*
 * Serializable wind zone record: sender id, -1 by default, position, radius, intensity and attack
 * time.
 */
using UnityEngine;

[System.Serializable]
public class WindZoneData
{
	public  int m_sender = -1;
	public  Vector3 m_windzone_pos = Vector3.zero;
	public  float m_windzone_radius;
	public  float m_windzone_intensity;
	public	float m_wind_zone_attack_time;
}
