/*
 * Draws lightning bolts from this object to enemies within max_range and damages them on a timer.
 * Awake builds a pool of bolt copies and Start prepares the hit effect and timers. LateUpdate
 * stretches one bolt toward each target found this frame. In the menu preview it fires random
 * bolts instead, and with no_target_random_time set and no targets it fires one random bolt.
 * OnEnableShooting and OnDisableShooting toggle the component.
 */
using UnityEngine;
using System;
using Boo.Lang;
using UnityScript.Lang;
using Extensions = UnityScript.Lang.Extensions;

[Serializable]
public class WeaponDischarge2 : MonoBehaviour
{
	public GameObject lightning_template;
	public float max_range= 50f;
	public int max_target_cnt= 10;
	public float damage= 1f;
	public float damage_delay= 1f;
	public ExplosionBase explosion_hit;
	public float scale_ratio= 5.6E-03f;
	public eActiveEnemyType target_enemy_type= eActiveEnemyType.AET_PLAYER;
	public float no_target_random_time;
	public bool bullet_prefab;
	private Transform m_transform;
	private float m_damage_timer;
	private int m_targets_cnt;
	private Transform[] m_lightnings_list;
	private Transform[] m_targets_list;
	private float m_random_timer;
	private Vector3 m_random_pos= Vector3.zero;

