/*
 * Copies the animatable color field into the renderer's shared material, using _TintColor when the
 * shader has it and the main color otherwise. Awake seeds both the material and the fields with
 * default_color.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;

[Serializable]
[ExecuteInEditMode]
public class MaterialAnimation : MonoBehaviour
{
	#region Variables

	public Color color;
	public Color default_color;

	private Material m_material;
	private Renderer m_renderer;
	private Color m_prev_color;
	private bool m_has_tint_color_property;
	#endregion

	public void Awake()
	{
		m_renderer = renderer;

		if(m_renderer)
		{
			// Editing sharedMaterial affects every renderer that uses this material.
			m_material = m_renderer.sharedMaterial;
			m_has_tint_color_property = m_material.HasProperty("_TintColor");
		
			if (m_has_tint_color_property)
				m_material.SetColor("_TintColor", default_color);
			else
				m_material.color = default_color;

			color = default_color;
			m_prev_color = default_color;
		}
	}
	
	public void OnWillRenderObject()
	{
		// A write happens only when color has changed since the last write; m_material stays null
		// when there is no renderer.
		if ((m_material != null) && (color != m_prev_color))
		{
			if (m_has_tint_color_property)
				m_material.SetColor("_TintColor",  color);
			else
                m_material.color = color;

			m_prev_color = color;
		}
	}
}
