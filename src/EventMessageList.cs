/*
 * On an event, sends each listed SendMessage call to its target object, either all at once or
 * through a coroutine that spaces them by their delays.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EventMessageList : EventBase 
{
	public EventMessageInfo[] messages_list;
	private bool m_is_delayed = false;
	
	[System.Serializable]
	public class EventMessageInfo
	{
		public GameObject send_to_object;
		public string message_string;
		public GameObject message_param;
		public float delay;
		
		public virtual void SendMessageMy()
		{
			// Entries with an empty method name or no target are skipped; DontRequireReceiver
			// means a target without that method raises no error.
			if(message_string.Length != 0 && send_to_object)
				send_to_object.SendMessage(message_string, message_param, SendMessageOptions.DontRequireReceiver);
		}

	}
	
	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;

		int n_objects = messages_list.Length;
		for(int i = 0; i<n_objects; ++i)
			if(messages_list[i].delay != 0)
			{
				// The flag is never cleared, so once any run finds a delay, later runs also take
				// the coroutine path.
				m_is_delayed = true;
				break;
			}
		
		if(m_is_delayed)
			StartCoroutine(SendMessageToObjectsDelayed());
		else
		{
			for(int i = 0; i<n_objects; ++i)
				messages_list[i].SendMessageMy();
		}
	}
	
	public virtual IEnumerator SendMessageToObjectsDelayed()
	{
		int n_objects = messages_list.Length;
		float delta_time;
		for(int i = 0; i<n_objects; ++i)
		{
			// Delays are absolute from the trigger, so the wait is the gap to the previous entry;
			// delays 0.5 and 2 wait 0.5 s, then 1.5 s.
			delta_time = messages_list[i].delay - ((i == 0) ? 0 : messages_list[i-1].delay);
			if(delta_time > 0)
				yield return new WaitForSeconds(delta_time);			
			messages_list[i].SendMessageMy();
		}
	}

}
