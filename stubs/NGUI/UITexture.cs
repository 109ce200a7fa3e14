// Stand-in for NGUI's UITexture (UI plug-in; not rebuilt): a widget showing a texture.
using UnityEngine;

public class UITexture : UIWidget
{
	public Texture mainTexture;
}
