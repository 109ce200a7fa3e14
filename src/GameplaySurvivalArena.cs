/*
 * Survival variant that keeps the base group timing and template selection, but places each
 * spawned attack around the player instead of at the camera. The attack is moved to the player's X
 * and Z, pushed out to one of four randomly chosen sides, and turned to face the matching
 * direction before it spawns. The wave cap, chained follow-ups, trigger templates and timer resets
 * are copies of GameplaySurvival.Update, so a change to one selection path is not picked up by the
 * other.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GameplaySurvivalArena : GameplaySurvival
{
	public GameplaySurvivalArena()
	{
	}

	/// <summary>
	/// Replaces the base Update entirely and never calls it, so both copies of the pick logic must
	/// be kept in step.
	/// </summary>
	public override void Update()
	{
		if (player_controller.s_paused || m_level_win)
			return;

		m_health_mp_time += Time.deltaTime;
		DamageManager.CalcSurvivalHealthMP(m_health_mp_time);

		if (!m_spawning_enabled)
			return;

		m_next_attack_time -= Time.deltaTime;
		m_next_group_time -= Time.deltaTime;

		if (m_next_attack_time <= 0)
		{
			if (m_next_group_time <= 0)
			{
				m_group_ix++;
				if (m_group_ix >= m_attack_groups.Length)
					m_group_ix = 0;
				m_attack_templates = m_attack_groups[m_group_ix].GetAttackTemplates();
				m_next_group_time = m_attack_groups[m_group_ix].time;
				m_attack = null;
				m_attack_info = null;
				m_last_attack_ix = -1;
			}

			if (m_attack_info == null)
			{
				// Same pick rules as the base: two random tries, then the unused non-chain
				// fallback, then a one-step decrease of all use counts.
				int attack_ix = UnityEngine.Random.Range(0, m_attack_templates.Length);
				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix ||
				    IsChainAttackUsed(attack_ix) ||
				    (m_last_attack_ix != -1 &&
				     m_attack_templates[m_last_attack_ix].chain_attack_start_ix == attack_ix))
				{
					attack_ix = UnityEngine.Random.Range(0, m_attack_templates.Length);
				}

				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix ||
				    IsChainAttackUsed(attack_ix) ||
				    (m_last_attack_ix != -1 &&
				     m_attack_templates[m_last_attack_ix].chain_attack_start_ix == attack_ix))
				{
					int i;
					for (i = 0; i < m_attack_templates.Length; i++)
					{
						if (m_attack_templates[i].used_cnt == 0 && m_attack_templates[i].chain_attack_start_ix == -1)
						{
							attack_ix = i;
							break;
						}
					}

					if (i == m_attack_templates.Length)
					{
						for (i = 0; i < m_attack_templates.Length; i++)
							m_attack_templates[i].used_cnt = Mathf.Max(0, m_attack_templates[i].used_cnt - 1);
						for (i = 0; i < m_attack_templates.Length; i++)
						{
							if (i != m_last_attack_ix &&
							    (m_last_attack_ix == -1 ||
							     m_attack_templates[m_last_attack_ix].chain_attack_start_ix != i))
							{
								attack_ix = i;
								break;
							}
						}
					}
				}

				// Chains still start from their first template here.
				if (m_attack_templates[attack_ix].chain_attack_start_ix != -1)
					attack_ix = m_attack_templates[attack_ix].chain_attack_start_ix;

				m_attack_info = m_attack_templates[attack_ix];
				m_last_attack_ix = attack_ix;

				// A delayed attack returns here and spawns on a later expiry without a new pick.
				if (m_attack_info.attack_template && m_attack_info.attack_template.survival_attack_delay > 0)
				{
					m_next_attack_time = m_attack_info.attack_template.survival_attack_delay;
					return;
				}
			}

			m_attack_info.used_cnt++;
			m_attack = m_attack_info.attack_template;
			if (m_attack)
			{
				// Integer Random.Range excludes the upper bound, so the side is 0 to 3, each
				// equally likely.
				int arena = UnityEngine.Random.Range(0, 4);

				// set to player Z
				{
					// Both coordinates start at the player, so the side offsets below are measured
					// from the player's position.
					float pZ = player_controller.s_player_pos.z;
					Vector3 pos = m_attack.transform.position;
					pos.z = pZ;
					m_attack.transform.position = pos;
				}
				// set to player X
				{
					float pX = player_controller.s_player_pos.x;
					Vector3 pos = m_attack.transform.position;
					pos.x = pX;
					m_attack.transform.position = pos;
				}

				if (arena == 0) // Up
				{
					// set to Z -= half screen height
					{
						// The offset takes the screen size in pixels as world units; a
						// 1080-pixel-high screen moves the attack 540 units in Z.
						float pZ = m_attack.transform.position.z - Screen.height / 2;
						Vector3 pos = m_attack.transform.position;
						pos.z = pZ;
						m_attack.transform.position = pos;

						// Each side sets a fixed Y rotation of 0, 90, 180 or -90 degrees,
						// replacing the attack's previous rotation.
						Vector3 eulerAngles = new Vector3(0, 0, 0);
						Quaternion quatAngles = m_attack.transform.rotation;
						quatAngles.eulerAngles = eulerAngles;
						m_attack.transform.rotation = quatAngles;
					}
				}
				else if (arena == 1) // Right
				{
					// set to X -= third of screen width
					{
						// A 1920-pixel-wide screen gives an offset of 640 units in X.
						float pX = m_attack.transform.position.x - Screen.width / 3;
						Vector3 pos = m_attack.transform.position;
						pos.x = pX;
						m_attack.transform.position = pos;

						Vector3 eulerAngles = new Vector3(0, 90, 0);
						Quaternion quatAngles = m_attack.transform.rotation;
						quatAngles.eulerAngles = eulerAngles;
						m_attack.transform.rotation = quatAngles;
					}
				}
				else if (arena == 2) // Down
				{
					// set to Z += half screen height
					{
						float pZ = m_attack.transform.position.z + Screen.height / 2;
						Vector3 pos = m_attack.transform.position;
						pos.z = pZ;
						m_attack.transform.position = pos;

						Vector3 eulerAngles = new Vector3(0, 180, 0);
						Quaternion quatAngles = m_attack.transform.rotation;
						quatAngles.eulerAngles = eulerAngles;
						m_attack.transform.rotation = quatAngles;
					}
				}
				else if (arena == 3) // Left
				{
					// set to X += third of screen width
					{
						float pX = m_attack.transform.position.x + Screen.width / 3;
						Vector3 pos = m_attack.transform.position;
						pos.x = pX;
						m_attack.transform.position = pos;

						Vector3 eulerAngles = new Vector3(0, -90, 0);
						Quaternion quatAngles = m_attack.transform.rotation;
						quatAngles.eulerAngles = eulerAngles;
						m_attack.transform.rotation = quatAngles;
					}
				}

				if (m_attack_info.was_used == 0)
				{
					m_attack_info.was_used = 1;
				}

				// Same cap as the base: the template's attacker_count, but at most 2 + 0.25 per
				// wave.
				m_attack.SetAttackerCount(Mathf.Min(m_attack.attacker_count, 2.0f + m_waves_cnt*0.25f));
				m_attack.SetShootsCount(m_attack.shoots_cnt);
				m_attack.SurvivalInit();
				StartCoroutine_Auto(m_attack.SpawnAll());
				m_waves_cnt++;
				// The chained follow-up is kept for the next expiry, exactly as in the base class.
				if (m_attack_info.use_next_attack && m_attack_templates[m_last_attack_ix + 1].used_cnt == 0)
				{
					m_next_attack_time = m_attack_info.next_attack_delay;
					m_last_attack_ix++;
					m_attack_info = m_attack_templates[m_last_attack_ix];
				}
				else
				{
					m_next_attack_time = Mathf.Max(2.0f, m_attack.GetTotalAttackTime() + attack_delays);
					m_attack_info = null;
				}
			}
			else if (m_attack_info.trigger)
			{
				// A template without an attack fires its trigger, and the next pick comes after
				// one second.
				m_attack_info.trigger.OnTriggerEnterMy();
				m_next_attack_time = 1.0f;
				m_attack_info = null;
			}
		}
	}
}
