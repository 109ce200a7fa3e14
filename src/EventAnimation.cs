/// <summary>
/// Plays a clip on one Animation component and halts another when the event runs, ramping playback
/// speed over blend_time instead of switching it at once. OnRunEvent swaps in the clip and starts
/// it. It can then wait until shortly before anim_end_time and ease the speed to zero. Each ramp
/// runs as its own SmoothAnimSpeedCR coroutine, which shares blend_time and the zero-speed flags
/// with it.
/// </summary>
[System.Serializable]
public class EventAnimation : EventBase 
{
	public UnityEngine.Animation animation_play;
	public UnityEngine.AnimationClip animation_clip;
	public UnityEngine.Animation animation_stop;
	public float animation_speed = 1;
	public float anim_start_time = 0;
	public float anim_end_time = 0;
	public bool rewind = true;
	public float blend_time = 2;
	public bool keep_enabled_on_zero_speed = false;
	public bool disable_anim_on_zero_speed = false;
	
	public virtual System.Collections.IEnumerator OnRunEvent()
	{
		if( !enabled )
			yield break;
		
		blend_time = UnityEngine.Mathf.Max(0, blend_time);
		
		if( animation_play )
		{
			if( animation_clip && animation_clip != animation_play.clip )
			{
				// Only non-additive states are removed before the new clip is added, so additive
				// layers added by other events keep playing.
				foreach( UnityEngine.AnimationState state in animation_play )
				{
					if( state && state.clip && state.blendMode != UnityEngine.AnimationBlendMode.Additive )
					{
						animation_play.RemoveClip(state.clip);
					}
				}
				
				animation_play.AddClip( animation_clip, animation_clip.name );
				animation_play.clip = animation_clip;
			}

			animation_play.Play();
			
			UnityEngine.AnimationState anim_state = animation_play.clip ? animation_play[ animation_play.clip.name ] : null;
			if( anim_state )
			{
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
			}
			
			//smooth animation to zero before the end
			if( anim_state && anim_end_time != 0 )
			{
				float anim_end_time_plus_blend;
				if( animation_speed > 0 )
				{
					// The wait ends half a blend early because a linear ramp from speed to zero
					// covers half of speed times blend_time. For example, end 10, blend 2 and
					// speed 1 wait until time 9, then slow to a stop near 10.
					anim_end_time_plus_blend = anim_end_time - blend_time * 0.5f * animation_speed;
					while( anim_state && anim_state.time < anim_end_time_plus_blend )
						yield return null;
				}
				else
				{
					anim_end_time_plus_blend = anim_end_time + blend_time * 0.5f * UnityEngine.Mathf.Abs(animation_speed);
					while( anim_state && anim_state.time > anim_end_time_plus_blend )
						yield return null;
				}
				
				if( anim_state )
				{
					if( blend_time > 0 )
						StartCoroutine_Auto( SmoothAnimSpeedCR( anim_state, 0 ) );
					else
						anim_state.speed = 0;
				}
			}
		}
		
		if( animation_stop )
		{
			if( rewind )
			{
				animation_stop.Stop();
			}
			else
			{
				// Only the first state of animation_stop is slowed, because the loop breaks after
				// one.
				foreach( UnityEngine.AnimationState state in animation_stop )
				{
					StartCoroutine_Auto( SmoothAnimSpeedCR( state, 0 ) );
					break;
				}
			}
		}
	}
	
	public virtual System.Collections.IEnumerator SmoothAnimSpeedCR( UnityEngine.AnimationState _anim_state, float _anim_speed )
	{
		float start_speed = _anim_state.speed;
		
		float smooth_time = blend_time;
		while( smooth_time > 0 )
		{
			if( !_anim_state )
				yield break;
			
			// smooth_time counts down from blend_time, so the ratio falls from 1 to 0 and the
			// speed moves from its start value to the target. With blend_time zero the loop is
			// skipped and the target is set at once.
			_anim_state.speed = UnityEngine.Mathf.Lerp( _anim_speed, start_speed, smooth_time / blend_time );
			smooth_time -= UnityEngine.Time.deltaTime;
			yield return null;
		}
		_anim_state.speed = _anim_speed;
		
		if( _anim_speed == 0 )
		{
			if( !keep_enabled_on_zero_speed )
				_anim_state.enabled = false;
			
			if( disable_anim_on_zero_speed && animation_stop != null )
				animation_stop.enabled = false;
		}
	}
}
