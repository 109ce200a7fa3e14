/*
 * Extends Achievement with event support, global and survival progress tracking, and reward
 * packages. CreateEventFromDBO builds an event achievement on a new GameObject from an EventDBO,
 * parsing enums, reward lists, mission parts and flags, and discards the object if any required
 * part is invalid. For events, LoadState lazily attaches a private Stats component that receives
 * enemy kill and spawn notifications. SaveState folds that live progress into a stored,
 * never-decreasing m_progress. Reward queries and claims then run against that progress through
 * the rewards and rewards_top_players packages, and event_flags is a bitmask read by HasEventFlag.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;
using VelvoNia.Wrappers;
using VelvoNia.Helpers;
using VelvoNia.Objects;

[Serializable]
public class AchievementEx : Achievement
{
	/// <summary>
	/// For events, the Stats component is created only on the first load and given an
	/// event-specific save suffix so its counters are stored apart from other stats. Progress then
	/// comes from ScorePrefs keyed by the identifier. Top-player rewards use the identifier plus
	/// "_top". Base LoadState runs last and does nothing for events.
	/// </summary>
	public override void LoadState() 
	{
        if ( achievement_type == eAchievementType.AT_EVENT )
        {
            if ( !m_stats )
            {
                m_stats = gameObject.AddComponent( typeof( Stats ) ) as Stats;
                m_stats.InitStatsArrays();
                m_stats.SetSaveStateSufix( "event_stats_" + GetIdentifier() );
            }

            m_progress = ScorePrefs.GetInt( GetIdentifier(), 0 );

            if ( rewards != null )
                rewards.LoadState( GetIdentifier(), false );

            if ( rewards_top_players != null )
                rewards_top_players.LoadState( GetIdentifier() + "_top", false );
        }
        else if ( achievement_type == eAchievementType.AT_GLOBAL )
        {
            m_progress = Stats.GetGlobalStats().GetAchievementProgress( this );

            if ( rewards != null )
                rewards.LoadState( GetIdentifier() );
        }
        else if ( achievement_type == eAchievementType.AT_MISSION && mission_id == MissionId.SURVIVAL_JAPAN_1 )
        {
            m_progress = ScorePrefs.GetInt( ScoreTypes.MISSION_SURVIVAL_1, 0 );

            if ( rewards != null ) rewards.LoadState( GetIdentifier() );
        }
        
        base.LoadState();
	}
	
	public override void SaveState()
	{
        // m_stats is only created for events in LoadState, so this branch covers loaded events.
        // Taking the max means stored progress never goes down within a session. ScorePrefs is
        // written only when the value actually changed.
        if ( m_stats != null )
        {
            m_progress = Mathf.Max( m_progress, m_stats.GetAchievementProgress( this ) );
			
			if ( ScorePrefs.GetInt( GetIdentifier(), 0 ) != m_progress )
            	ScorePrefs.SetInt( GetIdentifier(), m_progress );
        }
        else if ( achievement_type == eAchievementType.AT_GLOBAL )
        {
            // Global progress is only cached in memory here; it is not written to ScorePrefs.
            m_progress = Mathf.Max( m_progress, Stats.GetGlobalStats().GetAchievementProgress( this ) );
		}

        // Base SaveState writes the done and claimed flags for non-events and always flushes to
        // the device.
        base.SaveState();
	}

    public override void StatsEnemyKilled( eEnemyType _enemy_type )
    {
        // If a plane type is set, kills made with any other active plane are ignored. PPT_NONE
        // counts kills from every plane.
        if ( airplane_type != PlayerPlaneType.PPT_NONE && airplane_type != player_controller.s_instance.GetActivePlaneModel().plane_type )
        {
            return;
        }
        
        if ( m_stats != null )
        {
            m_stats.StatsEnemyKilledInternal( _enemy_type );
        }
    }

    public override void StatsEnemySpawned( eEnemyType _enemy_type )
    {
        if ( m_stats != null )
        {
            m_stats.StatsEnemySpawnedInternal( _enemy_type );
        }
    }

    /// <summary>
    /// Returns stored progress: global stats for AT_GLOBAL, the survival score entry for the
    /// survival mission, and otherwise m_progress as last loaded or saved.
    /// </summary>
    public override int GetAchievementProgress()
    {
        return achievement_type == eAchievementType.AT_GLOBAL ? Stats.GetGlobalStats().GetAchievementProgress( this ) : ( achievement_type == eAchievementType.AT_MISSION && mission_id == MissionId.SURVIVAL_JAPAN_1 ? ScorePrefs.GetInt( ScoreTypes.MISSION_SURVIVAL_1, 0 ) : m_progress );
    }

    /// <summary>
    /// Returns live progress. Events with a Stats component read it directly, and the survival
    /// mission uses the player's current score instead of the stored one.
    /// </summary>
    public override int GetCurrentAchievementProgress()
    {
        return m_stats == null ? ( achievement_type == eAchievementType.AT_GLOBAL ? Stats.GetGlobalStats().GetAchievementProgress( this ) : ( achievement_type == eAchievementType.AT_MISSION && mission_id == MissionId.SURVIVAL_JAPAN_1 ? globals.GetPlayerScore() : m_progress ) ) : m_stats.GetAchievementProgress( this );
    }

    public virtual void SetParticipating( bool _participating )
    {
        participating = _participating;
    }

    public virtual bool GetParticipating()
    {
        return participating;
    }

    public override void ClearStats()
    {
        if ( m_stats != null )
        {
            m_stats.ClearStats();
        }
    }
	
    /// <summary>
    /// Returns null unless Prizes, Goals and Enemy are all non-empty. Each later validation failure
    /// destroys the new GameObject before returning null, so a half-built event is never returned.
    /// </summary>
    public static AchievementEx CreateEventFromDBO( EventDBO _event_dbo )
    {
        if ( _event_dbo == null )
        {
            return null;
        }

        if ( string.IsNullOrEmpty( _event_dbo.Prizes ) == false && string.IsNullOrEmpty( _event_dbo.Goals ) == false && string.IsNullOrEmpty( _event_dbo.Enemy ) == false )
        {
            GameObject go = new GameObject( _event_dbo.ID );

            AchievementEx achievement_ex = go.AddComponent( typeof( AchievementEx ) ) as AchievementEx;
            achievement_ex.identifier = _event_dbo.ID;
            achievement_ex.short_name = _event_dbo.Name;
            achievement_ex.text_1 = _event_dbo.Description;
            achievement_ex.achievement_type = eAchievementType.AT_EVENT;
            achievement_ex.game_mode = _event_dbo.survival ? eGameMode.GM_SURVIVE : eGameMode.GM_ARCADE;
            achievement_ex.participating = _event_dbo.Participate;
            achievement_ex.rewards.rewards_list = Reward.DeserializeRewards( _event_dbo.Goals ).ToArray();
            achievement_ex.rewards_top_players.rewards_list = Reward.DeserializeRewards( _event_dbo.Prizes ).ToArray();
            achievement_ex.rewards_top_players.UseForScorePosition();
            achievement_ex.validFrom = _event_dbo.ValidFrom;
            achievement_ex.validTo = _event_dbo.ValidTo;
            // Both dates are formatted with dateTimeFormat, so a ValidFrom in March 2024 on the
            // 5th reads "2024.03.05".
            achievement_ex.validFromText = String.Format( "{0:" + dateTimeFormat + "}", _event_dbo.ValidFrom );
            achievement_ex.validToText = String.Format( "{0:" + dateTimeFormat + "}", _event_dbo.ValidTo );
            achievement_ex.isActive = _event_dbo.Active;
            achievement_ex.isNew = _event_dbo.IsNew;
            achievement_ex.played = _event_dbo.played;
            achievement_ex.minVersion = _event_dbo.MinVersion;

            if ( achievement_ex.rewards.rewards_list == null ||  achievement_ex.rewards_top_players.rewards_list == null )
            {
                Destroy( go );
                return null;
            }

            // Enum.IsDefined with a string is case-sensitive and needs an exact member name. Enemy
            // is used as given, while Airplane and Weapon get the PPT_ and SW_ prefixes first.
            if ( Enum.IsDefined( typeof( eEnemyType ), _event_dbo.Enemy ) )
            {
                achievement_ex.enemy_type = ( eEnemyType )Enum.Parse( typeof( eEnemyType ), _event_dbo.Enemy );
            }
            else
            {
                Destroy( go );
                return null;
            }

            if ( Enum.IsDefined( typeof( PlayerPlaneType ), "PPT_" + _event_dbo.Airplane ) )
            {
                achievement_ex.airplane_type = ( PlayerPlaneType )Enum.Parse( typeof( PlayerPlaneType ), "PPT_" + _event_dbo.Airplane );
            }
            else
            {
                Destroy( go );
                return null;
            }

            if ( Enum.IsDefined( typeof( eSpecialWeaponType ), "SW_" + _event_dbo.Weapon ) )
            {
                achievement_ex.weapon_type = ( eSpecialWeaponType )Enum.Parse( typeof( eSpecialWeaponType ), "SW_" + _event_dbo.Weapon );
            }
            else
            {
                Destroy( go );
                return null;
            }

            bool add_event = true;

            // Missions is a comma-separated list of mission part keys. If it is empty, or any key
            // does not resolve, the whole event is rejected.
            if ( string.IsNullOrEmpty( _event_dbo.Missions ) )
            {
                add_event = false;
            }
            else
            {
                string[] event_missions = _event_dbo.Missions.Split( new char[] { ',' } );

                if ( event_missions != null && event_missions.Length > 0 )
                {
                    GameDataItem mission_part_attributes_gdi = null;
					
					// When Settings JSON is present, it is parsed once and applied to every listed
					// mission part.
					if ( string.IsNullOrEmpty( _event_dbo.Settings ) == false )
					{
						mission_part_attributes_gdi = new GameDataItem();
						mission_part_attributes_gdi.Key = "parsed_mission_part_data";
						mission_part_attributes_gdi.Values = LanvoraJSON.dictionaryFromJson( _event_dbo.Settings );
					}

                    List< MissionPartData > event_mission_part_list = new List< MissionPartData >();

                    for ( int i = 0; i < event_missions.Length; i++ )
                    {
                        MissionPartData mission_part_data = Missions.GetMissionPartData( event_missions[ i ] );
                        
                        if ( mission_part_data )
                        {
							if ( mission_part_attributes_gdi != null )
							{
								// The settings are applied to a copy added to the event's own
								// GameObject rather than to the part returned by
								// GetMissionPartData. Parts without settings are shared directly.
								MissionPartData new_mission_part_data = ( MissionPartData )go.AddComponent( typeof( MissionPartData ) );
								new_mission_part_data.AssignFrom( mission_part_data );
                               
                                new_mission_part_data.Deserialize( mission_part_attributes_gdi );
                                
                                event_mission_part_list.Add( new_mission_part_data );
                            }
							else
							{
								event_mission_part_list.Add( mission_part_data );
							}
                        }
                        else
                        {
                            add_event = false;
                            break;
                        }
                    }

                    if ( add_event )
                    {
                        achievement_ex.mission_part_list = event_mission_part_list.ToArray();
                    }
                }
                else
                {
                    add_event = false;
                }
            }

            if ( add_event == false )
            {
                Destroy( go );
                return null;
            }

            // Each known flag name, prefixed with EF_, sets the bit at its enum value modulo 64. A
            // value of 2 sets bit 2 (mask 4). Unknown or empty names are skipped rather than
            // rejecting the event.
            achievement_ex.event_flags = 0;

            if ( !string.IsNullOrEmpty( _event_dbo.Flags ) )
            {
                string[] event_flags = _event_dbo.Flags.Split( new char[] { ',' } );

                if ( event_flags != null && event_flags.Length > 0 )
                {
                    for ( int i = 0; i < event_flags.Length; i++ )
                    {
                        if ( !string.IsNullOrEmpty( event_flags[ i ] ) && Enum.IsDefined( typeof( EventFlag ), "EF_" + event_flags[ i ] ) )
                        {
                            int flag_val = ( int )Enum.Parse( typeof( EventFlag ), "EF_" + event_flags[ i ] );
                            achievement_ex.event_flags |= ( ulong )( 1UL << ( flag_val & 63 ) );
                        }
                    }
                }
            }
			
			// Parented under the Achievements instance when one exists; otherwise the object stays
			// at the scene root.
			go.transform.parent = ( Achievements.s_instance ? Achievements.s_instance.transform : null );

            return achievement_ex;
        }

        return null;
    }

    /// <summary>
    /// Claims once. The base call sets the flag and saves it, and for events every reward tier
    /// reached by the stored progress is then claimed. After this, CanClaimReward and
    /// CanClaimTopPlayersReward return false until the flag is cleared.
    /// </summary>
    public override void ClaimReward()
    {
        if ( m_claimed_reward )
        {
            return;
        }

        base.ClaimReward();
		
		if ( achievement_type == eAchievementType.AT_EVENT )
		{
            int progress = GetAchievementProgress();
			
            rewards.ClaimRewards( progress );
		}
    }

    /// <summary>
    /// This does not check or set m_claimed_reward; callers are expected to gate it with
    /// CanClaimTopPlayersReward.
    /// </summary>
    public virtual void ClaimTopPlayersReward( int _my_position )
    {
        if ( achievement_type == eAchievementType.AT_EVENT )
        {
			rewards_top_players.ClaimRewards( _my_position );
        }
    }

    public virtual bool CanClaimTopPlayersReward( int _my_position )
    {
        if ( m_claimed_reward )
        {
            return false;
        }

        bool can_claim = false;

        if ( achievement_type == eAchievementType.AT_EVENT )
        {
			if ( rewards_top_players.CanClaimReward( _my_position ) )
			{
                can_claim = true;
            }
        }

        return can_claim;
    }

    /// <summary>
    /// The base result is always false, so only events can report true, and only while rewards
    /// allows a claim at the stored progress.
    /// </summary>
    public override bool CanClaimReward()
    {
        if ( m_claimed_reward )
        {
            return false;
        }

        bool can_claim = base.CanClaimReward();

        if ( achievement_type == eAchievementType.AT_EVENT )
        {
            int progress = GetAchievementProgress();
            
            if ( rewards.CanClaimReward( progress ) )
            {
                can_claim = true;
            }
        }

        return can_claim;
    }

    public override int GetConditionCount()
    {
        return condition_count;
    }
	
	/// <summary>
	/// Only the AC_NORMAL and AC_PERCENTAGE rules are applied here. AC_MAX and AC_LEVEL_COMPLETED
	/// achievements of this type are never marked done by this method.
	/// </summary>
	public override void CheckAchievement( int _value, int _max_value )
    {
        if ( calc_type == eAchievementCalcType.AC_NORMAL )
        {
            if ( _value >= GetConditionCount() )
                {
                    percentage = 100;
                    done = true;
                }
        }
        else if ( calc_type == eAchievementCalcType.AC_PERCENTAGE )
        {
            if ( _max_value != 0 && 100 * _value / _max_value >= GetConditionCount() )
            {
                percentage = 100;
                done = true;
            }
        }
    }
    
    /// <summary>
    /// Uses the flag's enum value as the bit index, matching how CreateEventFromDBO sets it, since
    /// a ulong shift also uses only the low six bits.
    /// </summary>
    public virtual bool HasEventFlag( EventFlag _event_flag )
    {
        ulong event_flag = ( ulong )_event_flag;
        return ( event_flags & ( 1UL << ( int )event_flag ) ) != 0;
    }

    public override int GetFirstRewardAmount()
    {
        return rewards.GetFirstRewardAmount();
    }

    public override float GetProgressBarValue( int _progress )
    {
        return rewards.GetProgressBarValue( _progress );
    }
    
    public override RewardsPackage GetRewardsPackage()
    {
        return rewards;
    }
    
    public override RewardsPackage GetTopPlayersRewardsPackage()
    {
        return rewards_top_players;
    }
    
    /// <summary>
    /// Returns the first listed part that matches the mission, part and difficulty, or null when
    /// none match or no list was assigned.
    /// </summary>
    public virtual MissionPartData GetMissionPartData( MissionId _mission_id, int _mission_part, int _difficulty )
    {
        if ( mission_part_list != null )
        {
            for ( int i = 0; i < mission_part_list.Length; i++ )
            {
                if ( mission_part_list[ i ].mission_part.IsEqualTo( _mission_id, _mission_part, _difficulty ) )
                {
                    return mission_part_list[ i ];
                }
            }
        }

        return null;
    }

    public virtual MissionPartData GetFirstMissionPartData()
    {
        return mission_part_list != null && mission_part_list.Length > 0 ? mission_part_list[ 0 ] : null;
    }

    /// <summary>
    /// An event is playable only when event playing is unlocked globally. After that, the
    /// free-mission flag bypasses the check; otherwise the first mission part must be unlocked.
    /// </summary>
    public virtual bool IsUnlocked()
    {
        if ( Missions.IsEventsPlayingUnlocked() && ( HasEventFlag( EventFlag.EF_FREE_MISSION ) || GetFirstMissionPartData() && Missions.IsMissionPartUnlocked( GetFirstMissionPartData().mission_part.mission_id, GetFirstMissionPartData().mission_part.mission_part, ( int )GetFirstMissionPartData().mission_part.difficulty ) ) )
        {
            return true;
        }

        return false;
    }
    
    /// <summary>
    /// No required plane or the free-plane flag always unlocks. Otherwise the plane model must
    /// exist and be purchased, and a missing player controller counts as locked.
    /// </summary>
    public virtual bool IsPlaneUnlocked()
    {
        if ( airplane_type == PlayerPlaneType.PPT_NONE || HasEventFlag( EventFlag.EF_FREE_PLANE ) )
        {
            return true;
        }

        if ( player_controller.s_instance )
        {
            PlayerPlaneModel pm = player_controller.s_instance.GetPlayerPlaneModel( airplane_type );
            if ( pm )
            {
                return pm.IsPurchased();
            }
        }

        return false;
    }

    /// <summary>
    /// Counts tiers whose condition the stored progress has reached but which are unclaimed. With
    /// progress 50 and conditions 10, 50 and 100, both of the first two count if unclaimed.
    /// </summary>
    public virtual int GetDoneNotClaimedRewardsCount()
    {
        int count = 0;
		
		if ( rewards != null && rewards.rewards_list != null )
		{
            for ( int i = 0; i < rewards.rewards_list.Length; i++ )
            {
                Reward reward = rewards.rewards_list[ i ];

                if ( !reward.IsClaimed() && reward.condition <= GetAchievementProgress() )
                {
                    count++;
                }
            }
		}

        return count;
    }

    /// <summary>
    /// Sums reward amounts of one type among reached tiers with the given claimed state. Unreached
    /// tiers are never included.
    /// </summary>
    public virtual int GetDoneRewardsValue( RewardType reward_type, bool claimed )
    {
        int reward_amount = 0;
		
		if ( rewards != null && rewards.rewards_list != null )
		{
            for ( int i = 0; i < rewards.rewards_list.Length; i++ )
            {
                Reward reward = rewards.rewards_list[ i ];

                if ( reward.reward_type == reward_type && reward.IsClaimed() == claimed && reward.condition <= GetAchievementProgress() )
                {
                    reward_amount += reward.reward;
                }
            }
		}

        return reward_amount;
    }

    /// <summary>
    /// True only when every tier is both reached and claimed. With no rewards list, it is also
    /// true.
    /// </summary>
    public virtual bool AllRewardsPicked()
    {
        if ( rewards != null && rewards.rewards_list != null )
        {
            for ( int i = 0; i < rewards.rewards_list.Length; i++ )
            {
                Reward reward = rewards.rewards_list[ i ];

                if ( reward.condition > GetAchievementProgress() || !reward.IsClaimed() )
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Adds coins and gems together, claimed and unclaimed, over reached tiers only, so the result
    /// mixes both currencies in one number.
    /// </summary>
    public virtual int AllAchievedRewardsValue()
    {
        int reward_amount = 0;
        
        reward_amount += GetDoneRewardsValue( RewardType.RT_COINS, true );
        reward_amount += GetDoneRewardsValue( RewardType.RT_COINS, false );
        reward_amount += GetDoneRewardsValue( RewardType.RT_GEMS, true );
        reward_amount += GetDoneRewardsValue( RewardType.RT_GEMS, false );
        
        return reward_amount;
    }

    /// <summary>
    /// Sets the local flag and, if EventManager exists, also records the played state there under
    /// this event's identifier.
    /// </summary>
    public virtual void SetEventAsPlayed()
    {
        played = true;
        
        if ( EventManager.Instance != null )
        {
            EventManager.Instance.SetEventAsPlayed( GetIdentifier() );
        }
    }
    
    public RewardsPackage rewards = new RewardsPackage();   
    [NonSerialized]
    public RewardsPackage rewards_top_players = new RewardsPackage();   
    
    [NonSerialized]
    public MissionPartData[] mission_part_list;
    
    /// <summary>
    /// Bitmask of EventFlag values, filled only by CreateEventFromDBO.
    /// </summary>
    private ulong event_flags = 0;  

    /// <summary>
    /// Private per-event stats, created in LoadState only for AT_EVENT.
    /// </summary>
    private Stats m_stats = null;
    /// <summary>
    /// Stored progress; SaveState only raises it.
    /// </summary>
    private int m_progress = 0;
    
    [NonSerialized]
    public DateTime validFrom = DateTime.MinValue;
    [NonSerialized]
    public DateTime validTo = DateTime.MinValue;
    [NonSerialized]
    public string validFromText = string.Empty;
    [NonSerialized]
    public string validToText = string.Empty;
    [NonSerialized]
    public bool isActive = false;
    [NonSerialized]
    public bool isNew = false;
    [NonSerialized]
    public bool participating = false;
    [NonSerialized]
    public bool played = false;
    [NonSerialized]
    public string minVersion = string.Empty;
    
    [NonSerialized]
    private static string dateTimeFormat = "yyyy.MM.dd";
}
