/*
 * Lazily creates one persistent GlobalResources on a GameObject named "zzz_GlobalResources".
 * CollectResources stores every loaded Shader object in its field.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
public class GlobalResources : MonoBehaviour
{
	private Shader[] m_loaded_shaders;
	[NonSerialized]
	private static GlobalResources s_instance;

	public GlobalResources()
	{
	}

	public static GlobalResources GetInstance()
	{
		// Created on first request and kept across scene loads; later calls return the same
		// component.
		if (s_instance == null)
		{
			GameObject go = new GameObject("zzz_GlobalResources");
			s_instance = (GlobalResources)go.AddComponent(typeof(GlobalResources)) as GlobalResources;
			DontDestroyOnLoad(go);
		}

		return s_instance;
	}

	private void CollectResourcesInternal()
	{
		m_loaded_shaders = Resources.FindObjectsOfTypeAll(typeof(Shader)) as Shader[];
	}

	public static void CollectResources()
	{
		GlobalResources gr_instance = GlobalResources.GetInstance();
		gr_instance.CollectResourcesInternal();
	}

	public virtual void Main()
	{
	}
}
