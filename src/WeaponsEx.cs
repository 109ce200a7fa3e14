/*
 * Adds three effect objects to the base weapon that play a warmup, fire and end sequence around
 * the spread cannon, plus curves that vary bullet speed across a spread. Each effect is hidden on
 * enable and whenever shooting is turned off.
 */
using System;
using UnityEngine;
using System.Collections;

[Serializable]
public class WeaponsEx : weapons
{
  public GameObject on_spread_warmup = null;
  public GameObject on_spread_fire_start = null;
  public GameObject on_spread_fire_end = null;
  public float spread_warmup_time = 0.0f;
  public AnimationCurve spread_range_speed_mp = AnimationCurve.Linear(0, 0.5f, 1, 1.0f);
  public bool spread_range_speed_animate = false;
  public AnimationCurve spread_rot_speed_mp = AnimationCurve.Linear(0, 0.5f, 1, 1.0f);
  public bool spread_rot_speed_animate = false;
  
  private float m_start_bullet_speed = 0.0f;

  public override void Awake()
  {
    base.Awake();
    // Baseline captured after base setup; the animated speeds below are multiples of it, so
    // bullet_speed itself can be overwritten.
    m_start_bullet_speed = GetBulletSpeed();
  }

  public override void OnEnable()
  {
    base.OnEnable();
    if(on_spread_warmup)
      on_spread_warmup.SetActive(false);
    if(on_spread_fire_start)
      on_spread_fire_start.SetActive(false);
    if(on_spread_fire_end)
      on_spread_fire_end.SetActive(false);
  }

  public override void EnableShooting(bool _enable)
  {
    if(!_enable)
    {
      if(on_spread_warmup)
        on_spread_warmup.SetActive(false);
      if(on_spread_fire_start)
        on_spread_fire_start.SetActive(false);
      if(on_spread_fire_end)
        on_spread_fire_end.SetActive(false);
    }
    base.EnableShooting(_enable);
  }

  public override IEnumerator SpreadCannonFire()
  {
    StartCoroutine(base.SpreadCannonFire());
    StartCoroutine(SpreadCannonFireActivateObjectsCR());
    // Both coroutines run on their own; the empty enumerator returned here ends at once, so a
    // caller yielding on this method does not wait for them.
    return new object[0].GetEnumerator();
  }

  public virtual IEnumerator SpreadCannonFireActivateObjectsCR()
  {
    if(on_spread_fire_end)
      on_spread_fire_end.SetActive(false);

    if(on_spread_warmup)
      on_spread_warmup.SetActive(true);
    if(spread_warmup_time > 0.0f)
      yield return new WaitForSeconds(spread_warmup_time);

    if(on_spread_fire_start)
      on_spread_fire_start.SetActive(true);
    // With spread_rot_time 3 and warmup 1, the fire effects show for 2 s and the whole sequence
    // spans 3 s; a warmup longer than the rotation gives no wait here.
    yield return new WaitForSeconds(Mathf.Max(0.0f, spread_rot_time - spread_warmup_time));

    if(on_spread_fire_start)
      on_spread_fire_start.SetActive(false);
    if(on_spread_warmup)
      on_spread_warmup.SetActive(false);
    if(on_spread_fire_end)
      on_spread_fire_end.SetActive(true);
  }

  public override void UpdateSpreadAnimatedBulletSpeed(int _spread_ix)
  {
    if(!spread_range_speed_animate && !spread_rot_speed_animate)
      return;
    // Dividing by count minus one maps the first bullet to 0 and the last to 1. With 5 bullets,
    // index 2 gives 0.5, which the default curve turns into 0.75 of the baseline. A single bullet
    // samples the curve at 0.
    if(spread_range_speed_animate)
      bullet_speed = (spread_cnt > 1) ? m_start_bullet_speed*spread_range_speed_mp.Evaluate(Mathf.Clamp01((1.0f*_spread_ix)/(spread_cnt - 1))) : m_start_bullet_speed*spread_range_speed_mp.Evaluate(0.0f);
    else
      bullet_speed = 0;
    // Adds to the range part, so with both default curves on, the speed can reach twice the
    // baseline.
    if(spread_rot_speed_animate)
      bullet_speed += m_start_bullet_speed*spread_rot_speed_mp.Evaluate(Mathf.Clamp01(1.0f-m_spread_rot_time/spread_rot_time));
  }
}
