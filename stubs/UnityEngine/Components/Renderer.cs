// Stand-in for UnityEngine.Renderer and its kinds: MeshRenderer, SkinnedMeshRenderer, LineRenderer, TrailRenderer, ParticleRenderer (engine not rebuilt; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material m_shared_material;
		Material m_instance;
		MaterialPropertyBlock m_property_block;

		public bool enabled { get; set; } = true;
		public int lightmapIndex { get; set; } = -1;
		public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1, 1, 0, 0);

		public Material sharedMaterial { get { return m_shared_material; } set { m_shared_material = value; } }

		// Like the engine, reading material gives this renderer its own copy of the shared material,
		// made once and kept until another shared material is set.
		public Material material
		{
			get
			{
				if (m_shared_material && m_shared_material != m_instance)
				{
					m_instance = new Material(m_shared_material);
					m_instance.name = m_shared_material.name + " (Instance)";
					m_shared_material = m_instance;
				}
				return m_shared_material;
			}
			set { m_shared_material = value; m_instance = value; }
		}

		public void SetPropertyBlock(MaterialPropertyBlock properties)
		{
			if (properties == null)
			{
				m_property_block = null;
				return;
			}
			m_property_block = new MaterialPropertyBlock();
			properties.CopyTo(m_property_block);
		}

		// The world-space box around the local bounds (the mesh's, or a unit box) under the transform.
		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				return TransformBounds(transform.localToWorldMatrix, local);
			}
		}

		internal virtual Bounds LocalBounds()
		{
			return new Bounds(Vector3.zero, new Vector3(1, 1, 1));
		}

		internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
		{
			Vector3 c = local.center, e = local.extents;
			Vector3 min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
			Vector3 max = new Vector3(float.MinValue, float.MinValue, float.MinValue);
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = m.MultiplyPoint(new Vector3(c.x + ((i & 1) != 0 ? e.x : -e.x), c.y + ((i & 2) != 0 ? e.y : -e.y), c.z + ((i & 4) != 0 ? e.z : -e.z)));
				min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
				max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
			}
			return new Bounds((min + max) * 0.5f, max - min);
		}
	}

	public class MeshRenderer : Renderer
	{
		internal override Bounds LocalBounds()
		{
			MeshFilter filter = GetComponent(typeof(MeshFilter)) as MeshFilter;
			return filter && filter.sharedMesh ? filter.sharedMesh.bounds : base.LocalBounds();
		}
	}

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones { get; set; } = new Transform[0];

		internal override Bounds LocalBounds()
		{
			return sharedMesh ? sharedMesh.bounds : base.LocalBounds();
		}
	}

	public class LineRenderer : Renderer
	{
		readonly List<Vector3> m_positions = new List<Vector3>();

		public bool useWorldSpace { get; set; } = true;

		public void SetVertexCount(int count)
		{
			while (m_positions.Count > count)
				m_positions.RemoveAt(m_positions.Count - 1);
			while (m_positions.Count < count)
				m_positions.Add(Vector3.zero);
		}

		// An index outside the vertex count is ignored (the engine logs it and goes on).
		public void SetPosition(int index, Vector3 position)
		{
			if (index >= 0 && index < m_positions.Count)
				m_positions[index] = position;
		}
	}

	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
	}

	public class ParticleRenderer : Renderer
	{
		public float lengthScale { get; set; } = 2f;
		public float maxParticleSize { get; set; } = 0.25f;
	}
}
