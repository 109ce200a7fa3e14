/*
 * Counts down from destroyed_count, one step per OnPathDestroy, and sends OnDestroyMy to its own
 * object on reaching zero.
 */
using UnityEngine;

[System.Serializable]
public class destroyed_counter : MonoBehaviour {
	// Editable properties
	public int    destroyed_count;
	public bool   show_health;
	// Properties
	private int   m_destroyed_cnt;
	// Awake
	public virtual void  Awake () {
		m_destroyed_cnt = destroyed_count;
	}
	
	// OnPathDestroy
	public virtual void  OnPathDestroy () {
		m_destroyed_cnt--;
		// Because the test is <= 0, every call after zero sends the message again.
		if (m_destroyed_cnt <= 0)
			gameObject.SendMessage("OnDestroyMy");
	}
	
	// ShowGuiHealth
	public virtual void  ShowGuiHealth () {
	
	}
}
