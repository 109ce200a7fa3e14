/*
 * Applies a single full-screen shader pass to the attached camera's image, set up the same way as
 * the bloom effect. Start skips setup entirely when a global quality setting turns bloom off;
 * otherwise it finds the shader, checks device support and creates a material that is never saved.
 * Unlike the bloom component, OnRenderImage does not recheck the quality setting each frame.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu ("Image Effects/Mobile Doodle Lanvora")]
[RequireComponent (typeof(Camera))]
[ExecuteInEditMode]
public class MobileDoodleLanvora : MonoBehaviour
{
	[Range(0.0f, 1.5f)]
	public float threshhold  = 0.25f;
	
	[Range(0.0f,2.5f)]
	public float intensity  = 0.75f;
	
	public Shader bloomShader;
	
	public RenderTexture render_texture;

	private Material apply;
	
	private RenderTextureFormat rtFormat = RenderTextureFormat.Default;

    public virtual void Start()
    {
		if(RenderSettingsMy.s_instance != null && RenderSettingsMy.s_instance.GetQualityInfo() != null && RenderSettingsMy.s_instance.GetQualityInfo().use_bloom == false)
		   enabled = false;
		else
		{
        	FindShaders();
        	CheckSupport();
        	CreateMaterials();
		}
    }

    public virtual void FindShaders()
    {
        if (!bloomShader) bloomShader=Shader.Find("Hidden/MobileDoodleLanvora");
    }

    public virtual void CreateMaterials()
    {
        if (!apply)
        {
            apply = new Material(bloomShader);
            apply.hideFlags = HideFlags.DontSave;
        }
    }

    public virtual bool Supported()
    {
        return SystemInfo.supportsImageEffects &&
               SystemInfo.supportsRenderTextures &&
               bloomShader.isSupported;
    }

    public virtual bool CheckSupport()
    {
        if (!Supported())
        {
            enabled = false;
            return false;
        }
		
		rtFormat = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565) ? RenderTextureFormat.RGB565 : RenderTextureFormat.Default;
		return true;
    }

    /// <summary>
    /// Destroying the material here lets OnRenderImage rebuild it after re-enabling, provided the
    /// shader is still assigned.
    /// </summary>
    public virtual void OnDisable()
    {
        if (apply)
        {
            Object.DestroyImmediate(apply);
            apply = null;
        }
    }

    //called by camera to apply image effect
    public virtual void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        if (!enabled) return;
        if (!apply && bloomShader) CreateMaterials();
        if (!apply) return;
        		
		// Copies source to destination through pass 0 at full size, using no temporary textures.
		Graphics.Blit(source, destination, apply, 0);
    }
}
