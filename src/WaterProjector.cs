/*
 * Before each render of its object, including in the editor, copies the attached Projector
 * material's "_Projector" matrix into the global shader matrix "_WaterProjector". It returns
 * without effect when no Projector component is present.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

[Serializable]
[ExecuteInEditMode]
public class WaterProjector : MonoBehaviour {
    public float u_shift = 0.5F;
    public float v_shift = 0.5F;
    public virtual void OnWillRenderObject() {
        Projector proj = (Projector)this.GetComponent(typeof(Projector));
        if (!(bool)proj) return;
        var m = proj.material.GetMatrix("_Projector");
        Shader.SetGlobalMatrix("_WaterProjector",m);
    }
    public virtual void Main() {
    }
}
