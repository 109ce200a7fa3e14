/*
 * Declares serializable entries pairing a material with texture bytes in a TextAsset and an alpha
 * flag, plus a MonoBehaviour holding an array of them.
 */
using System;
using UnityEngine;

[Serializable]
public class	TextureMaterialInfo
{
	public Material	material				= null;
	public TextAsset	texture_bytes			= null;
	public bool		alpha					= false;

	Texture	m_orig_texture		= null;
}

[Serializable]
public class	LoadResourceTexture : MonoBehaviour {
	public TextureMaterialInfo[]	texture_material_info	= null;

}
