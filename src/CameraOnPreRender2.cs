/*
 * Blits a supplied texture to the screen before this camera renders and copies another camera's
 * field of view onto this one before culling; SetCamera and SetMainCamera must be called first, or
 * OnPreCull dereferences null.
 */
using UnityEngine;

public class CameraOnPreRender2 : MonoBehaviour
{
    private RenderTexture m_render_texture;
    private RenderTexture m_main_cam_render_texture;

    private Material mat;

    private Camera m_camera;
    private Camera m_main_camera;

    void Awake()
    {
    }

    void OnPreRender()
    {
        if (m_main_cam_render_texture != null)
        {
            Graphics.Blit(m_main_cam_render_texture, null);
        }
    }

	void OnPreCull()
	{
		m_camera.fieldOfView = m_main_camera.fieldOfView;
	}

    public void SetMainCamRenderTexture(RenderTexture _render_texture)
    {
        m_main_cam_render_texture = _render_texture;
    }

    public void SetCamera(Camera _camera)
    {
        m_camera = _camera;
    }

	public void SetMainCamera(Camera _camera)
	{
		m_main_camera = _camera;
	}
	
}
