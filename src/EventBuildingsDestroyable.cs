/*
 * Sets the shared static flag on DestroyableSimple that controls whether buildings can be
 * destroyed.
 */
using UnityEngine;

[System.Serializable]
public class EventBuildingsDestroyable : MonoBehaviour 
{
	public bool buildings_destroyable = true;
	
	public virtual void OnRunEvent ()
	{
		if( !enabled )
			return;
		
		DestroyableSimple.s_buildings_destroyable = buildings_destroyable;
	}
}
