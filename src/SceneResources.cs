/*
 * Holds arrays for loaded textures, meshes and audio clips plus a static instance slot; the
 * collect and release methods have empty bodies and change nothing.
 */
using System;
using UnityEngine;
[Serializable]
public class SceneResources : MonoBehaviour  {
	Texture[] m_loaded_textures;
	Mesh[] m_loaded_meshes;
	AudioClip[] m_loaded_audio;

	[NonSerialized]
	static  SceneResources s_instance;
	//------------------------------
	public static void  ReleaseResources (){
	}

	//-----------------------------
	public virtual void  CollectResourcesInternal (){
	} 

	//------------------------------
	public static void  CollectResources (){
	}

	//------------------------------
	public virtual void  Main (){}
}
