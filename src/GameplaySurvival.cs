/*
 * Runs survival mode. Start collects the active child attack groups, sorts them by name and picks
 * a starting group. Each Update then counts down two timers: it switches to the next group when
 * the group time runs out, and launches a randomly picked attack template when the attack timer
 * expires. Templates count their uses, so repeats are avoided until every template has been used,
 * and chained templates are launched from their chain start. Group index, group timer and health
 * time are saved and restored through ObscuredPrefs checkpoints.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityScript.Lang;
using Object = UnityEngine.Object;
using Array = System.Array;

[Serializable]
public class GameplaySurvival : MonoBehaviour
{
	public SurvivalAttackGroup debug_start_group;
	/// <summary>
	/// Added to an attack's total time to get the pause before the next attack; the default -3
	/// starts the next wave three seconds early, but never with less than two seconds of pause.
	/// </summary>
	public float attack_delays = -3.0f;
	public int airplanes_alive_for_next_attack = 2;
	/// <summary>
	/// Wave counter that caps the attacker count at 2 + 0.25 per wave; Start sets it to 100.
	/// </summary>
	protected int m_waves_cnt;
	protected float m_next_attack_time = 3.0f;
	protected attack_spline m_attack;
	protected SurvivalAttackInfo m_attack_info;
	/// <summary>
	/// Template index of the latest pick in the current group, or -1 when nothing has been picked
	/// since the group began.
	/// </summary>
	protected int m_last_attack_ix = -1;
	protected int m_group_ix;
	[NonSerialized]
	public static GameplaySurvival s_instance;
	protected SurvivalAttackInfo[] m_attack_templates;
	protected bool m_level_win;
	protected bool m_spawning_enabled = true;
	protected SurvivalAttackGroup[] m_attack_groups;
	protected float m_next_group_time;
	protected AnimationCurveMy m_health_curve;
	protected float m_health_mp_time;

	public static void ClearStaticData()
	{
		s_instance = null;
	}

	/// <summary>
	/// Orders groups by GameObject name, ignoring case, so the child names decide the play order.
	/// </summary>
	public static int SurvivalAttackGroupNameComparer(SurvivalAttackGroup a, SurvivalAttackGroup b)
	{
		return string.Compare(a.gameObject.name, b.gameObject.name, StringComparison.OrdinalIgnoreCase);
	}

	public virtual void Start()
	{
		// Reset before the mode check, so the health multiplier is back to 1 even when survival is
		// not running.
		DamageManager.s_survival_health_mp = 1.0f;
		if (globals.s_game_mode != (int)eGameMode.GM_SURVIVE)
		{
			s_instance = null;
			gameObject.SetActive(false);
			return;
		}

		s_instance = this;
		m_health_curve = (AnimationCurveMy)gameObject.GetComponentInChildren(typeof(AnimationCurveMy));
		List<SurvivalAttackGroup> groupsList = new List<SurvivalAttackGroup>();
		foreach (Transform child in transform)
		{
			if (child.gameObject.activeInHierarchy == true &&
			    (SurvivalAttackGroup)child.GetComponent(typeof(SurvivalAttackGroup)))
			{
				groupsList.Add((SurvivalAttackGroup)child.GetComponent(typeof(SurvivalAttackGroup)));
			}
		}

		// With no groups the component clears s_instance and disables itself, since Update indexes
		// m_attack_groups.
		if (groupsList.Count == 0)
		{
			groupsList = null;
			s_instance = null;
			gameObject.SetActive(false);
			return;
		}
		groupsList.Sort(SurvivalAttackGroupNameComparer);
		m_attack_groups = groupsList.ToArray();

		for (int i = 0; i < m_attack_groups.Length; i++)
		{
			m_attack_groups[i].InitGroup();
			// In debug, the group equal to debug_start_group becomes the start; otherwise the
			// start is index 0.
			if (globals.s_debug && debug_start_group && debug_start_group == m_attack_groups[i])
				m_group_ix = i;
		}

		m_attack_templates = m_attack_groups[m_group_ix].GetAttackTemplates();
		// The first group lasts its own time plus the 3 s wait before the first attack.
		m_next_group_time = m_attack_groups[m_group_ix].time + m_next_attack_time;
		// Starting at 100 makes the attacker cap 2 + 100 × 0.25 = 27 from the first wave.
		m_waves_cnt = 100;
		if (globals.s_load_check_point)
		{
			OnLoadCheckPoint();
		}
		else if (gui_main_menu.s_initialized)
		{
			OnClearCheckPoint();
		}
	}

	public virtual void OnLoadCheckPoint()
	{
		// The group key marks a saved checkpoint; without it the values set in Start stay.
		if (ObscuredPrefs.HasKey("s_group_ix"))
		{
			m_group_ix = ObscuredPrefs.GetInt("s_group_ix", m_group_ix);
			// Clamps a saved index that exceeds the current group count, e.g. a saved 7 with 5
			// groups becomes 4.
			m_group_ix = Mathf.Clamp(m_group_ix, 0, m_attack_groups.Length - 1);
			m_attack_templates = m_attack_groups[m_group_ix].GetAttackTemplates();
			m_next_group_time = ObscuredPrefs.GetFloat("s_next_group_time", m_attack_groups[m_group_ix].time);
			m_health_mp_time = ObscuredPrefs.GetFloat("m_survival_health_mp_time");
		}
	}

	public virtual void OnSaveCheckPoint()
	{
		ObscuredPrefs.SetInt("s_group_ix", m_group_ix);
		ObscuredPrefs.SetFloat("s_next_group_time", m_next_group_time);
		ObscuredPrefs.SetFloat("m_survival_health_mp_time", m_health_mp_time);
	}

	public static void OnClearCheckPoint()
	{
		// Removing only the group key is enough, because OnLoadCheckPoint reads nothing when that
		// key is absent.
		ObscuredPrefs.DeleteKey("s_group_ix");
	}

	/// <summary>
	/// True when the template belongs to a chain whose start has been used; e.g. a template with
	/// chain_attack_start_ix 1 returns true once template 1 has used_cnt 1.
	/// </summary>
	protected virtual bool IsChainAttackUsed(int _attack_ix)
	{
		bool used = m_attack_templates[_attack_ix].chain_attack_start_ix != -1;
		if (used)
		{
			used = m_attack_templates[m_attack_templates[_attack_ix].chain_attack_start_ix].used_cnt > 0;
		}

		return used;
	}

	public virtual void Update()
	{
		if (player_controller.s_paused || m_level_win)
			return;

		// Health time advances even while spawning is disabled, but not while paused or after a
		// win.
		m_health_mp_time += Time.deltaTime;
		DamageManager.CalcSurvivalHealthMP(m_health_mp_time);

		if (!m_spawning_enabled)
			return;

		m_next_attack_time -= Time.deltaTime;
		m_next_group_time -= Time.deltaTime;
		
		if (m_next_attack_time <= 0)
		{
			// Wraps to group 0 after the last one and resets the pick state, because template
			// indices refer to the old group's array.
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
				// Up to two random picks; a pick is rejected if it was already used, repeats the
				// last pick, belongs to a used chain, or is the last pick's chain start.
				int attack_ix = UnityEngine.Random.Range(0, m_attack_templates.Length);
				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix || IsChainAttackUsed(attack_ix) ||
				    (m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].chain_attack_start_ix == attack_ix))
				{
					attack_ix = UnityEngine.Random.Range(0, m_attack_templates.Length);
				}
				if (m_attack_templates[attack_ix].used_cnt != 0 || attack_ix == m_last_attack_ix || IsChainAttackUsed(attack_ix) ||
				    (m_last_attack_ix != -1 && m_attack_templates[m_last_attack_ix].chain_attack_start_ix == attack_ix))
				{
					// Fallback: take the first unused template outside any chain. If there is
					// none, every use count drops by one (not below 0) and the first index other
					// than the last pick and its chain start is taken; if even that finds nothing,
					// the second random pick stands.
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
				// A chain member is replaced by its chain start, so chains always begin at their
				// first template.
				if (m_attack_templates[attack_ix].chain_attack_start_ix != -1)
					attack_ix = m_attack_templates[attack_ix].chain_attack_start_ix;

				m_attack_info = m_attack_templates[attack_ix];
				m_last_attack_ix = attack_ix;

				// A positive survival_attack_delay holds the chosen attack for that many seconds;
				// m_attack_info stays set, so the next expiry skips selection and spawns it.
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
				// move to camera
				{
					float trg = camera_movement.s_camera_pos.z + (PlatformUtils.IsLandscape() ? camera_movement.s_landscape_z_offset : 0);
					Vector3 pos = m_attack.transform.position;
					pos.z = trg;
					m_attack.transform.position = pos;
				}
				if (m_attack_info.was_used == 0)
				{
					m_attack_info.was_used = 1;
				}
				// At wave 100 a template with 30 attackers spawns 27, and one with 10 spawns 10.
				m_attack.SetAttackerCount(Mathf.Min(m_attack.attacker_count, 2.0f + m_waves_cnt*0.25f));
				m_attack.SetShootsCount(m_attack.shoots_cnt);
				m_attack.SurvivalInit();
				StartCoroutine_Auto(m_attack.SpawnAll());
				m_waves_cnt++;
				// Chained follow-up: the next template index is kept and spawned after
				// next_attack_delay, but only while that template is unused.
				if (m_attack_info.use_next_attack && m_attack_templates[m_last_attack_ix + 1].used_cnt == 0)
				{
					m_next_attack_time = m_attack_info.next_attack_delay;
					m_last_attack_ix++;
					m_attack_info = m_attack_templates[m_last_attack_ix];
				}
				else
				{
					// E.g. an attack lasting 10 s with attack_delays -3 waits 7 s; one lasting 4 s
					// waits the 2 s floor.
					m_next_attack_time = Mathf.Max(2.0f, m_attack.GetTotalAttackTime() + attack_delays);
					m_attack_info = null;
				}
			}
			else if (m_attack_info.trigger)
			{
				// A template without an attack object fires its trigger instead, and the next pick
				// comes one second later.
				m_attack_info.trigger.OnTriggerEnterMy();
				m_next_attack_time = 1.0f;
				m_attack_info = null;
			}
		}
	}

	public virtual void AllAttackersDestroyed(attack_spline _attack)
	{
		// Only the current attack with no chained follow-up pending replaces the wait with its
		// survival_next_attack_delay; clearing m_attack stops a repeat call from matching.
		if (m_attack == _attack && m_attack_info == null)
		{
			m_next_attack_time = m_attack.survival_next_attack_delay;
			m_attack = null;
		}
	}

	public virtual void OnLevelWin()
	{
		m_level_win = true;
	}
	
	public virtual void SetSpawningEnabled(bool _spawning_enabled)
	{
		m_spawning_enabled = _spawning_enabled;
	}

	public virtual void OnSpawningEnable()
	{
		m_next_attack_time = 0;
		SetSpawningEnabled(true);
	}

	public virtual void OnStartNextGroup()
	{
		// Zeroing both timers makes the next Update switch group and launch its first attack.
		m_next_attack_time = 0;
		m_next_group_time = 0;
	}

	public virtual void OnSpawningDisable()
	{
		SetSpawningEnabled(false);
	}

	public virtual string GetGroupName()
	{
		// Returns a single space when the object is inactive or has no groups.
		if (!gameObject.activeSelf || m_attack_groups == null || m_attack_groups.Length == 0)
			return " ";
		return m_attack_groups[m_group_ix].gameObject.name;
	}

	public virtual void Main()
	{
	}
}
