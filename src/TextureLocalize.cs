/*
 * Swaps each listed material's main texture between its original and Chinese version, chosen by
 * the global Chinese-version flag, when the component wakes.
 */
using UnityEngine;

[System.Serializable]
public class TextureLocalizeInfo
{
    public Material m_material;
    public Texture m_orig_texture;
    public Texture m_chinese_texture;

}

[System.Serializable]
public class TextureLocalize : MonoBehaviour
{
    public TextureLocalizeInfo[] texture_localize_list;

    public TextureLocalize()
    {
    }
    public virtual void Awake()
    {
        // On every platform other than the Windows editor, Awake returns at once and leaves the
        // materials unchanged.
        if (Application.platform != RuntimePlatform.WindowsEditor)
            return;

        for (int i = 0; i < texture_localize_list.Length; ++i)
        {
            // Entries without a material are skipped.
            if (texture_localize_list[i].m_material != null)
                texture_localize_list[i].m_material.mainTexture = (globals.s_chinese_version) ?
                                            texture_localize_list[i].m_chinese_texture : texture_localize_list[i].m_orig_texture;
        }
    }
 }
