/*
 * On an event, copies the source destroyable's health into the destination, skipping the copy when
 * either one is unassigned or both are the same object.
 */
using UnityEngine;

[System.Serializable]
public class EventCopyHealth : MonoBehaviour 
{
	public destroyable source_destroyable;
	public destroyable dest_destroyable;
	
	public void OnRunEvent()
	{
		if(!enabled)
			return;
			
		if(source_destroyable != null && dest_destroyable != null
		&& source_destroyable != dest_destroyable)
			dest_destroyable.SetCurrentHealth(source_destroyable.GetHealth());
	}


}
