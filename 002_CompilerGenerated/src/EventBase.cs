using UnityEngine;

[System.Serializable]
public class EventBase : MonoBehaviour
{
	/// <summary>
	/// Does nothing here; it is a hook that subclasses may override.
	/// </summary>
	public virtual void Main()
	{
	}
}
