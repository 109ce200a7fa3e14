using UnityEngine;

[System.Serializable]
public class EventBase : MonoBehaviour
{
	/// <summary>
	/// Sent by a Trigger (and EventRun) to every component of its object; each event does its
	/// work here.
	/// </summary>
	public virtual void OnRunEvent()
	{
	}

	/// <summary>
	/// Does nothing here; it is a hook that subclasses may override.
	/// </summary>
	public virtual void Main()
	{
	}
}
