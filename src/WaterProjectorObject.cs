/*
 * Exposes a Projector reference and two UV shift values for inspector editing; it also runs in
 * edit mode.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class WaterProjectorObject : MonoBehaviour {
    public float u_shift = 0.5F;
    public float v_shift = 0.5F;
    public Projector projector;
    public virtual void Main() {
    }
}
