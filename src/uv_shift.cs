/*
 * Scrolls the main texture offset of the renderer's shared material each frame by u_shift and
 * v_shift per second. Coroutines ramp these speeds up from zero or down to zero, and a stop keeps
 * the speeds it interrupted for the next start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class uv_shift : MonoBehaviour {
	public float u_shift;
	public float v_shift;
	public float start_blend_time;
	public float stop_blend_time;
	
	private Vector2 m_uv;
	private Renderer m_renderer;
	private float m_saved_u_shift;
	private float m_saved_v_shift;
	private bool m_stopped;
	
	public uv_shift() {
		u_shift = 0.5f;
		v_shift = 0.5f;
		m_uv = Vector2.zero;
	}

	public virtual void Start () {
		m_renderer = GetComponent<Renderer>();
		// Scrolling resumes from the material's current offset instead of from zero.
		m_uv = m_renderer.sharedMaterial.mainTextureOffset;
		if (start_blend_time > 0)
			StartCoroutine(StartUVShiftCR());		
	}
	
	/// <summary>
	/// Mathf.Repeat keeps each coordinate in 0 to 1, so 0.9 plus a step of 0.2 gives 0.1.
	/// </summary>
	public virtual void Update () {
		// Update UV
		m_uv.x = Mathf.Repeat(m_uv.x + Time.deltaTime * u_shift, 1);
		m_uv.y = Mathf.Repeat(m_uv.y + Time.deltaTime * v_shift, 1);
		m_renderer.sharedMaterial.mainTextureOffset = m_uv;	
	}
	
	public virtual Vector2 GetUVPos () {
		return m_uv;
	}

	public virtual void OnStartUVShift () {
		StartCoroutine(StartUVShiftCR());
	}

	public virtual IEnumerator StartUVShiftCR () {
		// After a stop, u_shift is zero or still fading, so the saved speeds are the target.
		float _end_u_shift = m_stopped ? m_saved_u_shift : u_shift;
		float _end_v_shift = m_stopped ? m_saved_v_shift : v_shift;
		m_stopped = false;
		float _blend_time = start_blend_time;
		while (_blend_time > 0) {
			// The ratio falls from 1 toward 0, so speed rises from zero; with start_blend_time 2,
			// one second in gives half the target.
			u_shift = Mathf.Lerp(_end_u_shift, 0, Mathf.Clamp01(_blend_time/start_blend_time));
			v_shift = Mathf.Lerp(_end_v_shift, 0, Mathf.Clamp01(_blend_time/start_blend_time));
			_blend_time -= Time.deltaTime;
			yield return null;
		}
		u_shift = _end_u_shift;
		v_shift = _end_v_shift;
	}

	public virtual void OnStopUVShift () {
		StartCoroutine(StopUVShiftCR());
	}

	public virtual IEnumerator StopUVShiftCR () {
		// Saving only on the first stop keeps later stops from storing already reduced speeds.
		if (!m_stopped) {
			m_saved_u_shift = u_shift;
			m_saved_v_shift = v_shift;
			m_stopped = true;
		}
		float _start_u_shift = u_shift;
		float _start_v_shift = v_shift;
		float _blend_time = stop_blend_time;
		while (_blend_time > 0) {
			u_shift = Mathf.Lerp(0, _start_u_shift, Mathf.Clamp01(_blend_time/stop_blend_time));
			v_shift = Mathf.Lerp(0, _start_v_shift, Mathf.Clamp01(_blend_time/stop_blend_time));
			_blend_time -= Time.deltaTime;
			yield return null;
		}
		u_shift = 0;
		v_shift = 0;
	}
}
