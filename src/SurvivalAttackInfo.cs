/*
 * Holds per-attack survival bookkeeping tied to either an attack spline template or a trigger;
 * GetGameObjectName prefers the template's name and needs a trigger when there is no template.
 */
using System;
using UnityEngine;

[Serializable]
public class SurvivalAttackInfo
{
    public attack_spline attack_template;
    public Trigger trigger;
    public int used_cnt;
    public bool use_next_attack;
    public float next_attack_delay;
    public int chain_attack_start_ix;
    public int was_used;

    public SurvivalAttackInfo()
    {
        chain_attack_start_ix = -1;
    }

    public virtual string GetGameObjectName()
    {
        if (!attack_template)
        {
            return trigger.gameObject.name;
        }

        return attack_template.gameObject.name;
    }
}
