/*
 * Registers this object with the shared CoronaParticler while enabled, so a corona particle stands
 * in for its renderer, which Awake hides. OnEnable adds it with corona_type and OnDisable removes
 * it by transform. Both do nothing until a CoronaParticler instance exists and Awake has cached
 * the references.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class CoronaActivator : MonoBehaviour
{
    /// <summary>
    /// Index into CoronaParticler's corona_colors and corona_sizes, so it must be valid for both
    /// arrays.
    /// </summary>
    public int corona_type;

    private Transform m_transform;
    private Renderer m_renderer;
    
    public virtual void OnEnable()
    {
        if (!((UnityEngine.Object)CoronaParticler.s_instance == (UnityEngine.Object)null) && !((UnityEngine.Object)this.m_transform == (UnityEngine.Object)null) && !((UnityEngine.Object)this.m_renderer == (UnityEngine.Object)null))
        CoronaParticler.s_instance.AddCorona(this.m_transform, this.m_renderer, corona_type);
    }
    
    public virtual void OnDisable()
    {
        if (!((UnityEngine.Object)CoronaParticler.s_instance == (UnityEngine.Object)null) && !((UnityEngine.Object)this.m_transform == (UnityEngine.Object)null))
            CoronaParticler.s_instance.RemoveCorona(this.m_transform);
    }
    
    public virtual void Awake()
    {
        this.renderer.enabled = false;
        this.m_transform = this.transform;
        this.m_renderer = this.renderer;
    }
    
    public virtual void Main()
    {
    }
}
