/*
 * Builds one mesh of small flat square quads, each centred at a random point in a box around the
 * origin, and hands that same Mesh to every caller. The sizes and count are read only when the
 * first GetPreGennedMesh call builds it, so later changes to them are not applied.
 */
using System;
using UnityEngine;

/// <summary>
/// Shared splash geometry for the RainsplashBox children: one mesh of numberOfParticles small flat
/// quads scattered through a box areaSize wide and deep and areaHeight high, built on first use.
/// </summary>
[Serializable]
public class RainsplashManager : MonoBehaviour
{
	public int numberOfParticles = 100;
	public float areaSize = 40.0f;
	public float areaHeight = 15.0f;
	public float particleSize = 0.5f;

	private Mesh m_pre_genned_mesh;

	public virtual Mesh GetPreGennedMesh()
	{
		if (m_pre_genned_mesh == null)
			m_pre_genned_mesh = CreateMesh();
		return m_pre_genned_mesh;
	}

	private Mesh CreateMesh()
	{
		// A negative count is clamped to zero, which gives an empty mesh rather than negative
		// array sizes.
		int cnt = Mathf.Max(0, numberOfParticles);
		Vector3[] vertices = new Vector3[cnt * 4];
		Vector2[] uv = new Vector2[cnt * 4];
		int[] triangles = new int[cnt * 6];
		float half = particleSize * 0.5f;
		for (int i = 0; i < cnt; i++)
		{
			// With the defaults, X and Z fall in -20 to 20 and Y in -7.5 to 7.5.
			Vector3 center = new Vector3(UnityEngine.Random.Range(-areaSize * 0.5f, areaSize * 0.5f), UnityEngine.Random.Range(-areaHeight * 0.5f, areaHeight * 0.5f), UnityEngine.Random.Range(-areaSize * 0.5f, areaSize * 0.5f));
			int v = i * 4;
			vertices[v] = center + new Vector3(-half, 0, -half);
			vertices[v + 1] = center + new Vector3(half, 0, -half);
			vertices[v + 2] = center + new Vector3(half, 0, half);
			vertices[v + 3] = center + new Vector3(-half, 0, half);
			uv[v] = new Vector2(0, 0);
			uv[v + 1] = new Vector2(1, 0);
			uv[v + 2] = new Vector2(1, 1);
			uv[v + 3] = new Vector2(0, 1);
			int t = i * 6;
			// The two triangles are wound clockwise seen from above, so the quad faces up.
			triangles[t] = v;
			triangles[t + 1] = v + 2;
			triangles[t + 2] = v + 1;
			triangles[t + 3] = v;
			triangles[t + 4] = v + 3;
			triangles[t + 5] = v + 2;
		}
		Mesh mesh = new Mesh();
		mesh.vertices = vertices;
		mesh.uv = uv;
		mesh.triangles = triangles;
		mesh.RecalculateNormals();
		return mesh;
	}
}
