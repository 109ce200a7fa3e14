using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs the triggers of a stretch that the camera flies through in an animation, while the camera's
/// own trigger check is off (EventCameraAnimation.triggers_enabled unset): each linked trigger runs
/// once the animated object has passed its z. The triggers are the list given, or the Trigger
/// components below this object (inactive ones included).
/// </summary>
[Serializable]
public class TriggerAnimationLinker : MonoBehaviour
{
	public Trigger[] triggers;

	public virtual IEnumerator CheckTriggersByAnimationCR(Transform _animated_trans, bool _check_z)
	{
		List<Trigger> pending = new List<Trigger>();
		if (triggers != null && triggers.Length != 0)
			pending.AddRange(triggers);
		else
			pending.AddRange(GetComponentsInChildren<Trigger>(true));
		if (!_animated_trans)
			yield break;

		// Started right after the camera animation, so it lasts as long as that plays.
		while (pending.Count != 0 && camera_movement.s_instance && camera_movement.s_instance.IsPlayingAnimation())
		{
			if (!_animated_trans)
				yield break;
			Vector3 pos = _animated_trans.position;
			for (int i = pending.Count - 1; i >= 0; i--)
			{
				Trigger trigger = pending[i];
				if (!trigger)
				{
					pending.RemoveAt(i);
					continue;
				}
				if (pos.z >= trigger.transform.position.z)
				{
					pending.RemoveAt(i);
					if (trigger.gameObject.activeInHierarchy)
						trigger.OnTriggerEnterMy();
				}
			}
			yield return null;
		}
	}
}
