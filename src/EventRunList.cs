/*
 * On an event, runs each listed object's trigger or event, either at once or through a coroutine
 * that spaces them by their delays. Objects with a Trigger component get OnRunTrigger and all
 * others get OnRunEvent.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventRunList : EventBase 
{
	public EventRunInfo[] run_events_list;
	private bool m_is_delayed = false;
	
	[System.Serializable]
	public class EventRunInfo
	{
		public GameObject send_to_object;
		public float delay;
		
		public virtual void SendMessageMy()
		{
			if(send_to_object)
			{
				// The Trigger check picks OnRunTrigger over OnRunEvent, so a trigger's own
				// handling runs instead of a plain event.
				Trigger trigger_script = send_to_object.GetComponent(typeof(Trigger)) as Trigger;
				if(trigger_script)
					send_to_object.SendMessage("OnRunTrigger", null, SendMessageOptions.DontRequireReceiver);
				else
					send_to_object.SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
			}
		}

	}
	
	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;

		int n_objects = run_events_list.Length;
		for(int i = 0; i<n_objects; ++i)
			if(run_events_list[i].delay != 0)
			{
				// The flag is never cleared, so after any run finds a non-zero delay, later runs
				// always use the coroutine.
				m_is_delayed = true;
				break;
			}
		
		if(m_is_delayed)
			StartCoroutine(RunEventsOnObjectsDelayed());
		else
		{
			for(int i = 0; i<n_objects; ++i)
				run_events_list[i].SendMessageMy();
		}
	}
	
	public virtual IEnumerator RunEventsOnObjectsDelayed()
	{
		int n_objects = run_events_list.Length;
		float delta_time = 0;
		for(int i = 0; i<n_objects; ++i)
		{
			// Delays are absolute from the trigger, so each wait is the gap to the previous entry;
			// delays 1, 1 and 2 wait 1 s, then 0 s, then 1 s.
			delta_time = run_events_list[i].delay - ((i == 0) ? 0 : run_events_list[i-1].delay);
			if(delta_time > 0)
				yield return new WaitForSeconds(delta_time);			
			run_events_list[i].SendMessageMy();
		}
	}

}
