/*
 * Makes the material alpha flicker: each frame it eases a value toward a random target, clamps it
 * to alpha_min..alpha_max and writes it as the alpha of color_param. The write goes to the shared
 * material or to this renderer's own material, and red, green and blue are always read from the
 * shared material.
 */
using System;
using UnityEngine;

[Serializable]
public	class	MaterialColorBlink : MonoBehaviour
{
	public	float		cross_fade_speed = 1;
	public	float		alpha_min;
	public	float		alpha_max = 1;
	public	string		color_param = "_Color";
	public	bool		shared_material = true;
	
	Vector2				m_uv = Vector2.zero;
	float				m_cross_fade = 0;
	
	// Update is called once per frame
	public virtual void Update ()
	{
		// The random targets reach past 0..1, so the clamp below often holds the value at
		// alpha_min or alpha_max.
		m_cross_fade = Mathf.SmoothStep( m_cross_fade, UnityEngine.Random.Range(-1.5f, 2.5f), cross_fade_speed * Time.deltaTime );
		m_cross_fade = Mathf.Clamp( m_cross_fade, alpha_min, alpha_max );
		
		Color	w_color	= renderer.sharedMaterial.GetColor(color_param);
		w_color.a 		= Mathf.Clamp( m_cross_fade, alpha_min, alpha_max );
		
		if( shared_material )		renderer.sharedMaterial.SetColor( color_param, w_color );
		else						renderer.material.SetColor( color_param, w_color );
	}
}
