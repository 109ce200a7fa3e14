/*
 * On an event, passes this component's bonus and victory settings to
 * globals.s_instance.MissionVictory, logging an error instead when no globals instance exists.
 */
using UnityEngine;

[System.Serializable]
public class EventMissionVictory : EventBase 
{
	public float bonus_delay;
	public Transform bonus_transform;
	public bool spawn_bonus;
	public float victory_delay;

	/// <summary>
	/// Defaults are a 5 s bonus delay, bonus spawning on and a 10 s victory delay; values
	/// serialized in the inspector replace them.
	/// </summary>
	public EventMissionVictory()
	{
		bonus_delay = 5.0f;
		spawn_bonus = true;
		victory_delay = 10.0f;
	}

	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;
		
		if(globals.s_instance == null)
			Debug.LogError("!!! FATAL Missing globals.s_instance in EventMissionVictory");		
		else
			globals.s_instance.MissionVictory(bonus_delay, bonus_transform, spawn_bonus, victory_delay);
	}

}
