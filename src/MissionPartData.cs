/*
 * Defines revive price options and a per-mission-part tuning component. AssignFrom deep-copies
 * ReviveInfo entries, and Deserialize parses them from a JSON object whose keys are numbered 1 to
 * 9. MissionPartData holds enemy, boss, speed, bonus, price and revive settings. Its AssignFrom
 * copies these from another instance, Serialize writes them into a GameDataItem, and Deserialize
 * reads back only the keys that are present. The score is kept apart from these, in cloud prefs
 * under a key built from mission, part and difficulty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using VelvoNia.Objects;
using VelvoNia.Wrappers;
using VelvoNia.Helpers;

/// <summary>
/// One revive option: its price, the currency it is paid in, and a video ad value that Deserialize
/// clamps to 0..2.
/// </summary>
[System.Serializable]
public class ReviveInfo
{
  public int price = 0;
  public CurrencyType currency = CurrencyType.CT_GEMS;
  public int video_ad = 0;

  /// <summary>
  /// Builds new objects for each entry, so the result shares no entries with the source; null or
  /// empty input yields null rather than an empty array.
  /// </summary>
  public static ReviveInfo[] AssignFrom(ReviveInfo[] _source)
  {
    if( _source == null || _source.Length == 0)
      return null;

    List<ReviveInfo> lstReviveInfo = new List<ReviveInfo>();
    for( int i=0; i<_source.Length; ++i)
    {
      ReviveInfo obj = new ReviveInfo();
      obj.price = _source[i].price;
      obj.currency = _source[i].currency;
      obj.video_ad = _source[i].video_ad;

      lstReviveInfo.Add( obj );
    }

    return lstReviveInfo.ToArray();
  }

  /// <summary>
  /// Scans indexes 1 through 9 only, and keeps an index only if its price key exists, so gaps are
  /// skipped; for example, keys price_1 and price_3 give a two-element array.
  /// </summary>
  public static ReviveInfo[] Deserialize( string revive_string )
  {
    List<ReviveInfo> result = new List<ReviveInfo>();

    // A decoded value that is not a Dictionary<string,object> becomes null here, and the first
    // ContainsKey then throws; MissionPartData.Deserialize catches that.
    Dictionary<string,object> dictRevive = LanvoraJSON.jsonDecode( revive_string ) as Dictionary<string,object>;

    for( int i=1; i<10; ++i )
    {
      ReviveInfo item = new ReviveInfo();

      if( dictRevive.ContainsKey( "price_" + i.ToString() ) )
      {
        // Negative prices are raised to 0.
        item.price = Mathf.Max(0, Convert.ToInt32(dictRevive["price_" + i.ToString()]));

        // When the currency or video key is missing, the entry keeps CT_GEMS and 0.
        item.currency = CurrencyType.CT_GEMS;
        item.video_ad = 0;
        if( dictRevive.ContainsKey( "currency_" + i.ToString() ) )
        {
          item.currency = LanvoraJSON.parseEnum<CurrencyType>( dictRevive["currency_" + i.ToString()].ToString() );
        }
        if( dictRevive.ContainsKey( "video_" + i.ToString() ) )
        {
          // Out-of-range values are clamped, e.g. 5 becomes 2 and -1 becomes 0.
          item.video_ad =  Mathf.Clamp( Convert.ToInt32(dictRevive["video_" + i.ToString()]), 0, 2 );
        }

        result.Add( item );
      }
    }

    // Null rather than an empty array when no price key was found, matching AssignFrom.
    return ( result.Count == 0 ? null : result.ToArray() );
  }
}

[System.Serializable]
public class MissionPartData : MonoBehaviour
{
  public MissionPart mission_part;
  /// <summary>
  /// Enemy health range; it is stored and copied as given, with no check that the minimum is at
  /// most the maximum.
  /// </summary>
  public float enemy_health_min = 1.0f;
  public float enemy_health_max = 10.0f;
  public float enemy_attack_power_mp = 1.0f;
  public float boss_health_mp = 1.0f;
  public float boss_bomb_damage_mp = -1;

  /// <summary>
  /// Speed range, also copied and serialized as given without ordering checks.
  /// </summary>
  public float speed_min = 1.0f;
  public float speed_max = 1.0f;

  public BonusManagerInfo spawn_bonus;

  /// <summary>
  /// Null means no revive options, since both AssignFrom and ReviveInfo.Deserialize produce null
  /// rather than an empty array.
  /// </summary>
  public ReviveInfo[] revive_list;

  public int planes_shoots_cnt = 1;

  public PlayerPlaneType recommended_plane = PlayerPlaneType.PPT_CORSAIR;
  public int energy_cost = 3;
  public int experience_gain = 1;
  public int experience_gain_repeated = 0;

  public int price = 0;
  /// <summary>
  /// CT_MISSION_GOAL is also what Deserialize falls back to when a price is read without a
  /// currency.
  /// </summary>
  public CurrencyType currency_type = CurrencyType.CT_MISSION_GOAL;

  /// <summary>
  /// The score is left out of AssignFrom, Serialize and Deserialize; only SaveState and LoadState
  /// persist it, under the mission part id.
  /// </summary>
  int m_score = 0;

  /// <summary>
  /// Each save also calls SaveItemsOnDevice after setting the value.
  /// </summary>
  public virtual void SaveState()
  {
    CloudPrefsWrapper.SetInt("score_mission_" + GetMissionPartId(), this.m_score);
    CloudPrefsWrapper.SaveItemsOnDevice();
  }

  /// <summary>
  /// A part that was never saved reads 0.
  /// </summary>
  public virtual void LoadState() { this.m_score = CloudPrefsWrapper.GetInt("score_mission_" + GetMissionPartId(), 0); }
  public virtual void SetScore(int _score) { this.m_score = _score; }
  public virtual int GetScore() { return m_score; }
  
  /// <summary>
  /// Builds one key per mission, part and difficulty, e.g. part 2 gives
  /// "&lt;mission&gt;_p2_d&lt;difficulty&gt;"; it needs mission_part to be set.
  /// </summary>
  public virtual string GetMissionPartId() { return mission_part.mission_id.ToString() + "_p" + mission_part.mission_part.ToString() + "_d" + mission_part.difficulty.ToString(); }

  /// <summary>
  /// Copies every tuning field from the source except the score. mission_part and spawn_bonus are
  /// created if missing and then filled through their own copy methods rather than replaced, while
  /// revive_list is replaced by a fresh deep copy or null.
  /// </summary>
  public virtual void AssignFrom(MissionPartData _source)
  {
    // mission part
    if(mission_part == null)
      mission_part = new MissionPart();
    mission_part.SetMissionPart(_source.mission_part);

    // enemy health and mission enemy attack power
    enemy_health_min = _source.enemy_health_min;
    enemy_health_max = _source.enemy_health_max;
    enemy_attack_power_mp = _source.enemy_attack_power_mp;

    // boss attributes
    boss_health_mp = _source.boss_health_mp;
    boss_bomb_damage_mp = _source.boss_bomb_damage_mp;

    // data used by mission selection screen
    recommended_plane = _source.recommended_plane;
    energy_cost = _source.energy_cost;
    experience_gain = _source.experience_gain;
    experience_gain_repeated = _source.experience_gain_repeated;

    // player bonus
    if( spawn_bonus == null )
      spawn_bonus = new BonusManagerInfo();
    // The source must have a spawn_bonus for this copy to read from.
    spawn_bonus.AssignFrom( _source.spawn_bonus );

    // price
    price = _source.price;
    currency_type = _source.currency_type;

    //revive
    revive_list = ReviveInfo.AssignFrom(_source.revive_list);

    //speed
    speed_min = _source.speed_min;
    speed_max = _source.speed_max;

    //planes_shoots_cnt
    planes_shoots_cnt = _source.planes_shoots_cnt;
  }

  /// <summary>
  /// The item key comes from mission_part.GetIdentifier. Enums are written as their names, and the
  /// spawn bonus and revive data are written as strings that Deserialize casts back with (string).
  /// Revive is written only when there are entries, so loading such an item leaves revive_list
  /// unchanged. Both mission_part and spawn_bonus must be non-null.
  /// </summary>
  public virtual void Serialize( GameDataItem _game_data_item )
  {
    // save block key
    _game_data_item.Key = mission_part.GetIdentifier();

    // save enemy health and mission enemy attack power
    _game_data_item.Values["enemy_health_min"] = this.enemy_health_min;
    _game_data_item.Values["enemy_health_max"] = this.enemy_health_max;
    _game_data_item.Values["enemy_attack_power_mp"] = this.enemy_attack_power_mp;
    _game_data_item.Values["boss_health_mp"] = this.boss_health_mp;
    _game_data_item.Values["boss_bomb_damage_mp"] = this.boss_bomb_damage_mp;

    // save data used by mission selection screen
    _game_data_item.Values["recommended_plane"] = this.recommended_plane.ToString();
    _game_data_item.Values["energy_cost"] = this.energy_cost;
    _game_data_item.Values["experience_gain"] = this.experience_gain;
    _game_data_item.Values["experience_gain_repeated"] = this.experience_gain_repeated;

    // save player bonus
    _game_data_item.Values["spawn_bonus"] = this.spawn_bonus.Serialize();

    _game_data_item.Values["price"] = this.price;
    _game_data_item.Values["currency"] = this.currency_type.ToString();

    // revive
    if( this.revive_list != null && this.revive_list.Length > 0 )
      _game_data_item.Values["revive"] = SerializeRevive( this.revive_list );

    //speed
    _game_data_item.Values["speed_min"] = this.speed_min;
    _game_data_item.Values["speed_max"] = this.speed_max;

    //planes_shoots_cnt
    _game_data_item.Values["planes_shoots_cnt"] = this.planes_shoots_cnt;
  }

  private static string SerializeRevive( ReviveInfo[] _list )
  {
    // The keys that ReviveInfo.Deserialize reads: price_1..price_9 with their currency and video.
    DBObject dbo = new DBObject();
    // Entries past the ninth are dropped, since ReviveInfo.Deserialize reads only indexes 1 to 9.
    for( int i=0; i<_list.Length && i<9; ++i )
    {
      // Keys are one-based: list index 0 writes price_1, currency_1 and video_1.
      string n = ( i + 1 ).ToString();
      dbo["price_" + n] = _list[i].price;
      dbo["currency_" + n] = _list[i].currency.ToString();
      dbo["video_" + n] = _list[i].video_ad;
    }
    return LanvoraJSON.jsonEncode( dbo );
  }

  /// <summary>
  /// Only keys that are present overwrite fields, so absent keys keep their current values. Any
  /// conversion or cast failure jumps to the empty catch, leaving the fields assigned before it
  /// updated and the rest unchanged.
  /// </summary>
  public virtual void Deserialize( GameDataItem _game_data_item )
  {
    try
    {
      // load enemy health and mission enemy attack power
      if (_game_data_item.Values.ContainsKey("enemy_health_min"))
        this.enemy_health_min = Convert.ToSingle(_game_data_item.Values["enemy_health_min"]);
      if (_game_data_item.Values.ContainsKey("enemy_health_max"))
        this.enemy_health_max = Convert.ToSingle(_game_data_item.Values["enemy_health_max"]);
      if (_game_data_item.Values.ContainsKey("enemy_attack_power_mp"))
        this.enemy_attack_power_mp = Convert.ToSingle(_game_data_item.Values["enemy_attack_power_mp"]);
      if (_game_data_item.Values.ContainsKey("boss_health_mp"))
        this.boss_health_mp = Convert.ToSingle(_game_data_item.Values["boss_health_mp"]);
      if (_game_data_item.Values.ContainsKey("boss_bomb_damage_mp"))
        this.boss_bomb_damage_mp = Convert.ToSingle(_game_data_item.Values["boss_bomb_damage_mp"]);

      // load data used by mission selection screen
      if (_game_data_item.Values.ContainsKey("recommended_plane"))
        this.recommended_plane = LanvoraJSON.parseEnum<PlayerPlaneType>((string)_game_data_item.Values["recommended_plane"]);
      // The recommended_plane cast above throws if the stored value is not a string, which also
      // ends loading at that point.
      if (_game_data_item.Values.ContainsKey("energy_cost"))
        this.energy_cost = Convert.ToInt32(_game_data_item.Values["energy_cost"]);
      if (_game_data_item.Values.ContainsKey("experience_gain"))
        this.experience_gain = Convert.ToInt32(_game_data_item.Values["experience_gain"]);
      if (_game_data_item.Values.ContainsKey("experience_gain_repeated"))
        this.experience_gain_repeated = Convert.ToInt32(_game_data_item.Values["experience_gain_repeated"]);

      // load player bonus
      if (_game_data_item.Values.ContainsKey("spawn_bonus"))
        this.spawn_bonus = BonusManagerInfo.Deserialize((string)_game_data_item.Values["spawn_bonus"]);

      // revive
      if (_game_data_item.Values.ContainsKey("revive"))
        this.revive_list = ReviveInfo.Deserialize( (string)_game_data_item.Values["revive"] );

      // price
      if (_game_data_item.Values.ContainsKey("price"))
      {
        // A price without a currency key resets the currency to CT_MISSION_GOAL rather than
        // keeping the old one, and a currency key without a price is ignored.
        this.price = Convert.ToInt32(_game_data_item.Values["price"]);
  
        this.currency_type = CurrencyType.CT_MISSION_GOAL;
        if (_game_data_item.Values.ContainsKey("currency"))
          this.currency_type = LanvoraJSON.parseEnum<CurrencyType>( _game_data_item.Values["currency"].ToString() );
      }

      //speed
      if (_game_data_item.Values.ContainsKey("speed_min"))
        this.speed_min = Convert.ToSingle(_game_data_item.Values["speed_min"]);
      if (_game_data_item.Values.ContainsKey("speed_max"))
        this.speed_max = Convert.ToSingle(_game_data_item.Values["speed_max"]);

      //planes_shoots_cnt
      if (_game_data_item.Values.ContainsKey("planes_shoots_cnt"))
        this.planes_shoots_cnt = Convert.ToInt32(_game_data_item.Values["planes_shoots_cnt"]);
    }
    catch (Exception) { }
  }

  /// <summary>
  /// Empty overridable method, as in the mesh components.
  /// </summary>
  public virtual void Main()
  {
  }
}
