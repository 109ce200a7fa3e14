/*
 * A touch joystick: InitJoystick scales the knob and outline textures to the screen height and
 * hides them, and each UpdateInternal call moves the knob under the tracked touch. The knob is
 * kept inside a circle around the centre, and its offset is turned into a -1..1 position with a
 * per-axis dead zone. CalcBoundaries derives the centre, half-size offset and radius from the
 * knob's current pixelInset, so it must run before the first update. SetPositionFromTouch
 * re-centres the whole joystick where a new touch lands.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent (typeof (GUITexture))]
public class Joystick_2 : MonoBehaviour {
	public Vector2 position;
	
	public Vector2 deadZone = Vector2.zero;
	public bool normalize = true;
	
	public int tapCount;
	
	[NonSerialized]
	static private float tapTimeDelta = 0.3F; //Time allowed between taps
	
	public GUITexture gui_texture;
	public GUITexture gui_texture_outline;
	
	/// <summary>
	/// -1 means no finger is captured; while it stays -1, every update re-centres the joystick
	/// under the touch.
	/// </summary>
	private int lastFingerId = -1;
	private float tapTimeWindow;

	private Rect	defaultRect;
	private Vector2 guiTouchOffset;
	private Vector2 guiCenter;
	private float	joy_radius = 10.0f;
	
	public	virtual	void	InitJoystick(){
		// Sizes are relative to a 1024-pixel screen height; e.g. a 768-high iPhone screen gives
		// 0.75 * 1.5 = 1.125.
		float	w_ratio	= PlatformUtils.GetScreenHeight()/1024.0f;
		if( PlatformUtils.IsIPhone() )	w_ratio	*= 1.5f;
		else							w_ratio	*= 1.25f;
		
		Rect	w_inset			= gui_texture.pixelInset;
		w_inset.width			= w_inset.width * w_ratio;
		w_inset.height			= w_inset.height* w_ratio;
		gui_texture.pixelInset	= w_inset;
		
		w_inset					= gui_texture_outline.pixelInset;
		w_inset.width			= w_inset.width * w_ratio;
		w_inset.height			= w_inset.height* w_ratio;
		gui_texture_outline.pixelInset	= w_inset;
		
		CalcBoundaries();
		
		gui_texture.enabled				= false;
		gui_texture_outline.enabled		= false;
	}
	
	//--------------------------------------------------------------
	public virtual void CalcBoundaries() {
		defaultRect = gui_texture.pixelInset;
				
		guiTouchOffset.x = defaultRect.width * 0.5f;
		guiTouchOffset.y = defaultRect.height * 0.5f;
		
		// The knob may travel 1.5 times its half-width from the centre; e.g. a 64-pixel knob gives
		// an offset of 32 and a radius of 48.
		joy_radius = guiTouchOffset.x * 1.5f;
		
		guiCenter.x = defaultRect.x + guiTouchOffset.x;
		guiCenter.y = defaultRect.y + guiTouchOffset.y;
		
		Rect	w_outline_inset	= gui_texture_outline.pixelInset;
		// Centres the outline on the knob's centre, whatever its own size.
		w_outline_inset.x =guiCenter.x - w_outline_inset.width * 0.5f;
		w_outline_inset.y =guiCenter.y - w_outline_inset.height* 0.5f;
		gui_texture_outline.pixelInset = w_outline_inset;
	} 

	//--------------------------------------------------------------
	public virtual void SetPositionFromTouch(Vector2 _touch_pos) {
		gui_texture.enabled = true;
		gui_texture_outline.enabled = true;

		Rect	w_inset	= gui_texture.pixelInset;
		w_inset.x = _touch_pos.x - guiTouchOffset.x;
		w_inset.y = _touch_pos.y - guiTouchOffset.y;
		gui_texture.pixelInset = w_inset;

		CalcBoundaries();
		// ResetInternal restores defaultRect, which CalcBoundaries has just set to the
		// touch-centred inset, so the knob stays under the touch while the finger capture is
		// cleared.
		ResetInternal();
	} 

	//--------------------------------------------------------------
	public	virtual	void ResetInternal() {
		gui_texture.pixelInset = defaultRect;	
		lastFingerId = -1;
	} 
	
	//--------------------------------------------------------------
	public	virtual	void	UpdateInternal() {
		int touch_idx	= PlatformUtils.GetTouchFingerId();
		if( touch_idx == -1 ){
			gui_texture.enabled = false;
			gui_texture_outline.enabled = false;
			ResetInternal();
		}
		else{
			Vector2 touch_pos	= PlatformUtils.GetMovingTouchPos();
			Vector2 w_joy_pos	= touch_pos - guiTouchOffset;
			if( lastFingerId == -1 )	// first touch
				SetPositionFromTouch( touch_pos );
			
		    // A finger is captured only when the touch lands on the knob texture.
		    if( gui_texture.HitTest(touch_pos) )
				if( lastFingerId == -1 || lastFingerId != touch_idx )
					lastFingerId = touch_idx;
			
			if( lastFingerId == touch_idx )	{// working with the same touch
				// This reduces to the touch position minus guiCenter.
				Vector2	w_diff	= w_joy_pos - guiCenter + guiTouchOffset;
				// Clamps to the circle; e.g. with radius 48, a diff of (96,0) becomes (1,0), so
				// the knob is placed 48 pixels right of centre.
				if( w_diff.sqrMagnitude > joy_radius*joy_radius ){
					w_diff	/= w_diff.magnitude;
					w_joy_pos	= guiCenter - guiTouchOffset + w_diff * joy_radius;
				}
				Rect	w_inset	= gui_texture.pixelInset;
				w_inset.x	=	w_joy_pos.x;
				w_inset.y	=	w_joy_pos.y;
				gui_texture.pixelInset	= w_inset;
			}
			else
				ResetInternal();
	    }
		
		// Get a value between -1 and 1 based on the joystick touch position relative to center
	    position.x =  (gui_texture.pixelInset.x + guiTouchOffset.x - guiCenter.x) / joy_radius;
	    // Because of the clamp, both axes stay within -1..1 before the dead zone is applied.
	    position.y =  (gui_texture.pixelInset.y + guiTouchOffset.y - guiCenter.y) / joy_radius;
	
		// Adjust for dead zone
		var absoluteX = Mathf.Abs (position.x);
		var absoluteY = Mathf.Abs (position.y);
		
		// Rescaling keeps the output continuous at the dead-zone edge; e.g. deadZone.x 0.2 and
		// position 0.6 give (0.6 - 0.2) / 0.8 = 0.5.
		if (absoluteX < deadZone.x) 
			// Report the joystick as being at the center if it is within the dead zone
			position.x = 0;
		else if (normalize) 
			// Rescale the output after taking the dead zone into account
			position.x = Mathf.Sign(position.x) * (absoluteX - deadZone.x) / (1 - deadZone.x); 
		
        if (absoluteY < deadZone.y) 
            // Same thing here
			position.y = 0;
		else if (normalize)
            // Same thing here
			position.y = Mathf.Sign(position.y) * (absoluteY - deadZone.y) / (1 - deadZone.y);
	}
}
