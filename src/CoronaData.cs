/*
 * One registered corona in CoronaParticler: its owner transform, type index and fixed particle
 * position.
 */
using System;
using UnityEngine;

[Serializable]
public class CoronaData
{
    public Transform m_transform;
    public int m_type;
    public Vector3 m_position;
}
