/*
 * Describes one weapon upgrade for sale: display fields, a price that can be overridden at
 * runtime, a currency loaded from game data, and switches for the weapon objects it controls.
 * InitUpgrade hides this object and both weapon arrays. ActivateUpgrade and DeactivateUpgrade
 * toggle this object together with weapon_gos only. The ratio setters push their values by message
 * to every listener below.
 */
using System;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using UnityScript.Lang;
using Boo.Lang.Runtime;
using Boo.Lang;
using UnityEngine;


[Serializable]
public class PlayerWeaponUpgradeInfo : MonoBehaviour
{
	public GameObject[] weapon_gos;
	public GameObject[] weapon_2_gos;
	public string item_name;
	public string description;
	public string locked_description;
	public Texture item_texture;
	public int price;
	public CurrencyType currency_type = CurrencyType.CT_COINS;
	public bool locked;
	public float unlock_progress;
	/// <summary>
	/// A value of -1 marks the override as not yet set, and GetPrice then falls back to price.
	/// </summary>
	private int m_calculated_price = -1;
	
	
	public virtual void  InitUpgrade (  ){
		this.gameObject.SetActive(false);
		var i = 0;
		for ( ; i < Extensions.get_length(weapon_gos); i++ )
		{
			this.weapon_gos[ i ].SetActive(false);
		}
		i = 0;
		for ( ; i < Extensions.get_length(weapon_2_gos); i++ )
		{
			this.weapon_2_gos[ i ].SetActive(false);
		}
	}
	
	
	public virtual void  ActivateUpgrade (  )
	{
		this.gameObject.SetActive(true);
		for ( var i = 0; i < Extensions.get_length(weapon_gos); i++ )
		{
			this.weapon_gos[ i ].SetActive(true);
		}
	}
	
	
	public virtual void  DeactivateUpgrade (  )
	{
		this.gameObject.SetActive(false);
		for ( var i = 0; i < Extensions.get_length(weapon_gos); i++ )
		{
			this.weapon_gos[ i ].SetActive(false);
		}
	}
	
	
	public virtual void  SetBulletsSpeedRatio ( float  _bullets_speed_ratio  )
	{
		// The broadcast reaches this object and all its children, then each weapon object and its
		// children. Objects without an OnSetBulletsSpeedRatio handler are skipped without raising
		// an error.
		this.gameObject.BroadcastMessage("OnSetBulletsSpeedRatio", _bullets_speed_ratio, SendMessageOptions.DontRequireReceiver);
		for ( var i = 0; i < Extensions.get_length(weapon_gos); i++ )
		{
			this.weapon_gos[ i ].BroadcastMessage("OnSetBulletsSpeedRatio", _bullets_speed_ratio, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	public virtual void  SetBulletsFirerateRatio ( float  _bullets_firerate_ratio  )
	{
		this.gameObject.BroadcastMessage("OnSetBulletsFirerateRatio", _bullets_firerate_ratio, SendMessageOptions.DontRequireReceiver);
		for ( var i = 0; i < Extensions.get_length(weapon_gos); i++ )
		{
			this.weapon_gos[ i ].BroadcastMessage("OnSetBulletsFirerateRatio", _bullets_firerate_ratio, SendMessageOptions.DontRequireReceiver);
		}
	}
	
	
	public virtual int  GetPrice (  )
	{
		// The price is fixed on first read. For example, price 100 gives 100, and after
		// SetPrice(80) it gives 80. Later edits to price are not seen unless SetPrice(-1) clears
		// the override.
		if ( m_calculated_price == -1 )
		{
			m_calculated_price = price;
		}
		return m_calculated_price;
	}
	
	
	public virtual void  SetPrice ( int  _new_price  )
	{
		m_calculated_price = _new_price;
	}
	
	
	public virtual CurrencyType  GetCurrencyType (  )
	{
		return currency_type;
	}
	
	
	public virtual void  Deserialize ( GameDataItem  _game_data_item ,  int  _ix  )
	{
		try
		{
			// For _ix 2 the keys are "price_2" and "currency_2".
			var key_str = RuntimeServices.op_Addition("price_", _ix.ToString());
			if ( _game_data_item.Values.ContainsKey( key_str ) )
			{
				this.price = RuntimeServices.UnboxInt32((_game_data_item.Values[key_str]));
				// The currency falls back to coins whenever a price entry exists but no currency
				// entry does. Without a price entry, neither field changes.
				this.currency_type = CurrencyType.CT_COINS;
				key_str = RuntimeServices.op_Addition("currency_", _ix.ToString());
				if ( _game_data_item.Values.ContainsKey( key_str ) )
				{
					this.currency_type = (MinoZo.parseEnum<CurrencyType>(_game_data_item.Values[key_str].ToString()));
				}
			}
		}
		catch ( Exception ex )
		{
			// Any failure, such as a value that does not unbox to int or parse as CurrencyType, is
			// logged, and fields already assigned keep their new values.
			VelvoNia.Helpers.Logger.LogException(ex);
		}
	}
	
	
}
