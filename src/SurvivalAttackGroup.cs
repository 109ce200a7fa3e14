using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One stage of survival: the attack templates GameplaySurvival picks from while the group lasts
/// (time seconds). The templates are the serialized attack_list, or, when that is empty, one per
/// child that holds an attack_spline or a Trigger, in name order. An entry with use_next_attack is
/// followed by the next entry; every entry of such a chain points at the chain's first entry
/// (chain_attack_start_ix), so a chain is always played from its start.
/// </summary>
[Serializable]
public class SurvivalAttackGroup : MonoBehaviour
{
	public float time = 60.0f;
	public SurvivalAttackInfo[] attack_list;

	private SurvivalAttackInfo[] m_attack_templates;

	public virtual void InitGroup()
	{
		if (attack_list != null && attack_list.Length != 0)
		{
			m_attack_templates = attack_list;
		}
		else
		{
			List<SurvivalAttackInfo> templates = new List<SurvivalAttackInfo>();
			foreach (Transform child in transform)
			{
				attack_spline attack = (attack_spline)child.GetComponent(typeof(attack_spline));
				Trigger trigger = (Trigger)child.GetComponent(typeof(Trigger));
				if (!attack && !trigger)
					continue;
				SurvivalAttackInfo info = new SurvivalAttackInfo();
				info.attack_template = attack;
				info.trigger = attack ? null : trigger;
				templates.Add(info);
			}
			templates.Sort(new SurvivalAttackInfoComparer().Invoke);
			m_attack_templates = templates.ToArray();
		}

		for (int i = 0; i < m_attack_templates.Length; i++)
		{
			SurvivalAttackInfo info = m_attack_templates[i];
			info.used_cnt = 0;
			info.was_used = 0;
			info.chain_attack_start_ix = -1;
			if (i > 0 && m_attack_templates[i - 1].use_next_attack)
			{
				int prev_start = m_attack_templates[i - 1].chain_attack_start_ix;
				info.chain_attack_start_ix = (prev_start != -1) ? prev_start : i - 1;
			}
		}
		// The last entry has no next one to chain to.
		if (m_attack_templates.Length != 0)
			m_attack_templates[m_attack_templates.Length - 1].use_next_attack = false;
	}

	public virtual SurvivalAttackInfo[] GetAttackTemplates()
	{
		if (m_attack_templates == null)
			InitGroup();
		return m_attack_templates;
	}
}
