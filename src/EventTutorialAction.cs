using UnityEngine;

/// <summary>
/// A step of the tutorial level: starts the player's tutorial action with its hint text; the
/// player's own action ends it (player_controller.StartTutorialAction).
/// </summary>
[System.Serializable]
public class EventTutorialAction : EventBase
{
	public TutorialActionType tutorial_action = TutorialActionType.TA_NONE;
	public TextID text_id = TextID.TEXT_NONE;

	// EVENT TRIGGER
	public override void OnRunEvent()
	{
		if(!enabled)
			return;

		if(player_controller.s_instance != null)
			player_controller.s_instance.StartCoroutine(player_controller.s_instance.StartTutorialAction(tutorial_action, text_id));
	}
}
