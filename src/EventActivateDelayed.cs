/// <summary>
/// Turns on a list of game objects one by one when the event runs. A coroutine waits between
/// activations so that each object appears at its own delay.
/// </summary>
[System.Serializable]
public class EventActivateDelayed : EventBase 
{
	[System.Serializable]
	public class ActivateObjectInfo
	{
		public UnityEngine.GameObject game_object;
		public float delay;
	}

	public EventActivateDelayed.ActivateObjectInfo[] activate_objects;

	public virtual void OnRunEvent()
	{
		if( !enabled )
			return;
		if( activate_objects.Length != 0 )
			StartCoroutine_Auto( ActivateObjectsDelayed() );
	}
	
	public virtual System.Collections.IEnumerator ActivateObjectsDelayed()
	{
		int length = activate_objects.Length;
		float delta;
		int index = 0;
		while( index < length )
		{
			// Delays count from the event start, so only the gap since the previous entry is
			// waited. For example, delays 1 and 3 give a wait of 1 s and then a wait of 2 s.
			delta = activate_objects[ index ].delay - (index == 0 ? 0 : activate_objects[ index-1 ].delay);
			if( delta > 0 )
				yield return new UnityEngine.WaitForSeconds( delta );
			
			if( activate_objects[ index ].game_object ) 
				activate_objects[ index ].game_object.SetActive( true );
			
			index++;
		}
	}
}
