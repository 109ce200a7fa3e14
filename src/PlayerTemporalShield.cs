/*
 * Shows a timed shield on the player. Activation sets the shield tint, turns the shield on through
 * PlayerSpecialWeapon and refreshes the health bar. A per-frame coroutine then counts down, blinks
 * the tint near the end, and finally turns the shield off and hides the object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class PlayerTemporalShield : MonoBehaviour
{
	public Color color_start;
	public Color color_blink;
	public Material shield_material;
	
	public virtual void  ActivateTemporalShield ( float  _shield_time ,  float  _blik_time  )
	{
		// Stops any countdown already running, so a repeat activation restarts the full time
		// instead of running two timers at once.
		StopAllCoroutines();
		this.gameObject.SetActive(true);
		StartCoroutine( this.ActivateTemporalShieldTimedCR( _shield_time, _blik_time) );
	}
	
	
	public virtual void  DeactivateTemporalShield (  )
	{
		PlayerSpecialWeapon.DeactivateTemporalShield();
		
		this.gameObject.SetActive(false);
	}
	
	
	public virtual IEnumerator  ActivateTemporalShieldTimedCR ( float  _shield_time ,  float  _blik_time  )
	{
		if ( this.shield_material )
		{
			this.shield_material.SetColor("_TintColor", this.color_start);
		}
		PlayerSpecialWeapon.ActivateTemporalShield();
		player_controller.s_instance.UpdateHealthBar();
		float shield_timer = _shield_time;
		float blik_delta_time = 0.0f;
		bool blink_color_s_b = false;
		while(shield_timer > 0)
		{
			shield_timer -= Time.deltaTime;
			if ( (shield_timer < _blik_time) )
			{
				blik_delta_time += Time.deltaTime;
				// The tint flips each time more than 0.1 s has built up, and the first flip shows
				// color_blink. For example, with a 5 s shield and 1 s of blinking, flipping starts
				// after about 4 s.
				if ( (blik_delta_time > 0.1f) )
				{
					blik_delta_time = 0.0f;
					if ( this.shield_material )
					{
						this.shield_material.SetColor("_TintColor", blink_color_s_b ? this.color_start : this.color_blink);
					}
					blink_color_s_b = (blink_color_s_b == false);
				}
			}
			yield return null;
		}
		PlayerSpecialWeapon.DeactivateTemporalShield();
		player_controller.s_instance.UpdateHealthBar();
		this.gameObject.SetActive(false);
	}
	
	
}
