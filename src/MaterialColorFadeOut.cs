using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class MaterialColorFadeOut : MonoBehaviour {
	public Color	dest_color			= Color.black;
	public float	lerp_time			= 1;
	public string	color_property_name	= "_Color";
	public	bool	auto_deactivate;

	//--------------------------------------------------------------
	// This is called if this object is knocked and has to fade out
	public virtual void OnDestroyMy() {
		// Fades over lerp_time seconds once the object is knocked.
		StartCoroutine_Auto( MaterialLerpColorCR() );
	}

	//--------------------------------------------------------------
	// Runs the fade out operation by setting the final color and lerping everything over time
	public virtual IEnumerator MaterialLerpColorCR() {
		Renderer	renderer_my = renderer;
		if( ! renderer_my )	yield break;
		
		// With lerp_time zero or below the loop is skipped and the colour stays unchanged.
		float	w_lerp_timer =	lerp_time;
		Color	start_color	=	renderer_my.material.GetColor( color_property_name );
		
		// So lets start the loop
		while ( w_lerp_timer > 0 ) {
			// Every loop we create a new color by lerping two colors together by a normalized time
			Color current_color = Color.Lerp(dest_color, start_color, w_lerp_timer / lerp_time );

			// Then we set the object's color to this new color
			renderer_my.material.SetColor( color_property_name, current_color );

			// Count down the time we've been going
			w_lerp_timer -= Time.deltaTime;

			// Ok, end the loop and start at the top on the next frame
			yield return null;
		}
		
		if( auto_deactivate )
			gameObject.active	= false;
	}
}
