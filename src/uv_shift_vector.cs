/*
 * Scrolls two UV offsets packed in one Vector4 and writes it each frame to the shared material's
 * vector property named vector_name; x and y advance by the first speed pair, z and w by the
 * second, each wrapped into 0 to 1.
 */
using UnityEngine;

[System.Serializable]
public class uv_shift_vector : MonoBehaviour {
	public float u1_shift;
	public float v1_shift;
	public float u2_shift;
	public float v2_shift;
	public string vector_name;
	
	private Vector4 m_uv;
	private Renderer m_renderer;
	
	public uv_shift_vector() {
		u1_shift = 0.5f;
		v1_shift = 0.5f;
		u2_shift = 0.5f;
		v2_shift = 0.5f;
		vector_name = "_VectorName";
		m_uv = Vector4.zero;
	}

	public virtual void Start () {
		m_renderer = GetComponent<Renderer>();
	}
	
	public virtual void Update () {
		// Update UV
		m_uv.x = Mathf.Repeat(m_uv.x + Time.deltaTime * u1_shift, 1);
		m_uv.y = Mathf.Repeat(m_uv.y + Time.deltaTime * v1_shift, 1);
		m_uv.z = Mathf.Repeat(m_uv.z + Time.deltaTime * u2_shift, 1);
		m_uv.w = Mathf.Repeat(m_uv.w + Time.deltaTime * v2_shift, 1);
		m_renderer.sharedMaterial.SetVector(vector_name, m_uv);
	}
}
