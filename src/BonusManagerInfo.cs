/*
 * Holds per-kind bonus counts and a gem percentage, and turns them into a JSON string and back
 * through a DBObject keyed by field name. Serialize writes every field. Deserialize starts from
 * the constructor defaults and overwrites only the keys it finds, so a string from Serialize
 * round-trips and any missing key keeps its default. AssignFrom copies all ten fields from another
 * instance.
 */
using VelvoNia.Helpers;
using VelvoNia.Objects;
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * BonusManagerInfo for recreating bonuses.
 * */

[Serializable]
public class BonusManagerInfo {
	public int coins_cnt;
	public int ground_coins_cnt;
	public int health_cnt;
	public int life_cnt;
	public int weapon_cnt;
	public int sw_rockets_cnt;
	public int sw_timewarp_cnt;
	public int sw_lighting_cnt;
	public int sw_shield_cnt;
	public int gem_percent_propability;

	/// <summary>
	/// Counts not set here start at 0, and Deserialize keeps these values for any key absent from
	/// its input.
	/// </summary>
	public BonusManagerInfo() {
		coins_cnt = 1000;
		ground_coins_cnt = 1000;
		health_cnt = 10;
		gem_percent_propability = 25;
	}

	/// <summary>
	/// Reads _source's fields directly, so a null _source throws on the first copy.
	/// </summary>
	public virtual void AssignFrom( BonusManagerInfo _source )
	{
		coins_cnt = _source.coins_cnt;
		ground_coins_cnt = _source.ground_coins_cnt;
		health_cnt = _source.health_cnt;
		life_cnt = _source.life_cnt;
		weapon_cnt = _source.weapon_cnt;
		sw_rockets_cnt = _source.sw_rockets_cnt;
		sw_timewarp_cnt = _source.sw_timewarp_cnt;
		sw_lighting_cnt = _source.sw_lighting_cnt;
		sw_shield_cnt = _source.sw_shield_cnt;
		gem_percent_propability = _source.gem_percent_propability;
	}
	
	public virtual string Serialize()
	{
		DBObject dbo = new DBObject();
		
		dbo["coins_cnt"] = coins_cnt;
		dbo["ground_coins_cnt"] = ground_coins_cnt;
		dbo["health_cnt"] = health_cnt;
		dbo["life_cnt"] = life_cnt;
		dbo["weapon_cnt"] = weapon_cnt;
		dbo["sw_rockets_cnt"] = sw_rockets_cnt;
		dbo["sw_timewarp_cnt"] = sw_timewarp_cnt;
		dbo["sw_lighting_cnt"] = sw_lighting_cnt;
		dbo["sw_shield_cnt"] = sw_shield_cnt;
		// This key differs from the field name, and Deserialize reads the same "gem_percent" key,
		// so rename both together.
		dbo["gem_percent"] = gem_percent_propability;
		
		return LanvoraJSON.jsonEncode( dbo );
	}
	
	public static BonusManagerInfo Deserialize( string spawn_bonus_string )
	{
		// The cast gives null when the decoded JSON is not an object, and the first ContainsKey
		// call would then throw.
		Dictionary< string, object > _dict = LanvoraJSON.jsonDecode( spawn_bonus_string ) as Dictionary< string, object >;
		
		// create new bonus manager info
		BonusManagerInfo _bmi = new BonusManagerInfo();
		
		// Convert.ToInt32 accepts any boxed numeric type, so a decoded 1000.0 double becomes 1000,
		// and fractions round to the nearest integer.
		if( _dict.ContainsKey("coins_cnt") )
			_bmi.coins_cnt = Convert.ToInt32( _dict["coins_cnt"] );
		
		if( _dict.ContainsKey("ground_coins_cnt") )
			_bmi.ground_coins_cnt = Convert.ToInt32( _dict["ground_coins_cnt"] );
		
		if( _dict.ContainsKey("health_cnt") )
			_bmi.health_cnt = Convert.ToInt32( _dict["health_cnt"] );
		
		if( _dict.ContainsKey("life_cnt") )
			_bmi.life_cnt = Convert.ToInt32( _dict["life_cnt"] );
		
		if( _dict.ContainsKey("weapon_cnt") )
			_bmi.weapon_cnt = Convert.ToInt32( _dict["weapon_cnt"] );
		
		if( _dict.ContainsKey("sw_rockets_cnt") )
			_bmi.sw_rockets_cnt = Convert.ToInt32( _dict["sw_rockets_cnt"] );
		
		if( _dict.ContainsKey("sw_timewarp_cnt") )
			_bmi.sw_timewarp_cnt = Convert.ToInt32( _dict["sw_timewarp_cnt"] );
		
		if( _dict.ContainsKey("sw_lighting_cnt") )
			_bmi.sw_lighting_cnt = Convert.ToInt32( _dict["sw_lighting_cnt"] );
		
		if( _dict.ContainsKey("sw_shield_cnt") )
			_bmi.sw_shield_cnt = Convert.ToInt32( _dict["sw_shield_cnt"] );
		
		if( _dict.ContainsKey("gem_percent") )
			_bmi.gem_percent_propability = Convert.ToInt32( _dict["gem_percent"] );
		
		return _bmi;
	}
}
