/*
 * Copies float_value into the shared material property named property_name. Awake writes
 * default_float_value first; after that, OnWillRenderObject writes only when the value has changed
 * since the last write.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class MaterialAnimationFloat : MonoBehaviour
{
	#region Variables

	public float float_value;
	public float default_float_value;
	public string property_name;

	private Material m_material;
	private Renderer m_renderer;
	private float m_prev_float_value;
	#endregion

	public void Awake()
	{
		m_renderer = renderer;

		if(m_renderer)
		{
			m_material = m_renderer.sharedMaterial;
			// This is the shared material, so every renderer using it sees the value.
			m_material.SetFloat(property_name, default_float_value);

			float_value = default_float_value;
			m_prev_float_value = default_float_value;
		}
	}
	
	public void OnWillRenderObject()
	{
		if ((m_material != null) && (float_value != m_prev_float_value))
		{
			m_material.SetFloat(property_name, float_value);
			m_prev_float_value = float_value;
		}
	}
}
