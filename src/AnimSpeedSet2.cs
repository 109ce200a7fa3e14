/*
 * Plays either this object's own Animation or a listed set, setting each state's speed and start
 * time and sampling the pose at once. Start and OnRunEvent both trigger playback when their flags
 * allow. SetAnimInfo must run before them to change offset and speed, and OnDestroyMy stops the
 * same targets.
 */
using UnityEngine;

[System.Serializable]
public class AnimSpeedSet2 : MonoBehaviour
{
	public Animation[] animation_list;
	public float       anim_speed;
	public float       anim_time;
	public bool        on_start;
	public bool        on_run_event;
	public bool        play_automatically;
	public bool        on_destroy_stop;
	
	private bool       m_triggered;
	private Animation  m_animation;
	private float      m_anim_time_offset = 0.0f;
	
	public AnimSpeedSet2 ()
	{
		anim_speed         = 1;
		on_start           = true;
		on_run_event       = true;
		play_automatically = true;
	}
	
	public virtual void Awake ()
	{
		// An empty list falls back to this object's Animation, and from then on play and stop
		// ignore the list.
		if (this.animation_list.Length == 0)
			m_animation = this.animation;
	}
	
	public virtual void Start ()
	{
		if (on_start)
			OnPlayAnimation ();
	}
	
	public virtual void OnRunEvent ()
	{
		if (on_run_event)
			OnPlayAnimation ();
	}
	
	public virtual void OnPlayAnimation ()
	{
		if (m_animation)
			SetAnimationStates (m_animation);
		else for (int i = 0; i < this.animation_list.Length; ++i)
		{
			SetAnimationStates (animation_list[ i ]);
		}
	}
	
	private void SetAnimationStates (Animation _animation)
	{
		_animation.Play ();
		
		foreach (AnimationState state in _animation)
		{
			// With play_automatically off, speed 0 freezes the clip at the chosen time.
			state.speed = !play_automatically ? 0 : anim_speed;
			
			if (anim_time != 0 || m_anim_time_offset != 0)
			{
				// For example, anim_time 0.5 with offset 0.25 starts every state at 0.75.
				state.time = anim_time + m_anim_time_offset;
			}
		}
		
		// Sample applies the pose now, so a frozen clip shows its set time.
		_animation.Sample ();
	}
	
	public virtual void OnDestroyMy ()
	{
		if (m_animation)
			m_animation.Stop ();
		else for (int i = 0; i < this.animation_list.Length; ++i)
		{
			animation_list[ i ].Stop ();
		}
		
	}
	
	public virtual void SetAnimInfo (float _time_offset, float _anim_speed)
	{
		m_anim_time_offset = _time_offset;
		anim_speed = _anim_speed;
	}
}
