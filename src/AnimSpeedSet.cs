/*
 * Plays a list of Animation components once at a shared speed: Start deactivates the whole root
 * hierarchy, and only the first RunEvents call plays each listed component.
 */
using UnityEngine;

[System.Serializable]
public class AnimSpeedSet : MonoBehaviour
{
	public Animation[] animation_list;
	public float       anim_speed = 1.0f;
	private bool       m_triggered = false;

	public AnimSpeedSet ()
	{
		anim_speed = 1;
	}
	
	
	public virtual void Start ()
	{
		transform.root.gameObject.SetActiveRecursively (false);
	}
	
	public virtual void RunEvents ()
	{
		if (m_triggered)
			return;

		m_triggered = true;

		for (int i = 0; i < this.animation_list.Length; ++i)
		{
			animation_list[ i ].Play ();

			// Every state in the component gets the speed, not only the clip Play started.
			foreach (AnimationState state in animation_list[ i ])
			{
				state.speed = anim_speed;
			}
		}
	}
	
}
