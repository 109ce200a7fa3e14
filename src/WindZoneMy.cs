/*
 * Publishes this object's position, inverse radius and intensity as global shader values every
 * frame, in edit mode too.
 */
using UnityEngine;

[System.Serializable]
[ExecuteInEditMode]
public class WindZoneMy : MonoBehaviour {
	public float radius = 10;
	public float intensity = 1;
	public Material material;
	private Transform m_transform;

	public virtual void Start() {
		// Update reads this cached transform, so Start must run first.
		m_transform = transform;
	}
	
	public virtual void Update() {
		// The w component holds 1/radius; radius 10 gives 0.1.
		Shader.SetGlobalVector( "_LanvoraWindZonePosGlobal", new Vector4( m_transform.position.x, m_transform.position.y, m_transform.position.z, 1f / radius ) );
		Shader.SetGlobalFloat( "_LanvoraWindZoneIntensityGlobal", intensity );
	}
}
