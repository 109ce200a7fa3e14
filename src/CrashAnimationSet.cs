/*
 * Picks a crash animation entry by requested type or at random, skipping any entry that is null or
 * has no animation.
 */
using System;
using UnityEngine;

[global::System.Serializable]
public class CrashAnimationSet : global::UnityEngine.MonoBehaviour
{
	public virtual CrashAnimationInfo GetCrashAnimationInfo(eCrashAnimType _crash_anim_type)
	{
		if (_crash_anim_type == eCrashAnimType.CAT_LEFT && crash_left_anim != null && crash_left_anim.crash_animation != null)
		{
			return crash_left_anim;
		}
		if (_crash_anim_type == eCrashAnimType.CAT_RIGHT && crash_right_anim != null && crash_right_anim.crash_animation != null)
		{
			return crash_right_anim;
		}
		// Any other type, and a left or right request whose entry is unusable, falls back to the
		// U-turn entry, or null if that is unusable too.
		if (crash_u_turn_anim != null && crash_u_turn_anim.crash_animation != null)
		{
			return crash_u_turn_anim;
		}
		return null;
	}

	public virtual CrashAnimationInfo GetCrashAnimationInfoRandom()
	{
		// Range(0, 2) gives 0 or 1, so a usable left wins half the time. Otherwise right is tried,
		// so null can come back even when left is usable.
		if (crash_left_anim != null && crash_left_anim.crash_animation != null && global::UnityEngine.Random.Range(0, 2) == 0)
		{
			return crash_left_anim;
		}
		if (crash_right_anim != null && crash_right_anim.crash_animation != null)
		{
			return crash_right_anim;
		}
		return null;
	}

	public virtual void Main()
	{
	}

	public CrashAnimationInfo crash_left_anim;

	public CrashAnimationInfo crash_right_anim;

	public CrashAnimationInfo crash_u_turn_anim;

	[NonSerialized]
	public static CrashAnimationInfo s_last_used_anim;
}
