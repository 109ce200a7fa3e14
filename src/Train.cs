/*
 * Drives a chain of animated cars, the objects in child_list. OnSetAttackInfo activates the object
 * and copies speed and start time from the given attack_spline. It installs that spline's clip on
 * each child's Animation, then starts every child through its AnimSpeedSet2. When a child reports
 * its destruction, all children listed after it start falling as free rigidbodies and their
 * AnimSpeedSet2 is told to destroy.
 */
using UnityEngine;

[System.Serializable]
public class Train : MonoBehaviour {
	
	public float anim_speed = 1.0f;
	public float anim_time;
  	public GameObject[] child_list;

    virtual public void OnPlayAnimation()
    {
        for (int ix = 0; ix < child_list.Length; ++ix)
        {
            AnimSpeedSet2 ass = child_list[ix].GetComponent(typeof(AnimSpeedSet2)) as AnimSpeedSet2;

            if (ass)
            {
                ass.SetAnimInfo(anim_time, anim_speed);
                ass.OnPlayAnimation();            
            }
        }
    }

    virtual public void OnSetAttackInfo(GameObject _attack)
    {
        gameObject.SetActive(true);
        attack_spline ats = _attack.GetComponent(typeof(attack_spline)) as attack_spline;
        // Without an attack_spline the object stays active, but no animation info is copied and
        // nothing is played.
        if (!ats)
            return;

        anim_speed = ats.anim_speed;
        anim_time = ats.anim_start_time;

        if (ats.anim_clip)
        {
            for (int ix = 0; ix < child_list.Length; ++ix)
            {
                Animation anim = child_list[ix].animation;
                if (anim)
                {
                    // The clip is registered under its own name and made the default clip, so the
                    // play call that follows uses it.
                    anim.AddClip(ats.anim_clip, ats.anim_clip.name);
                    anim.clip = ats.anim_clip;
                }
            }
        }
        
        OnPlayAnimation();
    }

    virtual public void OnChildDestroyed(GameObject _sender)
    {
        bool found = false;
        for (int ix = 0; ix < child_list.Length; ++ix)
        {
            if (_sender == child_list[ix])
                found = true;
            else if (found)
            {
                // Only children after the sender in list order are released, and earlier ones keep
                // moving. If the sender is not in the list, nothing changes. Each child after the
                // sender needs a Rigidbody, because it is used without a check.
                Rigidbody rb = child_list[ix].rigidbody;
                rb.isKinematic = false;
                rb.useGravity = true;
                rb.interpolation = RigidbodyInterpolation.Interpolate;

                AnimSpeedSet2 ass = child_list[ix].GetComponent(typeof(AnimSpeedSet2)) as AnimSpeedSet2;
                if (ass)
                    ass.OnDestroyMy();
            }
        }
    }
}
