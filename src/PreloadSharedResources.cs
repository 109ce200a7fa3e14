/*
 * Keeps a single persistent copy of this object across scene loads. Any later copy that finds
 * another one already registered destroys itself.
 */
using System;
using UnityEngine;


[Serializable]
public class PreloadSharedResources : MonoBehaviour
{
	public GUISkin gui_skin;
	public Texture[] textures;
	public AudioClip[] sounds;
	public Material[] materials_load;
	[NonSerialized]
	private static GameObject s_undestroyable_instance;
	
	
	public virtual void  Awake (  )
	{
		if ( PreloadSharedResources.s_undestroyable_instance && (PreloadSharedResources.s_undestroyable_instance != this.gameObject) )
		{
			Destroy( this.gameObject);
		}
		else
		{
			DontDestroyOnLoad( this.gameObject);
			PreloadSharedResources.s_undestroyable_instance = this.gameObject;
			// The kept object is deactivated, so it takes no part in the scene while it keeps
			// holding its references across loads.
			PreloadSharedResources.s_undestroyable_instance.SetActive(false);
		}
	}
	
	
}
