/*
 * Holds a mission id set in the inspector; its event handler does nothing.
 */
using UnityEngine;

[System.Serializable]
public class EventLoadScene : MonoBehaviour 
{
	public MissionId mission_id = MissionId.NONE;

	// EVENT TRIGGER
	public void OnRunEvent()
	{
	}
}