	public new virtual void Awake()
	{
		// The instance with this flag set skips setup and clears the flag; m_transform then stays
		// null, so its LateUpdate returns at once.
		if (bullet_prefab)
		{
			bullet_prefab = false;
			return;
		}
		m_transform= transform;
		// At least one slot, so the target and bolt arrays are never empty.
		max_target_cnt= Mathf.Max(1, max_target_cnt);
		m_targets_list = new Transform[max_target_cnt];
		m_lightnings_list = new Transform[max_target_cnt];
		if (lightning_template)
		{
			GameObject new_object= null;
			for (int i= 0; i < max_target_cnt; i++)
			{
				new_object = (GameObject)Instantiate(lightning_template,
						m_transform.position, m_transform.rotation);
				new_object.transform.parent = m_transform;
				m_lightnings_list[i]= new_object.transform;
			}
			// The template is hidden only after the copies are made.
			lightning_template.gameObject.SetActive(false);
		}
		else
		{
			Debug.Log("Missing lightning_template in WeaponDischarge2: "+gameObject.name);
		}
	}
	public new virtual void Start()
	{
		explosion_hit= ExplosionBase.CreatePrefabInstance(explosion_hit);
		// The timer starts full, so the first hit lands after damage_delay seconds.
		m_damage_timer= damage_delay;
		m_random_timer= 0;
	}
	public virtual void OnEnableShooting()
	{
		enabled = true;
	}
	public virtual void OnDisableShooting()
	{
		enabled = false;
	}
	public new virtual void LateUpdate()
	{
		if (!m_transform)
		{
			return;
		}
		if (Time.deltaTime == 0)
		{
			return;
		}

		if ((gameObject.layer == 10))
		{
			m_transform.position= player_controller.GetPlayer(m_transform).transform.position;
		}

		int i= default(int);
		// Fills m_targets_list and returns how many of its slots are valid this frame.
		m_targets_cnt= globals.s_instance.GetEnemiesInRange(target_enemy_type,
				m_transform, m_targets_list, max_range);
		// Timers count down to zero and stop there; zero means the action is due.
		m_damage_timer= Mathf.Max(0, m_damage_timer-Time.deltaTime);
		m_random_timer= Mathf.Max(0, m_random_timer-Time.deltaTime);
		Vector3 diff= new Vector3();
		float distance= 0;
		Vector3 new_lookat_dir= new Vector3();
		Vector3 new_scale= new Vector3();
		if ((gameObject.layer == 10) && PlayerSpecialWeapon.s_main_menu_preview)
		{
			m_transform.position= player_controller.s_player_transform.position;
			// Once per second, all bolts are re-aimed in random horizontal directions at full
			// range. A near-vertical sample falls back to a fixed diagonal.
			if (m_random_timer == 0)
			{
				m_random_timer= 1f;
				for(i= 0; i < max_target_cnt; i++)
				{
					m_random_pos= UnityEngine.Random.onUnitSphere;
					m_random_pos.y= 0;
					if (m_random_pos.sqrMagnitude > 0.01f)
					{
						m_random_pos.Normalize();
					}
					else
					{
						m_random_pos= new Vector3(0.707f, 0, 0.707f);
					}
					m_random_pos *= max_range;
					m_random_pos += m_transform.position;
					m_lightnings_list[i].gameObject.SetActive(true);
					diff= m_random_pos - m_transform.position;
					distance= max_range;
					new_lookat_dir= diff.normalized;
					m_lightnings_list[i].right= new_lookat_dir;
					// Bolt length is set through x scale: range 50 times ratio 0.0056 gives 0.28.
					float x= max_range * scale_ratio;
					new_scale= m_lightnings_list[i].localScale;
					x = new_scale.x = x;
					m_lightnings_list[i].localScale= new_scale;
					if ((explosion_hit))
					{
						explosion_hit.OnExplosion(m_random_pos);
					}
				}
			}
		}
		else if ((no_target_random_time != 0) && (m_targets_cnt == 0))
		{
			// A new random point on a sphere of radius max_range is picked every
			// no_target_random_time seconds. Only the first bolt shows, and it plays the hit
			// effect at that point every frame.
			if (m_random_timer == 0)
			{
				m_random_timer= no_target_random_time;
				m_random_pos= UnityEngine.Random.onUnitSphere * max_range + m_transform.position;
			}
			for(i= 0; i < max_target_cnt; i++)
			{
				if (i < 1)
				{
					m_lightnings_list[i].gameObject.SetActive(true);
					diff= m_random_pos - m_transform.position;
					distance= max_range;
					new_lookat_dir= diff.normalized;
					m_lightnings_list[i].right= new_lookat_dir;
					float x= max_range * scale_ratio;
					new_scale= m_lightnings_list[i].localScale;
					x = new_scale.x = x;
					m_lightnings_list[i].localScale= new_scale;
					if ((explosion_hit))
					{
						explosion_hit.OnExplosion(m_random_pos);
					}
				}
				else
				{
					m_lightnings_list[i].gameObject.SetActive(false);
				}
			}
		}
		else
		{
			for(i= 0; i < max_target_cnt; i++)
			{
				if (i < m_targets_cnt)
				{
					m_lightnings_list[i].gameObject.SetActive(true);
					diff= m_targets_list[i].position - m_transform.position;
					distance= diff.magnitude;
					new_lookat_dir= diff.normalized;
					// Targets within 0.1 units keep the bolt's previous direction and length
					// instead of using a near-zero direction.
					if (distance > 0.1f)
					{
						m_lightnings_list[i].right= new_lookat_dir;
						float x= distance * scale_ratio;
						new_scale= m_lightnings_list[i].localScale;
						x = new_scale.x = x;
						m_lightnings_list[i].localScale= new_scale;
					}
				}
				else
				{
					m_lightnings_list[i].gameObject.SetActive(false);
					continue;
				}
				// With damage_delay 0 the timer is always zero, so damage is scaled by deltaTime
				// and acts per second. Otherwise the full amount lands once per delay.
				if (m_damage_timer == 0)
				{
					m_targets_list[i].gameObject.SendMessage("OnDamage",
							damage_delay == 0 ? damage * Time.deltaTime : damage, SendMessageOptions.DontRequireReceiver);
					if ((explosion_hit))
					{
						explosion_hit.OnExplosion(m_targets_list[i].position);
					}
				}
			}
			// The timer is reset only after every target is hit, so all targets share the same
			// tick.
			if (m_damage_timer == 0)
			{
				m_damage_timer= damage_delay;
			}
		}
	}
}
