/*
 * Moves a weapon group out ahead of a linked transform and back on a timed cycle, started once
 * each time the component is enabled. OnEnable resets the follow state and starts DoWeaponCycle,
 * which runs the detach coroutine, waits, and then calls the attach step. Detaching swaps which
 * weapon object is active and tells each side to start or stop shooting. LateUpdate eases the
 * moved transform every frame toward a point m_detach_dist units along the linked transform's
 * forward axis, so detaching only has to grow that distance.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class WeaponRType : MonoBehaviour 
{
  public float attack_time = 8.0f;
  public float max_detach_dist = 75.0f;
  public Transform linked_transform = null;
  public Transform moving_transform = null;
  public GameObject attached_weapons = null;
  public GameObject detached_weapons = null;
  public Transform[] chain_childs = null;
  public GameObject particle_explosion = null;  
  public ExplosionBase explosion_hit = null;
  public float damage = 0.0f;
  public float childs_distance = 10.0f;
  public bool rotation_from_parent = false;
  public bool lock_formation = false;
  public int mirrored_cnt = 0;
  public bool  shooting = false;
  public trigger_damage_black_hole damage_trigger = null;
  public Animation detach_anim = null;
  public float detach_anim_length = 1.0f;
  public float smooth = 0.5f;
  public float smooth_max_speed = 100.0f;
  
  private int m_positions_cnt = 0;
  private Vector3[] m_positions_list = null;
  private int m_positions_ix = 0;
  private Transform m_transform = null;
  private Vector3 m_player_prev_rel_pos = Vector3.zero;
  private bool m_was_lock_formation = false;
  private Vector3[] m_childs_pos = new Vector3[10];
  private bool m_attached = true;
  /// <summary>
  /// Current offset along the linked transform's forward axis; it starts at 5 and OnEnable sets it
  /// back to 5.
  /// </summary>
  private float m_detach_dist = 5.0f;
  private Vector3 m_speed_smooth = Vector3.zero;

  public virtual void Start()
  {
    InitWeapon();
  }

  public virtual void OnEnable()
  {
    InitWeapon();
    m_attached = true;
    m_detach_dist = 5.0f;
    m_speed_smooth = Vector3.zero;
    StartCoroutine(DoWeaponCycle());
  }  

  public virtual IEnumerator DoWeaponCycle()
  {
    StartCoroutine(DetachWeaponCR());
    yield return null;
    // attack_time is read here, one frame into the cycle, so OnSetAttackTime only changes this
    // cycle's wait if it arrives before that point.
    yield return new WaitForSeconds(attack_time - detach_anim_length);
    AttachWeaponCR();
  }

  public virtual void InitWeapon()
  {
    // Falls back to this object's own transform when no moving_transform is set; linked_transform
    // must be assigned, since the snap below reads it.
    m_transform = (!moving_transform) ? gameObject.transform : moving_transform;
    m_transform.position = linked_transform.position;
    if(mirrored_cnt < 0)
      mirrored_cnt = 0;
  }
  
  public virtual IEnumerator DetachWeaponCR()
  {
    m_attached = false;
      
    if(detach_anim)
    {
      detach_anim.Rewind();
      detach_anim.Play();
    }
    if(detached_weapons)
    {
      detached_weapons.SetActive(true); 
      detached_weapons.BroadcastMessage("OnEnableShooting", null, SendMessageOptions.DontRequireReceiver);
    }
    if(attached_weapons)
    {
      attached_weapons.BroadcastMessage("OnDisableShooting", null, SendMessageOptions.DontRequireReceiver);
      attached_weapons.SetActive(false); 
   }
    
    float detach_forward_time = 1.1f;
    while(detach_forward_time > 0)
    {
      // Grows by max_detach_dist per second, capped at max. With 75 at 60 frames a second it gains
      // 1.25 a frame and climbs from 5 to 75 in about 0.93 s, inside the 1.1 s window.
      m_detach_dist = Mathf.Min(max_detach_dist, m_detach_dist + max_detach_dist*Time.deltaTime);
      detach_forward_time -= Time.deltaTime;
      yield return null;
    }
    if(detach_anim)
      detach_anim.Stop();
  }
  
  public virtual void AttachWeaponCR()
  {
    m_attached = true;
    if(detach_anim)
    {
      detach_anim.Stop();
      detach_anim.Play();
      // After replaying, every state is moved to time 8 rather than left at its start.
      foreach(AnimationState anim_state in detach_anim)
        anim_state.time = 8.0f;
    }
  }
  
  public virtual void LateUpdate()
  {
    // Smooth time scales with how far out the weapon is. With smooth 0.5 it is about 0.033 at 5 of
    // 75 units, so the follow is tight, and 0.5 at full distance. A non-positive max_detach_dist
    // uses the plain smooth value and so avoids dividing by it.
    m_transform.position = Vector3.SmoothDamp(
                                              m_transform.position
                                            , linked_transform.position + linked_transform.forward*m_detach_dist
                                            , ref m_speed_smooth
                                            , smooth*((max_detach_dist <= 0) ? 1.0f : Mathf.Clamp01(m_detach_dist/max_detach_dist))
                                            , smooth_max_speed
                                            , Time.deltaTime
                                            );
  }
  
  public virtual void OnSetSuperDamagePerSecond(float _super_damage_per_second)
  {
    // Only the trigger's damage value changes; with no trigger the call does nothing.
    if(damage_trigger)
      damage_trigger.damage = _super_damage_per_second;
  }

  public virtual void OnSetAttackTime(float _attack_time)
  {
    attack_time = _attack_time;
  }
}
