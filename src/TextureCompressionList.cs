/*
 * Holds an inspector list that pairs textures with a mip-map flag, which defaults to true; it only
 * stores this data.
 */
using UnityEngine;

[System.Serializable]
public class TextureCompressionInfo
{
    public Texture	m_texture;
    public bool		m_mip_map;

    public TextureCompressionInfo()
    {
        m_mip_map = true;
    }
}

[System.Serializable]
public class TextureCompressionList : MonoBehaviour
{
    public TextureCompressionInfo[] texture_compression;
}
