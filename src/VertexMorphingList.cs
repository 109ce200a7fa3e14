/*
 * Holds an inspector-editable array of serializable records on a component, each pairing two
 * meshes with a maximum delta value.
 */
using UnityEngine;

using System;

[Serializable]
public class VertexMorphingInfo {
    public Mesh m_mesh;
    public Mesh m_mesh_destroyed;
    public float m_max_delta;
    public VertexMorphingInfo () {}
}
[Serializable]
public class VertexMorphingList : MonoBehaviour {
    public VertexMorphingInfo[] vertex_morphing_list;
    public virtual void Main() {
    }
}
