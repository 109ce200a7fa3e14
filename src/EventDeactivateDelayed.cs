/*
 * On an event, switches off listed objects in a coroutine, each at its own delay measured from the
 * trigger, and skips entries with no object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventDeactivateDelayed : EventBase 
{
	public DeactivateObjectInfo[] deactivate_objects;
	
	[System.Serializable]
	public class DeactivateObjectInfo
	{
		public GameObject game_object;
		public float delay;

	}

	public override void OnRunEvent()
	{
		if(!enabled)
			return;
		
		if(deactivate_objects.Length != 0)
			StartCoroutine(DeactivateObjectsDelayed());
	}

	public virtual IEnumerator DeactivateObjectsDelayed()
	{
		int n_objects = deactivate_objects.Length;
		float delta_time = 0;
		for(int i = 0; i<n_objects; ++i)
		{
			// Delays are absolute, so each wait is the gap from the previous entry; delays 1 and 3
			// wait 1 s, then 2 s. A delay no larger than the previous one adds no wait, so entries
			// must be sorted ascending.
			delta_time = deactivate_objects[i].delay - ((i == 0) ? 0 : deactivate_objects[i-1].delay);
			if(delta_time > 0)
				yield return new WaitForSeconds(delta_time);
			
			if(deactivate_objects[i].game_object)
				deactivate_objects[i].game_object.SetActive(false);
		}
	}

}
