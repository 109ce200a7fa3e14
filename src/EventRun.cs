/*
 * On an event, forwards the run to the parent, the root and/or a chosen object. A target carrying
 * a Trigger component gets OnRunTrigger, and any other target gets OnRunEvent.
 */
using UnityEngine;

[System.Serializable]
public class EventRun : EventBase 
{
	public GameObject send_to_object;
	public bool send_to_parent;
	public bool send_to_root;

	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;
		
		// Targets are tried in this order; if the parent is also the root, or equals
		// send_to_object, that object is messaged more than once.
		if(send_to_parent && transform.parent)
			SendOnRunEventMessage(transform.parent.gameObject);	
		if(send_to_root)
			SendOnRunEventMessage(transform.root.gameObject);
		if(send_to_object)
			SendOnRunEventMessage(send_to_object);
	}
	
	public virtual void SendOnRunEventMessage(GameObject _send_to_object)
	{
		// Make sure you don't run an event on itself
		if(_send_to_object == gameObject)
			return;
				
		// A Trigger component on the target decides which message name is sent;
		// DontRequireReceiver means a target that handles neither raises no error.
		Trigger trigger_script = _send_to_object.GetComponent(typeof(Trigger)) as Trigger;
		if(trigger_script)
			_send_to_object.SendMessage("OnRunTrigger", null, SendMessageOptions.DontRequireReceiver);
		else
			_send_to_object.SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
	}


}
