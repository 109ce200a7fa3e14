/*
 * Keeps one special weapon's upgrade tier, ammo link, prices and event locks, and mirrors each
 * active weapon into shared static bitmasks that use bit 1 << weapon type. Awake builds the
 * weapon's bit and its tier prices. InitWeapon copies the inspector switches into runtime fields.
 * ActivateWeapon and DeactivateWeapon set and clear bits that static queries such as
 * IsPlayerInvulnerable or IsButtonWeaponActive read for the whole game. GetUpgradeInfo picks the
 * tier data, letting a playing event force or disable a tier, and records that choice for
 * IsLockedByEvent and GetUpgradeEventHack; subclasses override the empty virtual hooks.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using VelvoNia;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using VelvoNia.Wrappers;
using Boo.Lang.Runtime;

[System.Serializable]
public class PlayerSpecialWeapon : MonoBehaviour
{
	public eSpecialWeaponType weapon_type = eSpecialWeaponType.SW_TIMEWARP;
	public eWeaponSlotType slot_type = eWeaponSlotType.WST_ACTIVE;
	public eWeaponSlotInput input_type = eWeaponSlotInput.WSI_NONE;
	
	/// <summary>
	/// -1 means the weapon is not owned: CanUpgrade, IsActivable and GetUpgradeInfo all treat that
	/// tier as unavailable.
	/// </summary>
	public int upgrade = -1;
    public int max_upgrade = 5;
	
	/// <summary>
	/// When not SW_NONE, the weapon draws ammo of this type from PlayerInventory, and the *OrAmmo
	/// helpers report that ammo count in place of upgrade.
	/// </summary>
	public eSpecialWeaponType ammo = eSpecialWeaponType.SW_NONE;
	public bool super_damage = false;
	public float super_damage_ratio = 1.0f;
	public bool player_invulnerable = false;
	public bool side_planes_no_chain = false;
	public bool exclusive = true; 
	public bool toggle = false;
	
	public float attack_time = 0.0f;
	
	public String input_name;
    public String game_state_name;
	
	public bool cannons_enabled = true;
	
	public String gui_name;
	public String gui_description;
	
	
	public PlayerWeaponUpgradeInfo[] upgrade_info;
	

	

	public int price_min = 0;
	public int price_max = 0;
	
	/// <summary>
	/// When set, ActivateWeapon writes it to Stats.s_weapon_type and DeactivateWeapon resets that
	/// to SW_NONE.
	/// </summary>
	public eSpecialWeaponType stats_weapon_type = eSpecialWeaponType.SW_NONE;
	
	[System.NonSerialized]
	public static eSpecialWeaponType s_damage_weapon_type = eSpecialWeaponType.SW_NONE;
	[System.NonSerialized]
	public static float s_health_value = 1.0f;
    [System.NonSerialized]
    public static float s_bonus_magnet_radius_sq = 1.0f;
	[System.NonSerialized]
	public long m_weapon_flag = 0;
	
	[System.NonSerialized]
	public static long SW_FLAG_TIMEWARP = 1;
	[System.NonSerialized]
	public static long SW_FLAG_SHIELD = 1L << 3;
	
	[System.NonSerialized]
	public static long SW_FLAG_TAIL_GUNNER = 1L << 24;
	
	
	/// <summary>
	/// Shared masks with one bit per active weapon type, plus bit 58 of the invulnerable mask for
	/// the temporal shield; a feature counts as on while any bit is set.
	/// </summary>
	[System.NonSerialized]
	public static long s_special_weapons_flags = 0;
	[System.NonSerialized]
	public static long s_exclusive_weapons_flags = 0;
	[System.NonSerialized]
	public static long s_player_invulnerable_flags = 0;
	[System.NonSerialized]
	public static long s_super_damage_flags = 0;
	[System.NonSerialized]
	public static long s_side_planes_no_chain_flags = 0;
	
	/// <summary>
	/// Latched true by the first activation of an invulnerable weapon and reset only by
	/// ClearStaticData.
	/// </summary>
	[System.NonSerialized]
	public static bool s_player_invulnerable_weapon_used	= false;
	
	
	public bool side_weapon = false;
	
	/// <summary>
	/// Tier data from a PlayerWeaponUpgradeInfo on this same GameObject, returned when upgrade has
	/// no upgrade_info entry and priced for ammo purchases.
	/// </summary>
	protected PlayerWeaponUpgradeInfo m_common_upgrade_info;
	
	private UISprite m_ui_sprite = null;
	
	/// <summary>
	/// Resets shared activation state; s_exclusive_weapons_flags is not reset here, it is filled by
	/// Awake.
	/// </summary>
	public static void ClearStaticData()
	{
		s_special_weapons_flags = 0;
		s_player_invulnerable_flags = 0;
		s_super_damage_flags = 0;
		s_side_planes_no_chain_flags = 0;
		
		s_player_invulnerable_weapon_used = false;
		
		s_damage_weapon_type = eSpecialWeaponType.SW_NONE;
		s_main_menu_preview = false;
	}
	
	/// <summary>
	/// Must run before LoadState and ActivateWeapon: it records the inspector tier as the load
	/// default and builds the weapon bit.
	/// </summary>
	public virtual  void Awake()
	{
		if (weapon_type != eSpecialWeaponType.SW_NONE) 
		{
			m_weapon_flag = 1L << (int)weapon_type;
			if (exclusive) s_exclusive_weapons_flags |= m_weapon_flag;
		}


		// Looked up only if a subclass has not already set it.
		if (m_common_upgrade_info == null) m_common_upgrade_info = gameObject.GetComponent(typeof(PlayerWeaponUpgradeInfo)) as PlayerWeaponUpgradeInfo;	
		
		// Keeps the inspector tier so LoadState can fall back to it when nothing was saved.
		m_default_uprade = upgrade;
		RecalcUpgradePricesFromMinMax();
	}
	
	/// <summary>
	/// Runtime copies of the inspector switches, set by InitWeapon and changeable through
	/// SetPlayerInvulnerable, SetSuperDamage and SetAttackTime; ActivateWeapon reads these, not the
	/// public fields.
	/// </summary>
	protected bool m_player_invulnerable = false;
	private bool m_super_damage = false;
	protected float m_attack_time = 0.0f;
	private bool m_side_planes_no_chain = false;
	private int m_default_uprade = -1;
	
	/// <summary>
	/// Tier chosen by the playing event in the latest GetUpgradeInfo call: -2 means no override, -1
	/// means disabled by the event, 0 or more is a forced upgrade_info index.
	/// </summary>
	protected int m_event_upgrade = -2;
	
	public virtual  void  InitWeapon()
    {
		m_player_invulnerable = player_invulnerable;
		m_super_damage = super_damage;
		m_attack_time = attack_time;
		m_side_planes_no_chain = side_planes_no_chain;
	}
	
	public virtual  void  SaveState()
	{	
		// Saved per weapon type under s_save_state_name plus the type name plus "_upgrade", e.g.
		// ending in SW_TIMEWARP_upgrade.
		if (weapon_type != eSpecialWeaponType.SW_NONE) CloudPrefsWrapper.SetInt(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_upgrade", upgrade);
	}
	
	public virtual  void  LoadState()
	{
		// The loaded value is capped at max_upgrade but never raised; a missing key yields the
		// tier captured in Awake.
		if (weapon_type != eSpecialWeaponType.SW_NONE) upgrade = Mathf.Min(max_upgrade, CloudPrefsWrapper.GetInt(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_upgrade", m_default_uprade));
	}
	
	public virtual  void  ClearSavedState()
	{
		if (weapon_type != eSpecialWeaponType.SW_NONE) CloudPrefsWrapper.DeleteKey(PlayerPlaneModel.s_save_state_name + weapon_type.ToString() + "_upgrade");
	}

	

	public virtual  void ActivateWeapon()
	{
		// Side weapons neither spend ammo nor set any shared flag.
		if (side_weapon) return;
		
		if (slot_type == eWeaponSlotType.WST_ACTIVE)
		{
			// For active-slot weapons the PlatformUtils finger lock and double-tap timer are
			// updated before activation.
			PlatformUtils.LockFingerId();
			PlatformUtils.ClearDoubleTapTimer();
		}
		
		// One ammo is spent only outside the main-menu preview and only for the local player's
		// weapon.
		if ((! s_main_menu_preview) && UsingAmmo() && player_controller.IsChildOfLocalPlayer(transform)) AddAmmo(-1);
		// This bit stays until DeactivateWeapon; for an exclusive weapon it also makes IsActivable
		// refuse every other exclusive weapon.
		s_special_weapons_flags |= m_weapon_flag;
		
        if (m_player_invulnerable) 
		{
			s_player_invulnerable_weapon_used = true;
			s_player_invulnerable_flags |= m_weapon_flag;
		}
		if (m_super_damage) s_super_damage_flags |= m_weapon_flag;
		if (m_side_planes_no_chain) s_side_planes_no_chain_flags |= m_weapon_flag;
		player_controller.s_instance.UpdateSpecialWeaponTextures();
		
		if (stats_weapon_type != eSpecialWeaponType.SW_NONE) Stats.s_weapon_type = stats_weapon_type;
    }
	
	public virtual  void DeactivateWeapon()
	{
		if (side_weapon) return;
		
		
		// Each optional bit is cleared only if its m_ switch is still on, so change those switches
		// only while the weapon is inactive to keep the masks in step.
		s_special_weapons_flags &= ~m_weapon_flag;
		if (m_player_invulnerable) s_player_invulnerable_flags &= ~m_weapon_flag;
		if (m_super_damage) s_super_damage_flags &= ~m_weapon_flag;
		if (m_side_planes_no_chain) s_side_planes_no_chain_flags &= ~m_weapon_flag;
		
		
		if (stats_weapon_type != eSpecialWeaponType.SW_NONE) Stats.s_weapon_type = eSpecialWeaponType.SW_NONE;
		
	}

	
	public virtual  void  ActivateWeapon(bool _activate)
    {
        if (_activate) ActivateWeapon(); else DeactivateWeapon(); 
    }
	
	public virtual IEnumerator ActivateWeaponTimed() { yield break; }
	
	public virtual  void DeactivateWeaponParticles() {}
	
	public virtual  void DeactivateWeaponGameObjects() {}
	
	public virtual IEnumerator ActivateLightning() { yield break; }
	
	public virtual  void SidePlanesDestroyed(){}
	
	public virtual  void SidePlanesActivated(){}
	
	public virtual IEnumerator OnSecondaryFire() { yield return null; }

	public virtual  bool HasAttack2() { return false; }
	
	public virtual  void ActivateAttack2() {}
	
	public virtual IEnumerator Attack2() { yield break; }

	public virtual  bool IsAttack2Activable() { return false; }
	
	public virtual  float GetAttack2Time() { return 0.0f; }
	
	public virtual  bool IsAttack2Active() { return false; }

	public virtual  bool  IsWeaponActive()  { return ((s_special_weapons_flags & m_weapon_flag) != 0); }
	public virtual  bool  IsActivable()  
	{
		// Activable when this weapon is not already on, no exclusive weapon is on if this one is
		// exclusive, and the tier is owned; ammo weapons also need ammo above 0 and no
		// EF_NO_SPECIAL_WEAPONS event flag, e.g. an exclusive weapon tried while another exclusive
		// one runs returns false even with full ammo.
		return !(IsWeaponActive() || (((s_special_weapons_flags & s_exclusive_weapons_flags) != 0) && exclusive) || 
			!((UsingAmmo() && (GetAmmo() > 0) && (upgrade >= 0) &&  !Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SPECIAL_WEAPONS)) ||
			(!UsingAmmo() && upgrade >= 0)));
	}

	public virtual  void  UpdateGui() {}
	public virtual  void  HideGui() {}
	

	
	public virtual  void UpgradeWeapon(eBonusType _bonus_type){}
	
	public virtual  void DowngradeWeaponOnDeath(){}
	
	public virtual  bool  CanUpgrade()
    {
		// An unowned weapon cannot be upgraded, and max_upgrade is the last tier.
		return (upgrade != -1) && (upgrade < max_upgrade);
	}
	
	public virtual  void UpdateWeaponByUpgrade(){}
	
	public virtual  void SetSideWeapon(bool _is_side_weapon) { side_weapon = _is_side_weapon; }
	
	
	public virtual  PlayerWeaponUpgradeInfo GetNextUpgradeInfo()
	{
		
		// Returns the next tier's data while one exists; past the last tier, ammo weapons get a
		// price scaled by the ammo they hold.
		if ((upgrade + 1 >= 0) && (upgrade + 1 < upgrade_info.Length)) return upgrade_info[upgrade + 1];
		else 
		{ 			
			if (UsingAmmo() && price_min > 0 && price_max > 0 && price_min <= price_max && m_common_upgrade_info)
			{ 
				int _price = price_min;
				int _n_ammo = GetMaxAmmo() - 1;
				
				// With price_min 100, price_max 500 and max ammo 5, _n_ammo is 4, so holding 2
				// costs Lerp(100, 500, 0.5) = 300 and holding 3 costs 400; max ammo 1 keeps
				// price_min.
				if (_n_ammo > 0) _price = (int)Mathf.Clamp(Mathf.Lerp(price_min, price_max, (1.0f * GetAmmo()) / _n_ammo), price_min, price_max);
				// Rounded down to a multiple of 10, e.g. 347 becomes 340.
				_price = (_price / 10) * 10;
				
				m_common_upgrade_info.SetPrice(_price); 
				m_common_upgrade_info.currency_type = CurrencyType.CT_COINS;
			}
			// Goes through GetUpgradeInfo, which also refreshes the event override.
			return GetUpgradeInfo();
		}

	}
	
	public virtual  PlayerWeaponUpgradeInfo GetUpgradeInfo()
	{
		// Cleared first so each call records only the current event's choice.
		SetUpgradeEventHack(-2);
		if (Achievements.s_event_playing != null)
		{
			if (slot_type == eWeaponSlotType.WST_MAIN)
			{
				// Main-slot weapons are disabled by EF_NO_CANNON or by an event tied to a weapon
				// other than the main cannon or this one.
				if (Achievements.s_event_playing.HasEventFlag(EventFlag.EF_NO_CANNON) || 
				(Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_NONE && 
				Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_MAIN_CANNON && 
				Achievements.s_event_playing.weapon_type != weapon_type))
				{
					SetUpgradeEventHack(-1);
					return null;
				}
				int _first_flag = (int)EventFlag.EF_UPGRADE_1;
				int _last_flag = (int)EventFlag.EF_UPGRADE_6;
				
				// Relies on EF_UPGRADE_1..6 being consecutive in EventFlag. The lowest set
				// flag wins, and tiers beyond upgrade_info are ignored.
				for (int _flag = _first_flag; _flag <= _last_flag; _flag++)
				{
					int _upgrade = _flag - _first_flag;
					if (Achievements.s_event_playing.HasEventFlag((EventFlag)_flag) && (_upgrade < upgrade_info.Length)) 
					{
						SetUpgradeEventHack(_upgrade);
						return upgrade_info[_upgrade];
					}
				}
			}
			else if (slot_type == eWeaponSlotType.WST_SIDE_PLANES)
			{
				if (Achievements.s_event_playing.HasEventFlag(EventFlag.EF_NO_SIDE_PLANES))
				{
					SetUpgradeEventHack(-1);
					return null;
				}
				// Same lowest-set-flag scan as above, over five side-plane tiers.
				int _first_flag  = (int)EventFlag.EF_SIDE_PLANES_1;
				int _last_flag = (int)EventFlag.EF_SIDE_PLANES_5;
				
				for (int _flag = _first_flag; _flag <= _last_flag; _flag++)
				{
					int _upgrade = _flag - _first_flag;
					if (Achievements.s_event_playing.HasEventFlag((EventFlag)_flag) && (_upgrade < upgrade_info.Length)) 
					{
						SetUpgradeEventHack(_upgrade);
						return upgrade_info[_upgrade];
					}
				}
			}
			else if (weapon_type == eSpecialWeaponType.SW_DISCHARGE)
			{
				// The discharge weapon is forced to its top tier during an SW_ALT_P38 event.
				if (Achievements.s_event_playing.weapon_type == eSpecialWeaponType.SW_ALT_P38 && upgrade_info != null && upgrade_info.Length > 0)
				{
					int _upgrade = upgrade_info.Length - 1;
					SetUpgradeEventHack(_upgrade);
					return upgrade_info[_upgrade];
				}
			}
		}
		// Without an event override the owned tier's entry is used; an unowned or out-of-range
		// tier falls back to m_common_upgrade_info, which may be null.
		return (upgrade >= 0 && upgrade < upgrade_info.Length) ? upgrade_info[upgrade] : m_common_upgrade_info;
	}
	
	/// <summary>
	/// Takes an object and unboxes it as Int32, so callers must pass a boxed int.
	/// </summary>
	public virtual  void  SetUpgradeEventHack(object _upgrade_event) { m_event_upgrade = RuntimeServices.UnboxInt32(_upgrade_event); }
	/// <summary>
	/// Reports the tier forced by the latest GetUpgradeInfo call, or upgrade when none applied.
	/// </summary>
	public virtual  int GetUpgradeEventHack() { return (m_event_upgrade != -2) ? m_event_upgrade : upgrade; }
	
	public virtual  bool IsLockedByEvent() { 
		if (Achievements.s_event_playing != null)
		{
			// Reads m_event_upgrade, so the answer reflects the event at the latest GetUpgradeInfo
			// call; a non-ammo weapon is also locked when the event names a different weapon.
			if (m_event_upgrade != -2 || (!UsingAmmo() && Achievements.s_event_playing.weapon_type != eSpecialWeaponType.SW_NONE && Achievements.s_event_playing.weapon_type != weapon_type)) return true;
			if (UsingAmmo() && IsAmmoLockedByEvent(ammo)) return true;
			return false;
		}
		return false;
	}
	
	public virtual bool IsSidePlanesFormationLockedByEvent(int _formation_ix) { return false; }
		

	public virtual  bool IsWeaponReloading() { return false; }
		
	
	public virtual  UISprite GetUISprite()
	{
		// Fetched once and cached; Unity's null check repeats the lookup once the component is
		// destroyed.
		if (!m_ui_sprite) m_ui_sprite = GetComponent(typeof(UISprite)) as UISprite;
		return m_ui_sprite;
	}
	
	public virtual  UISprite GetSidePlanesFormationUISprite(int _formation_ix) { return null; }
	
	public virtual  void SetBulletsSpeedRatio(float _bullets_speed_ratio)
	{
		// Each GetUpgradeInfo call here also resets and recomputes the event override.
		if (GetUpgradeInfo()) GetUpgradeInfo().SetBulletsSpeedRatio(_bullets_speed_ratio);
	}
	
	public virtual  void SetBulletsFirerateRatio(float _bullets_firerate_ratio)
	{
		if (GetUpgradeInfo()) GetUpgradeInfo().SetBulletsFirerateRatio(_bullets_firerate_ratio);
	}

	public virtual  bool UsingAmmo() { return ammo != eSpecialWeaponType.SW_NONE; }
	/// <summary>
	/// Without a PlayerInventory instance ammo reads as 0, and AddAmmo and SetAmmo do nothing.
	/// </summary>
	public virtual  int GetAmmo() { return PlayerInventory.s_instance ? PlayerInventory.s_instance.GetAmmo(ammo) : 0; }
	public virtual  int GetMaxAmmo() { return PlayerInventory.s_instance ? PlayerInventory.s_instance.GetMaxAmmo(ammo) : 0; }
	public virtual  void AddAmmo(int _add_ammo) { if (PlayerInventory.s_instance) PlayerInventory.s_instance.AddAmmo(ammo, _add_ammo); }
	public virtual  void SetAmmo(int _ammo) { if (PlayerInventory.s_instance) PlayerInventory.s_instance.SetAmmo(ammo, _ammo); }

	public virtual  int GetUpgradeOrAmmo() { return UsingAmmo() ? GetAmmo() : upgrade; }
	public virtual  int GetUpgradeOrAmmoEventHack()
	{
		int _upgrade;
		if (UsingAmmo()) _upgrade = GetAmmo(); else _upgrade = GetUpgradeEventHack();
		return _upgrade;
	}
	
	public virtual  int GetMaxUpgradeOrAmmo() { return UsingAmmo() ? GetMaxAmmo() : max_upgrade; }
	
	public virtual  void AddAmmoOrUpgrade(int _add_upgrade_or_ammo) 
	{ 
		// Tiers are clamped to 0..max_upgrade, so adding 1 to an unowned weapon unlocks tier 0,
		// and no negative amount returns it to -1.
		if (UsingAmmo()) AddAmmo(_add_upgrade_or_ammo); else upgrade = Mathf.Clamp(upgrade + _add_upgrade_or_ammo, 0, max_upgrade);  
	}
	
	
	public virtual  GameDataItem Serialize()
	{
		try
		{
			var game_data_item = new GameDataItem();
			// Keyed by the weapon type name; only price_min and price_max are written.
			game_data_item.Key = weapon_type.ToString();
			game_data_item.Values = new Dictionary<string, object>();
			((Dictionary<string, object>)game_data_item.Values)["price_min"] = price_min;
			((Dictionary<string, object>)game_data_item.Values)["price_max"] = price_max;

			return game_data_item;
		}
		catch (Exception exception)
		{
			VelvoNia.Helpers.Logger.LogException(exception);
		}
		return null;
	}
	
	public virtual  void Deserialize(GameDataItem _game_data_item)
	{
		try
		{
			var _values = (Dictionary<string, object>)_game_data_item.Values;
			// Prices change only when both keys exist; all tier prices are then recomputed before
			// each tier entry reads the item with its own index.
			if (_values.ContainsKey("price_min") && _values.ContainsKey("price_max"))
			{
				price_min = RuntimeServices.UnboxInt32(_values["price_min"]);
				price_max = RuntimeServices.UnboxInt32(_values["price_max"]);
				RecalcUpgradePricesFromMinMax();
			}
			if (upgrade_info != null)
			{
				for (int i = 0; i < upgrade_info.Length; i++) if (upgrade_info[i]) upgrade_info[i].Deserialize(_game_data_item, i);
			}
		}
		catch (Exception exception)
		{
			// Errors, such as Values not being a Dictionary<string, object>, are logged and not
			// rethrown; fields assigned before the error keep their new values.
			VelvoNia.Helpers.Logger.LogException(exception);
		}
	}
	
	public virtual  void RecalcUpgradePricesFromMinMax()
	{
		// Both bounds must be positive; otherwise the inspector prices are left as they are.
		if (price_min <= 0 || price_max <= 0) return;
		
		
		if (m_common_upgrade_info) 
		{
			m_common_upgrade_info.SetPrice(price_min); 
			m_common_upgrade_info.currency_type = CurrencyType.CT_COINS;
		}

		
		if (upgrade_info != null) 
		{
			int _price = 0;
			var _price_min = price_min;
			var _price_max = price_max;
			// Spreads prices linearly over tiers 0..n, n being max_upgrade capped at the last
			// upgrade_info index; an empty array gives n = -1 and no tier is priced.
			var _n_upgrades = Mathf.Min(max_upgrade, upgrade_info.Length - 1);
			for (var _index = 0; _index <= _n_upgrades; _index++)
			{
				// With price_min 1000, price_max 5000 and n = 5, tier 1 gets 1800 and tier 2 gets
				// 2600; with n = 0 the single tier costs price_min.
				if (_n_upgrades > 0) _price = (int)Mathf.Lerp(_price_min, _price_max, (1.0f * _index) / _n_upgrades); else _price = _price_min;
				
				// Rounded down to a multiple of 100, e.g. 1850 becomes 1800.
				_price = (_price / 100) * 100;
				
				if (upgrade_info[_index]) 
				{
					upgrade_info[_index].SetPrice(_price);
                    upgrade_info[_index].currency_type = CurrencyType.CT_COINS;
				}
			}
		} 
		
	}
	
	public virtual  void  SetPlayerInvulnerable(bool _player_invulnerable) { m_player_invulnerable = _player_invulnerable; }
	public virtual  void  SetSuperDamage(bool _super_damage) { m_super_damage = _super_damage; }
	public virtual  void  SetAttackTime(float _attack_time) { m_attack_time = _attack_time; }
	
	public virtual  void  SetSidePlanesFormation(int _formation_ix) {}
	public virtual  int GetSidePlanesFormation() { return -1; }
	
	/// <summary>
	/// True while any weapon bit or the temporal shield bit is set.
	/// </summary>
	public static bool IsPlayerInvulnerable()	{ return s_player_invulnerable_flags != 0; }
	public static bool IsSuperDamage()	{ return s_super_damage_flags != 0; }
	public static bool IsSidePlanesNoChain() { return s_side_planes_no_chain_flags != 0; }
	
	/// <summary>
	/// True while any exclusive weapon is active.
	/// </summary>
	public static bool IsButtonWeaponActive()	{ return (s_special_weapons_flags & s_exclusive_weapons_flags) != 0; }
	public static bool IsWeaponActive(eSpecialWeaponType _weapon_type)	{ return (_weapon_type != eSpecialWeaponType.SW_NONE) && ((s_special_weapons_flags & (1L << (int)_weapon_type)) != 0); } 
	
	public static bool IsAmmoLockedByEvent(eSpecialWeaponType _ammo_type) 
	{ 
		if (Achievements.s_event_playing != null)
		{
			// Locked when the event bans special weapons, when the event's own weapon is an ammo
			// weapon, or when super-cannon or tail-gunner ammo meets any of its tier flags 0 to 5.
			if (
				Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SPECIAL_WEAPONS) || 
				UsingAmmo(Achievements.s_event_playing.weapon_type) ||
				(
					_ammo_type == eSpecialWeaponType.SW_SUPER_CANNON && (Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_0) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_1) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_2) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_3) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_4) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_5))
				) 
				||
				(
					_ammo_type == eSpecialWeaponType.SW_TAIL_GUNNER && (Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_0) || Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_1) || Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_2) || Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_3) || Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_4) || Achievements.HasPlayingEventFlag(EventFlag.EF_TAIL_GUNNER_5))
				)
			) return true; 
			return false;
			
		}
		return false; 
	}
	public static bool IsSuperCannonDisabledByEvent()
	{
		if (Achievements.s_event_playing != null)
		{
			if (
				Achievements.HasPlayingEventFlag(EventFlag.EF_NO_SPECIAL_WEAPONS) || Achievements.HasPlayingEventFlag(EventFlag.EF_SPECIAL_WEAPON_0)
			) return true; 
			return false;
			
		}
		return false; 
	}

	/// <summary>
	/// Fixed list of ammo-using weapon types; unlike the instance UsingAmmo, it ignores any ammo
	/// field.
	/// </summary>
	public static bool UsingAmmo(eSpecialWeaponType _weapon_type) { return _weapon_type == eSpecialWeaponType.SW_ROCKETS_CORSAIR || _weapon_type == eSpecialWeaponType.SW_FLAMETHROWER || _weapon_type == eSpecialWeaponType.SW_LASER || _weapon_type == eSpecialWeaponType.SW_LASER_ARC || _weapon_type == eSpecialWeaponType.SW_RTYPE || _weapon_type == eSpecialWeaponType.SW_TAIL_GUNNER; }
	
	public static void  ActivateTemporalShield()
    {
		// Sets bit 58 of the invulnerable mask directly, so IsPlayerInvulnerable reports it until
		// DeactivateTemporalShield or ClearStaticData clears it.
		s_player_invulnerable_flags |= 1L << 58;
	}
	
	public static void  DeactivateTemporalShield()
    {
		s_player_invulnerable_flags &= ~(1L << 58);
	}
	
	public static bool  IsTemporalShieldActive(){ return (s_player_invulnerable_flags & (1L << 58)) != 0; }
	
	[System.NonSerialized]
	public static bool s_main_menu_preview = false;

}
