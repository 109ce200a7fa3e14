/*
 * On run, sends the named message with one GameObject argument to each selected target: the
 * parent, the root and an explicit object. No target needs a receiver.
 */
using UnityEngine;

[System.Serializable]
public class EventMessage : EventBase
{
	public GameObject send_to_object;
	public string message_string;
	public GameObject message_param;
	public bool send_to_parent;
	public bool send_to_root;
	public bool send_self_as_param;

	public override void OnRunEvent()
	{
		if(!enabled) return;
		// An empty message name skips all sends.
		if(message_string.Length != 0)
		{
			if(send_self_as_param) message_param = gameObject;//чтобы можно было не указывать объект и сообщение отправлять на родителей
			// If the parent is also the root and both flags are set, that object receives the
			// message twice.
			if(send_to_parent && transform.parent) transform.parent.gameObject.SendMessage(message_string, message_param, SendMessageOptions.DontRequireReceiver);
			if(send_to_root) transform.root.gameObject.SendMessage(message_string, message_param, SendMessageOptions.DontRequireReceiver);
			if(send_to_object) send_to_object.SendMessage(message_string, message_param, SendMessageOptions.DontRequireReceiver);
		}
	}
}
