/*
 * Sends the main camera's output into a screen-sized texture, publishes it to shaders as
 * _GrabTextureMobile, and adds a child camera that draws that texture back and then renders one
 * layer on top.
 */
using UnityEngine;

public class DistortionMobileLanvora : MonoBehaviour
{

    public RenderTextureFormat RenderTextureFormat;
    public float Scale = 1f;

    public FilterMode FilterMode = FilterMode.Point;
    public LayerMask CullingMask;

    public bool flamethrower_distortion;
    public static bool s_flamethrower_enabled = true;

    private RenderTexture renderTexture;
    private Camera m_render_camera;

    /// <summary>
    /// Needs Camera.main to exist.
    /// </summary>
    void Initialize()
    {
        GameObject render_camera_go = new GameObject("RenderTextureCamera");
        m_render_camera = render_camera_go.AddComponent<Camera>();
        Camera main_camera = Camera.main;

        m_render_camera.CopyFrom(main_camera);
        // One higher than the main camera's depth, so it renders afterwards.
        m_render_camera.depth = Camera.main.depth + 1;
        // Clears only depth, so the image blitted in OnPreRender stays underneath.
        m_render_camera.clearFlags = CameraClearFlags.Depth;
        // Mask value 2 selects a single layer.
        m_render_camera.cullingMask = 2;
        // Parenting makes the child camera follow the main camera's movement.
        render_camera_go.transform.parent = main_camera.transform;

        // The texture is created once and reused on later initializations.
        if (renderTexture == null)
        {
            renderTexture = new RenderTexture(Screen.width, Screen.height, 16);
            renderTexture.DiscardContents();
            renderTexture.filterMode = FilterMode.Point;
        }

        Camera.main.targetTexture = renderTexture;
        Shader.SetGlobalTexture("_GrabTextureMobile", renderTexture);

        CameraOnPreRender2 cor = (CameraOnPreRender2)render_camera_go.AddComponent(typeof(CameraOnPreRender2));
        cor.SetMainCamRenderTexture(renderTexture);
		cor.SetMainCamera(Camera.main);
        cor.SetCamera(m_render_camera);
    }

    public RenderTexture GetRenderTexture()
    {
        return renderTexture;
    }

    void OnDisable()
    {
        if (m_render_camera != null)
        {
            m_render_camera.gameObject.SetActive(false);
            if (Camera.main != null)
                Camera.main.targetTexture = null;
        }
    }

    void OnEnable()
    {
        // With flamethrower_distortion set, enabling does nothing while the static switch is off.
        if (s_flamethrower_enabled || !flamethrower_distortion)
        {
            if (m_render_camera == null)
            {
                Initialize();
            }

            if (m_render_camera != null)
            {
                m_render_camera.gameObject.SetActive(true);
                if (Camera.main != null)
                    Camera.main.targetTexture = renderTexture;
            }
        }
    }
}
