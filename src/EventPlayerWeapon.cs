/*
 * On an event, turns the player's main weapon on with ActivateMainOrEventWeapon, or off with
 * DeactivateMainWeapon, on the active plane model when a player exists.
 */
using UnityEngine;

[System.Serializable]
public class EventPlayerWeapon : MonoBehaviour 
{
	public bool main_cannon_active = true;

	// EVENT TRIGGER
	public virtual void OnRunEvent()
	{
		if(!enabled)
			return;

		if(player_controller.s_instance != null)
		{
			if(main_cannon_active)
				player_controller.s_instance.GetActivePlaneModel().ActivateMainOrEventWeapon();
			else
				player_controller.s_instance.GetActivePlaneModel().DeactivateMainWeapon();
		}
	}
}
