/*
 * Its run handler returns without acting, whether enabled or not.
 */
using UnityEngine;

[System.Serializable]
public class EventMissionStart : EventBase
{
	public override void OnRunEvent()
	{
		if(!enabled) return;
	}
}
