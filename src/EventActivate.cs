/*
 * Turns on every assigned object in the list when the event runs.
 */
using UnityEngine;

[System.Serializable]
public class EventActivate : EventBase
{
	public GameObject[] activate_objects;

	public override void OnRunEvent()
	{
		if( !enabled )
			return;
		int objects_count = activate_objects.Length;
		for ( int n = 0; n < objects_count; ++n)
		{
			// Unassigned or destroyed entries test false in Unity and are skipped.
			if( activate_objects[n] )
				activate_objects[n].SetActive( true );
		}
	}
}
