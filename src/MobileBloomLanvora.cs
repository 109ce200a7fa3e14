/*
 * Adds bloom to the attached camera's image unless a global quality setting turns bloom off. Start
 * finds the shader, checks device support and picks a texture format, then builds the material;
 * the support check must follow FindShaders because it reads the shader. Each frame, OnRenderImage
 * runs two passes into quarter-size temporary textures, then composites the result over the
 * source. OnDisable destroys the material, and the next rendered frame rebuilds it if the shader
 * is still set.
 */
using UnityEngine;

[System.Serializable]
[RequireComponent (typeof(Camera))]
[AddComponentMenu ("Image Effects/Mobile Bloom")]
[ExecuteInEditMode]
public class MobileBloomLanvora : MonoBehaviour
{
	[Range(0.0f, 1.5f)]
	public float threshhold  = 0.25f;
	
	[Range(0.0f,2.5f)]
	public float intensity  = 0.75f;
	
	public Shader bloomShader;

	/// <summary>
	/// Built at runtime with DontSave, so it is never written into the scene, and destroyed again
	/// in OnDisable.
	/// </summary>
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
        if (!bloomShader) bloomShader=Shader.Find("Hidden/MobileBloomLanvora");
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
		
		// RGB565 is used for the temporary textures when the device can render into it; otherwise
		// the default format stays.
		rtFormat = SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565) ? RenderTextureFormat.RGB565 : RenderTextureFormat.Default;
		return true;
    }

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
		// The quality setting is rechecked every frame, so turning bloom off in settings disables
		// the effect during play.
		if(RenderSettingsMy.s_instance != null && RenderSettingsMy.s_instance.GetQualityInfo() != null && RenderSettingsMy.s_instance.GetQualityInfo().use_bloom == false)
		   enabled = false;
		else
		{		
        	if (!enabled) return;
        	if (!apply && bloomShader) CreateMaterials();
        	if (!apply) return;

			// Integer division quarters each side, so a 1920x1080 source gives two 480x270
			// textures.
			RenderTexture vTemp1 	   = RenderTexture.GetTemporary(source.width/4,source.height/4,0, rtFormat);
			RenderTexture vTemp2 	   = RenderTexture.GetTemporary(source.width/4,source.height/4,0, rtFormat);
			
        	apply.SetVector("_Parameter", new Vector4(1.0f, 0f, threshhold, intensity));
			
			Graphics.Blit(source, vTemp1, apply, 1);
			Graphics.Blit(vTemp1, vTemp2, apply, 2); 
		
			// Pass 0 draws the full-size source while sampling the processed quarter-size texture
			// bound as _Bloom.
			apply.SetTexture("_Bloom", vTemp2);
			Graphics.Blit(source, destination, apply, 0);
			
			RenderTexture.ReleaseTemporary(vTemp1);			
			RenderTexture.ReleaseTemporary(vTemp2);
		}
    }
}
