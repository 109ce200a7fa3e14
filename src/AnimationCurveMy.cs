/*
 * Tracks elapsed seconds for a named parameter, saves and restores them through ObscuredPrefs
 * under param_name, and maps them through a curve. UpdateMy must be called each frame to advance
 * the clock.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[System.Serializable]
public class AnimationCurveMy : MonoBehaviour
{
	public string param_name;
	public AnimationCurve anim_curve;
	public bool time_in_minutes;
	
	private float m_time;

	public AnimationCurveMy ()
	{
		param_name = "<NoName>";
		anim_curve = AnimationCurve.Linear (0.0f, 1.0f, 60.0f, 2.0f);
	}
	
	public virtual void UpdateMy ()
	{
		m_time += Time.deltaTime;
	}

	public virtual void SaveState ()
	{
		ObscuredPrefs.SetFloat (param_name, m_time);
	}
	
	public virtual void LoadState ()
	{
		// A missing key starts the clock at 0.
		m_time = ObscuredPrefs.GetFloat (param_name, 0);
	}
	
	public virtual float Evaluate ()
	{
		return Evaluate (m_time);
	}
	
	public virtual float Evaluate (float _time)
	{
		if (!time_in_minutes)
			return anim_curve.Evaluate (_time);
		else
			return anim_curve.Evaluate (_time / 60);
	}
}
