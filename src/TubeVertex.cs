/*
 * A serializable tube point with a radius and a color; the constructor replaces the defaults of
 * origin, 1 and white.
 */
using UnityEngine;

[System.Serializable]
public class TubeVertex
{
	public Vector3 point = Vector3.zero;
	public float radius = 1;
	public Color color = Color.white;
	
	public TubeVertex (Vector3 pt, float r, Color c)
        {
        point = pt;
        radius = r;
        color = c;
        }
}
