/*
 * At Awake, sets damage multipliers on every destroyable under this boss, including inactive ones,
 * taken from this component's fields or from global defaults.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class BossHealthMp : MonoBehaviour
{
 public float health_mp = -1f;
 public float bomb_damage_mp = -1f;

 public virtual void Awake()
 {
  // Values below -0.9, such as the default -1, fall back to the global DamageManager values.
  float mp = ((!(health_mp >= -0.9f)) ? DamageManager.s_boss_health_mp : health_mp);
  // The health multiplier is inverted into a damage multiplier, so 4 gives 0.25; zero or negative
  // gives 1.
  mp = ((mp <= 0) ? 1 : (1 / mp));
  float bomb_damage_mp = ((!(this.bomb_damage_mp >= -0.9f)) ? DamageManager.s_boss_bomb_damage_mp : this.bomb_damage_mp);
  destroyable[] componentsInChildren = gameObject.GetComponentsInChildren<destroyable>(true);
  if (!RuntimeServices.EqualityOperator(componentsInChildren, null))
  {
   for (int i = 0; i < Extensions.get_length((Array)componentsInChildren); i++)
   {
    if (componentsInChildren[i] != (UnityEngine.Object)null)
    {
     componentsInChildren[i].SetBossDamageMp(mp);
     componentsInChildren[i].SetBossBombDamageMp(bomb_damage_mp);
    }
   }
  }
 }
 
 public virtual void Main()
 {}
}
