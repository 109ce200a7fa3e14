// Stand-in for NGUI's UIAtlas (UI plug-in; not rebuilt): a sprite atlas that can point at a replacement atlas.
using UnityEngine;

public class UIAtlas : MonoBehaviour
{
	// Sprites of a reference atlas are taken from its replacement while one is set.
	public UIAtlas replacement;
}
