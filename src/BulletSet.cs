/*
 * Gives each weapon the bullet source that matches its eBulletType. InitBulletSet registers the
 * component as the shared instance, keeps its object across scene loads, and fills two 27-slot
 * tables indexed by bullet type from the inspector fields: one of pooled managers and one of
 * particle emitters. SetWeaponBullet reads a weapon's bullet_type and copies the matching entry
 * into that weapon. If no instance exists yet, it first finds one on the global weapons object and
 * initialises it. DeactivateStaticPlayer uses the emitter table to hide all particle bullets, and
 * does nothing before initialisation.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
/// <summary>
/// Maps each eBulletType to a pooled manager or a particle emitter, and persists across scene
/// loads.
/// </summary>
[Serializable]
public class BulletSet : MonoBehaviour
{
	/// <summary>
	/// Set in the inspector. Each manager field fills exactly one slot of m_bullets_list in
	/// InitBulletSet, and an empty field leaves that slot null.
	/// </summary>
	public BulletsManager bullet_rocket;
	public BulletsManager bullet_rocket_follow;
	public BulletsManager bullet_rocket_follow_delay;
	public BulletsManager bullet_rocket_2;
	public BulletsManager bullet_rocket_2_follow;
	public BulletsManager bullet_rocket_2_follow_delay;
	public BulletsManager bullet_rocket_3;
	public BulletsManager bullet_rocket_3_follow;
	public BulletsManager bullet_rocket_3_follow_delay;
	public BulletsManager bullet_rocket_3_explosive;
	public BulletsManager bullet_rocket_ballistic;
	public BulletsManager bullet_follow;
	public BulletsManager bullet_flak;
	public BulletsManager bullet_tank;
	/// <summary>
	/// Each emitter field fills exactly one slot of m_bullets_particle_list in InitBulletSet.
	/// </summary>
	public ParticleEmitter bullet_particler_9mm;
	public ParticleEmitter bullet_particler_18mm;
	public ParticleEmitter bullet_particler_red;
	public ParticleEmitter bullet_particler_blue;
	public ParticleEmitter bullet_particler_yellow_2_small;
	public ParticleEmitter bullet_particler_yellow_2_big;
	public ParticleEmitter bullet_particler_red_2_small;
	public ParticleEmitter bullet_particler_red_2_big;
	public ParticleEmitter bullet_particler_blue_2_small;
	public ParticleEmitter bullet_particler_blue_2_big;
	public ParticleEmitter bullet_particler_green_2_small;
	public ParticleEmitter bullet_particler_green_2_big;
	/// <summary>
	/// Stays null until InitBulletSet runs, so lookups before then throw.
	/// </summary>
	private BulletsManager[] m_bullets_list;

	private ParticleEmitter[] m_bullets_particle_list;
	[NonSerialized]
	public static BulletSet s_instance;
	public BulletSet()
	{
	}
	static BulletSet()
	{}
	public static void ClearStaticData()
	{}
	public virtual void InitBulletSet()
	{
		int num;
		
		s_instance = this;
		DontDestroyOnLoad(gameObject);
		// 27 slots indexed by eBulletType. Unassigned slots stay null, including the player bullet
		// and blue.
		m_bullets_list = new BulletsManager[27];
		m_bullets_list[(int)eBulletType.BULLET_PLAYER_BULLET] = (BulletsManager)null;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET] = bullet_rocket;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_FOLLOW] = bullet_rocket_follow;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_FOLLOW_DELAY] = bullet_rocket_follow_delay;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_2] = bullet_rocket_2;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_2_FOLLOW] = bullet_rocket_2_follow;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_2_FOLLOW_DELAY] = bullet_rocket_2_follow_delay;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_3] = bullet_rocket_3;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_3_FOLLOW] = bullet_rocket_3_follow;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_3_FOLLOW_DELAY] = bullet_rocket_3_follow_delay;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_3_EXPLOSIVE] = bullet_rocket_3_explosive;
		m_bullets_list[(int)eBulletType.BULLET_ROCKET_BALLISTIC] = bullet_rocket_ballistic;
		m_bullets_list[(int)eBulletType.BULLET_FOLLOW] = bullet_follow;
		m_bullets_list[(int)eBulletType.BULLET_FLAK] = bullet_flak;
		m_bullets_list[(int)eBulletType.BULLET_TANK] = bullet_tank;
		m_bullets_list[(int)eBulletType.BULLET_BLUE] = null;
		
		m_bullets_particle_list = new ParticleEmitter[27];
		// The loop bound must stay equal to the array size of 27 and to the loop bound in
		// DeactivateStaticPlayerInternal.
		for (num = 0; num < 27; num++)
		{
			m_bullets_particle_list[num] = null;
		}
		m_bullets_particle_list[(int)eBulletType.BULLET_9MM] = bullet_particler_9mm;
		m_bullets_particle_list[(int)eBulletType.BULLET_18MM] = bullet_particler_18mm;
		m_bullets_particle_list[(int)eBulletType.BULLET_RED] = bullet_particler_red;
		// BULLET_BLUE is served only by this emitter, so SetWeaponBullet falls through to the
		// particle branch for it.
		m_bullets_particle_list[(int)eBulletType.BULLET_BLUE] = bullet_particler_blue;
		m_bullets_particle_list[(int)eBulletType.BULLET_YELLOW_2_SMALL] = bullet_particler_yellow_2_small;
		m_bullets_particle_list[(int)eBulletType.BULLET_YELLOW_2_BIG] = bullet_particler_yellow_2_big;
		m_bullets_particle_list[(int)eBulletType.BULLET_RED_2_SMALL] = bullet_particler_red_2_small;
		m_bullets_particle_list[(int)eBulletType.BULLET_RED_2_BIG] = bullet_particler_red_2_big;
		m_bullets_particle_list[(int)eBulletType.BULLET_BLUE_2_SMALL] = bullet_particler_blue_2_small;
		m_bullets_particle_list[(int)eBulletType.BULLET_BLUE_2_BIG] = bullet_particler_blue_2_big;
		m_bullets_particle_list[(int)eBulletType.BULLET_GREEN_2_SMALL] = bullet_particler_green_2_small;
		m_bullets_particle_list[(int)eBulletType.BULLET_GREEN_2_BIG] = bullet_particler_green_2_big;
	}

	/// <summary>
	/// InitBulletSet must have run first. Returns null for types served by particles.
	/// </summary>
	public static BulletsManager GetBulletsManager(eBulletType _bullet_type)
	{
		// Nothing is bounds-checked here. A type value of 27 or more throws
		// IndexOutOfRangeException, and a missing instance throws NullReferenceException.
		return s_instance.m_bullets_list[(int)_bullet_type];
	}

	public static void DeactivateStaticPlayer()
	{
		// Unity's equality makes a destroyed instance count as null here, so this call is harmless
		// after the object is gone.
		if (s_instance != null)
		{
			s_instance.DeactivateStaticPlayerInternal();
		}
	}

	/// <summary>
	/// Hides and empties every bullet particle emitter.
	/// </summary>
	private void DeactivateStaticPlayerInternal()
	{
		int num = default(int);
		if (m_bullets_particle_list != null)
		{
			for (num = 0; num < 27; num++)
			{
				if (m_bullets_particle_list[num] != null)
				{
					m_bullets_particle_list[num].gameObject.SetActive(false);
					m_bullets_particle_list[num].ClearParticles();
				}
			}
		}
	}

	/// <summary>
	/// Initialises lazily from the weapons instance, and returns without change if there is none. A
	/// manager takes precedence over an emitter. If neither exists, the weapon is left untouched.
	/// </summary>
	public static void SetWeaponBullet(weapons _weapon)
	{
		if (!(s_instance != null))
		{
			GameObject safeWeaponsInstance = GlobalPlayerData.GetSafeWeaponsInstance();
			if (!(safeWeaponsInstance != null))
			{
				return;
			}
			// The lazy instance comes from the global weapons object, which InitBulletSet then
			// marks to survive scene loads.
			s_instance = (BulletSet)safeWeaponsInstance.GetComponent(typeof(BulletSet));
			s_instance.InitBulletSet();
		}
		// The cast selects Unity's equality, so a destroyed manager counts as absent and the
		// emitter branch is tried.
		if ((UnityEngine.Object)s_instance.m_bullets_list[(int)_weapon.bullet_type] != (UnityEngine.Object)null)
		{
			// The weapon's existing bullet_particle is not cleared, and bullet_canon_mng is
			// likewise left as is in the emitter branch.
			_weapon.bullet_canon_mng = s_instance.m_bullets_list[(int)_weapon.bullet_type];
		}
		else
		{
			if ((UnityEngine.Object)s_instance.m_bullets_particle_list[(int)_weapon.bullet_type] != (UnityEngine.Object)null)
			{
				_weapon.bullet_particle = s_instance.m_bullets_particle_list[(int)_weapon.bullet_type];
			}
		}
	}
 
	public virtual void Main()
	{}
}
