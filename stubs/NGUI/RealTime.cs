// Stand-in for NGUI's RealTime (UI plug-in; not rebuilt): time that Time.timeScale does not slow or stop.
using UnityEngine;

public static class RealTime
{
	public static float time
	{
		get
		{
			return Time.realtimeSinceStartup;
		}
	}

	public static float deltaTime
	{
		get
		{
			return Time.unscaledDeltaTime;
		}
	}
}
