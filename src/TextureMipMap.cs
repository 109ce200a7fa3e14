/*
 * Sets each listed texture's mip-map bias from its paired value when the component wakes.
 */
using UnityEngine;

[System.Serializable]
public class MipMapBiasInfo
{
    public Texture	m_texture;
    public float	m_mip_map_bias;
}

[System.Serializable]
public class TextureMipMap : MonoBehaviour
{
    public MipMapBiasInfo[] mip_map_bias;

    public virtual void Awake()
    {
        // In the Windows editor the bias is applied only if the global flag enables it; everywhere
        // else it is always applied.
        if (Application.platform == RuntimePlatform.WindowsEditor)
            if (!globals.s_mip_map_bias_enabled_in_editor) return;

        ApplyMipMapBias();
    }

    public virtual void ApplyMipMapBias()
    {
        for (int ix = 0; ix < mip_map_bias.Length; ++ix)
        {
            // Entries with no texture are skipped.
            if (mip_map_bias[ix].m_texture)
                mip_map_bias[ix].m_texture.mipMapBias = mip_map_bias[ix].m_mip_map_bias;
        }
    }
 }
