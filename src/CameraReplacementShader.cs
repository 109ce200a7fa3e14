/*
 * Makes the attached camera render with replacement_shader, matching objects by the shader tag
 * named in replacement_tag ("RenderType" by default). It also runs in edit mode, and does nothing
 * when the shader or the camera is missing.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class CameraReplacementShader : MonoBehaviour
{
    public Shader replacement_shader;
    public string replacement_tag;

    public CameraReplacementShader()
    {
        this.replacement_tag = "RenderType";
    }

    public virtual void Start()
    {
        if (!((UnityEngine.Object)replacement_shader == (UnityEngine.Object)null) && !((UnityEngine.Object)this.GetComponent<Camera>() == (UnityEngine.Object)null))
            GetComponent<Camera>().SetReplacementShader(replacement_shader, replacement_tag);
    }
    
    public virtual void Main()
    {
    }
}
