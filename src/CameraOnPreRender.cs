/*
 * Copies a texture supplied through SetMainCamRenderTexture into its own screen-sized texture
 * before this camera renders, then blits that texture to the screen after rendering; until a
 * texture is supplied, nothing is copied before rendering.
 */
using UnityEngine;

public class CameraOnPreRender : MonoBehaviour
{
    private RenderTexture m_render_texture;
    private RenderTexture m_main_cam_render_texture;

    private Material mat;

    void Awake()
    {
        m_render_texture = new RenderTexture(Screen.width, Screen.height, 16);
        m_render_texture.DiscardContents();
        m_render_texture.filterMode = FilterMode.Point;
    }

    void OnPreRender()
    {
        if (m_main_cam_render_texture != null)
        {
            if (!mat)
            {
                mat = new Material(Shader.Find("Hidden/BlitCopy"));
            }
            // Pairs this component's color buffer with the supplied texture's depth buffer before
            // the copy.
            Graphics.SetRenderTarget(m_render_texture.colorBuffer, m_main_cam_render_texture.depthBuffer);
			Graphics.Blit(m_main_cam_render_texture, mat);
        }
    }

    public void SetMainCamRenderTexture(RenderTexture _render_texture)
    {
        m_main_cam_render_texture = _render_texture;
    }

    void OnPostRender()
    {
        RenderTexture.active = null;
        Graphics.Blit(m_render_texture, null);
    }
}
