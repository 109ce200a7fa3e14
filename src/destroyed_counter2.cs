/*
 * Counts down object destructions and then sends RunEvents or OnForcedDestroy to its own object,
 * depending on run_events.
 */
using UnityEngine;

[System.Serializable]
public class destroyed_counter2 : MonoBehaviour {
		
	// Editable properties
	public int    destroyed_count;
	public bool   run_events;
	public int    secondary_count;
	public GameObject secondary_object;
	// Properties
	private int    m_destroyed_cnt;
	private bool   m_secondary;
	
	// Awake
	public virtual void  Awake () {
		m_destroyed_cnt = destroyed_count;
	}
	
	// OnObjectDestroyed
	public virtual void  OnObjectDestroyed () {
		m_destroyed_cnt--;
		if (m_destroyed_cnt <= 0)	{
			// Once switched, every later call at or below zero messages the secondary object
			// again.
			if (m_secondary) {
				if (run_events)
					secondary_object.SendMessage("RunEvents");
				else
					secondary_object.SendMessage("OnForcedDestroy");
			} else {
				if (run_events)
					gameObject.SendMessage("RunEvents");
				else
					gameObject.SendMessage("OnForcedDestroy");
				// With counts 3 and 2, the third call fires here and the fifth fires on the
				// secondary object.
				if (secondary_object && secondary_count != 0) {
					m_secondary = true;
					m_destroyed_cnt = secondary_count;
				}
			}
		}
	}
}
