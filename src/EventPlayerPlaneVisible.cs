/*
 * On an event, shows or hides the player's plane model through player_controller.s_instance, doing
 * nothing when no player exists.
 */
using UnityEngine;

[System.Serializable]
public class EventPlayerPlaneVisible : MonoBehaviour 
{
	public bool player_plane_visible = true;

	// EVENT TRIGGER
	public virtual void OnRunEvent()
	{
		if(!enabled)
			return;

		if(player_controller.s_instance != null)
			player_controller.s_instance.ActivatePlaneModel(player_plane_visible);
	}
}
