// Stand-in for UnityEngine.Mesh, MeshFilter and BoneWeight (engine not rebuilt; the arrays are kept, normals and bounds are computed).
namespace UnityEngine
{
	public struct BoneWeight
	{
		public int boneIndex0;
		public float weight0;
	}

	public sealed class Mesh : Object
	{
		Vector3[] m_vertices = new Vector3[0];
		Vector3[] m_normals = new Vector3[0];
		Vector2[] m_uv = new Vector2[0];
		Color[] m_colors = new Color[0];
		int[] m_triangles = new int[0];
		BoneWeight[] m_bone_weights = new BoneWeight[0];
		Matrix4x4[] m_bindposes = new Matrix4x4[0];

		public Bounds bounds { get; set; }

		// The arrays go in and out as copies, as in the engine.
		public Vector3[] vertices
		{
			get { return (Vector3[])m_vertices.Clone(); }
			set { m_vertices = (Vector3[])value.Clone(); RecalculateBounds(); }
		}

		public Vector3[] normals { get { return (Vector3[])m_normals.Clone(); } set { m_normals = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])m_uv.Clone(); } set { m_uv = (Vector2[])value.Clone(); } }
		public BoneWeight[] boneWeights { get { return (BoneWeight[])m_bone_weights.Clone(); } set { m_bone_weights = (BoneWeight[])value.Clone(); } }
		public Matrix4x4[] bindposes { get { return (Matrix4x4[])m_bindposes.Clone(); } set { m_bindposes = (Matrix4x4[])value.Clone(); } }

		public int[] triangles
		{
			get { return (int[])m_triangles.Clone(); }
			set { m_triangles = (int[])value.Clone(); RecalculateBounds(); }
		}

		// Each vertex gets the normalised sum of the (area-weighted) normals of its triangles.
		public void RecalculateNormals()
		{
			Vector3[] n = new Vector3[m_vertices.Length];
			for (int i = 0; i + 2 < m_triangles.Length; i += 3)
			{
				int a = m_triangles[i], b = m_triangles[i + 1], c = m_triangles[i + 2];
				Vector3 face = Vector3.Cross(m_vertices[b] - m_vertices[a], m_vertices[c] - m_vertices[a]);
				n[a] += face;
				n[b] += face;
				n[c] += face;
			}
			for (int i = 0; i < n.Length; i++)
				n[i] = n[i].normalized;
			m_normals = n;
		}

		public void RecalculateBounds()
		{
			if (m_vertices.Length == 0)
			{
				bounds = new Bounds(Vector3.zero, Vector3.zero);
				return;
			}
			Vector3 min = m_vertices[0], max = m_vertices[0];
			foreach (Vector3 v in m_vertices)
			{
				min = new Vector3(Mathf.Min(min.x, v.x), Mathf.Min(min.y, v.y), Mathf.Min(min.z, v.z));
				max = new Vector3(Mathf.Max(max.x, v.x), Mathf.Max(max.y, v.y), Mathf.Max(max.z, v.z));
			}
			bounds = new Bounds((min + max) * 0.5f, max - min);
		}

		internal Mesh Copy()
		{
			// The arrays are only ever replaced, never written into, so the copy may share them.
			Mesh copy = new Mesh();
			copy.name = name + " Instance";
			copy.m_vertices = m_vertices;
			copy.m_normals = m_normals;
			copy.m_uv = m_uv;
			copy.m_colors = m_colors;
			copy.m_triangles = m_triangles;
			copy.m_bone_weights = m_bone_weights;
			copy.m_bindposes = m_bindposes;
			copy.bounds = bounds;
			return copy;
		}
	}

	public sealed class MeshFilter : Component
	{
		Mesh m_shared_mesh;
		Mesh m_instance;

		public Mesh sharedMesh { get { return m_shared_mesh; } set { m_shared_mesh = value; } }

		// Like the engine, the first read makes this filter its own copy of the shared mesh.
		public Mesh mesh
		{
			get
			{
				if (m_shared_mesh && m_shared_mesh != m_instance)
				{
					m_instance = m_shared_mesh.Copy();
					m_shared_mesh = m_instance;
				}
				return m_shared_mesh;
			}
			set { m_shared_mesh = value; m_instance = value; }
		}
	}
}
