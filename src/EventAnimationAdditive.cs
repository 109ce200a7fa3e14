/// <summary>
/// Plays a clip additively on a chosen layer of one Animation component and stops it on another
/// when the event runs, with speed ramps and an optional wait near anim_end_time. The clip is
/// registered under a name built from its own name and the layer. Both the play path and the stop
/// path use that name to find its state.
/// </summary>
[System.Serializable]
public class EventAnimationAdditive : EventBase 
{
	public UnityEngine.Animation animation_play;
	[UnityEngine.Tooltip("animation_clip additivne prehra na animation_play / zastavi na animation_stop")]
	public UnityEngine.AnimationClip animation_clip;
	public UnityEngine.Animation animation_stop;
	public float animation_speed = 1;
	public float anim_start_time = 0;
	public float anim_end_time = 0;
	public bool rewind = true;
	public float blend_time = 2;
	[UnityEngine.Tooltip("layer pre animation_clip")]
	public int additive_layer = 1;
	public UnityEngine.WrapMode wrap_mode = UnityEngine.WrapMode.Default;

	public virtual System.Collections.IEnumerator OnRunEvent()
	{
		if( !enabled )
			yield break;
		
		if( !animation_clip )
			yield break;
		
		blend_time = UnityEngine.Mathf.Max(0, blend_time);
		// Including the layer in the name lets the same clip run as separate states on different
		// layers. For example, a clip named wave on layer 1 becomes wave_layer_1.
		string animation_name = animation_clip.name + "_layer_" + additive_layer;
		
		if( animation_play && animation_clip != animation_play.clip )
		{
			bool anim_exists = false;
			// The name is searched first so that repeated runs reuse the existing state instead of
			// adding the clip again.
			foreach( UnityEngine.AnimationState state in animation_play )
			{
				if( state && state.name == animation_name )
				{
					anim_exists = true;
					break;
				}
			}
			
			if( !anim_exists )
				animation_play.AddClip( animation_clip, animation_name );
			
			UnityEngine.AnimationState anim_state = animation_play[ animation_name ];
			if( anim_state )
			{
				anim_state.layer = additive_layer;
                anim_state.blendMode = UnityEngine.AnimationBlendMode.Additive;
				// WrapMode.Default leaves the state's wrap mode as it was when the clip was added.
				if( wrap_mode != UnityEngine.WrapMode.Default )
					anim_state.wrapMode = wrap_mode;
				
				animation_play.Play( animation_name );
				
				if( rewind )
				{
					if( blend_time > 0 )
					{
						anim_state.speed = 0;
						StartCoroutine_Auto( SmoothAnimSpeedCR( anim_state, animation_speed ) );
					}
					else
						anim_state.speed = animation_speed;

					anim_state.time = anim_start_time;
				}
				else
				{
					if( blend_time > 0 )
						StartCoroutine_Auto( SmoothAnimSpeedCR( anim_state, animation_speed ) );
					else
						anim_state.speed = animation_speed;
				}
				
				//smooth animation to zero before the end
				if( anim_end_time != 0 )
				{
					float anim_end_time_plus_blend;
					if( animation_speed > 0 )
					{
						// The stopping point is moved half a blend early, since a linear ramp to
						// zero covers half of speed times blend_time. With speed -1 and blend 2,
						// the wait instead lasts until the time falls to the end time plus 1.
						anim_end_time_plus_blend = anim_end_time - blend_time * 0.5f * animation_speed;
						while( anim_state.time < anim_end_time_plus_blend )
							yield return null;
					}
					else
					{
						anim_end_time_plus_blend = anim_end_time + blend_time * 0.5f * UnityEngine.Mathf.Abs(animation_speed);
						while( anim_state.time > anim_end_time_plus_blend )
							yield return null;
					}
					
					if( blend_time > 0 )
						StartCoroutine_Auto( SmoothAnimSpeedCR( anim_state, 0 ) );
					else
						anim_state.speed = 0;
				}
			}
		}
		
		if( animation_stop && animation_clip != animation_stop.clip )
		{
			if( rewind )
			{
				// With rewind, the layered state stops at once. Otherwise its speed is eased to
				// zero over blend_time.
				animation_stop.Stop( animation_name );
			}
			else
			{
				UnityEngine.AnimationState anim_state_to_stop = animation_stop[ animation_name ];
                if (anim_state_to_stop)
					StartCoroutine_Auto( SmoothAnimSpeedCR( anim_state_to_stop, 0 ) );
			}
		}
	}
	
	public virtual System.Collections.IEnumerator SmoothAnimSpeedCR( UnityEngine.AnimationState _anim_state, float _anim_speed )
	{
		float start_speed = _anim_state.speed;
		
		float smooth_time = blend_time;
		while( smooth_time > 0 )
		{
			_anim_state.speed = UnityEngine.Mathf.Lerp( _anim_speed, start_speed, smooth_time / blend_time );
			smooth_time -= UnityEngine.Time.deltaTime;
			yield return null;
		}
		_anim_state.speed = _anim_speed;
	}
}
