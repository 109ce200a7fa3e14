/*
 * On Awake, sets this object's UITexture from GUIMy.LoadGUITexture using texture_filename; an
 * empty name or a missing UITexture leaves it unchanged.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
public class LoadResourceGuiTexture : MonoBehaviour
{
	
	//
	// Fields
	//
	
	public string texture_filename;
	
	//
	// Methods
	//
	
	public virtual void Awake()
	{
		if (String.IsNullOrEmpty(texture_filename))
		{
			return;
		}
		UITexture gui_texture = (UITexture)GetComponent(typeof(UITexture));
		if (gui_texture)
		{
			gui_texture.mainTexture = GUIMy.LoadGUITexture(texture_filename);
		}
	}
	
	public virtual void Main()
	{
	}
}
