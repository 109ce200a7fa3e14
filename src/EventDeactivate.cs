/*
 * Turns off every listed GameObject, skipping null entries, when the event runs and the component
 * is enabled.
 */
using UnityEngine;

[System.Serializable]
public class EventDeactivate : EventBase
{
	public GameObject[] deactivate_objects;

	public override void OnRunEvent()
	{
		if(!enabled) return;
		for(int i=0;i<deactivate_objects.Length;i++)
		{
			if(deactivate_objects[i]) deactivate_objects[i].SetActive(false);
		}
	}
}
