/*
 * Describes a single achievement that lives on a GameObject: it works out the achievement's key,
 * tests incoming progress values against its condition and persists its completed and
 * reward-claimed flags to cloud prefs. CheckAchievement and the calc_type field choose how a value
 * counts as success; FinalizeCompletedAchievementAndSave, ClaimReward and debugClearRewardClaim
 * all end in SaveState. Events (AT_EVENT) skip the per-achievement prefs keys and use
 * event-specific localization. Most reward and progress methods return neutral defaults here and
 * are overridden by subclasses.
 */
using UnityEngine;
using System;
using VelvoNia.Wrappers;
using VelvoNia.Objects;
using VelvoNia.Helpers;

[Serializable]
public class Achievement : MonoBehaviour
{
    /// <summary>
    /// An explicit identifier wins; otherwise the GameObject name minus its first five characters
    /// is used. For example, "abcdeKILLS" gives "KILLS", and a name of five or fewer characters
    /// gives an empty string. This value is the suffix of every prefs key, so renaming the object
    /// changes where state is stored.
    /// </summary>
    public virtual string GetIdentifier()
    {
        if ( !string.IsNullOrEmpty( identifier ) )
        {
            return identifier;
        }

        if ( string.IsNullOrEmpty( gameObject.name ) == false && gameObject.name.Length > 5 )
        {
            return gameObject.name.Substring( 5 );
        }

        return string.Empty;
    }

    public virtual string GetPlatformIdentifier()
    {
        return gpgs_identifier;
    }
    
    public virtual string GetFacebookIdentifier()
    {
        return GetIdentifier();
    }

    public virtual bool IsMissionEqualTo( MissionId _mission_id, int _mission_part, eDifficulty _difficulty, eGameMode _game_mode )
    {
        return mission_id == _mission_id && mission_part == _mission_part && mission_difficulty == _difficulty && game_mode == _game_mode;
    }

    /// <summary>
    /// Unlike IsMissionEqualTo, this compares against the static current-mission state in Missions
    /// and globals, using the difficulty modulo and the integer game mode.
    /// </summary>
    public virtual bool IsForCurrentMission()
    {
        return mission_id == Missions.s_mission_id && mission_part == Missions.s_mission_part && mission_difficulty == globals.GetDifficultyModulo() && (int)game_mode == globals.s_game_mode;
    }

    /// <summary>
    /// MISSION_GOAL is only added to Stats when the achievement is bound to a mission. The
    /// analytics event is posted after the save, with a count of 1.
    /// </summary>
    public virtual void FinalizeCompletedAchievementAndSave() 
    {
        done = true;

        if ( mission_id != MissionId.NONE)
            Stats.AddStats( eEnemyType.MISSION_GOAL );

        SaveState();

        Analytics.PostMissionEvent( "Achievement", GetIdentifier(), 1 );
    }
    
    /// <summary>
    /// Only sets the in-memory flag. done_for_victory is not serialized and SaveState does not
    /// write it.
    /// </summary>
    public virtual void CompleteAchievementForVictory()
    {
        done_for_victory = true;
    }

    public virtual void CompleteAchievement()
    {
        done = true;
    }

    public virtual void StatsEnemyKilled( eEnemyType _enemy_type )
    {
    }

    public virtual void StatsEnemySpawned( eEnemyType _enemy_type )
    {
    }
    
    public virtual void ClaimReward()
    {
        m_claimed_reward = true;

        SaveState();
    }

    public virtual bool CanClaimReward()
    {
        return false;
    }
    
    public virtual bool HasClaimedReward()
    {
        return m_claimed_reward;
    }

    public virtual void debugClearRewardClaim()
    {
        m_claimed_reward = false;
        SaveState();
    }
    
    /// <summary>
    /// Each flag is stored as an int, where any nonzero value means true and a missing key defaults
    /// to false. Event achievements keep their current in-memory values.
    /// </summary>
    public virtual void LoadState() 
    {
        if ( achievement_type != eAchievementType.AT_EVENT )
        {
            done = ( CloudPrefsWrapper.GetInt( "ach" + GetIdentifier(), 0 ) == 0 ? false : true );
            m_claimed_reward = ( CloudPrefsWrapper.GetInt( "ach_claimed_reward" + GetIdentifier(), 0 ) == 0 ? false : true );
        }
    }

    /// <summary>
    /// Device save is called even for events, so subclasses that write their own prefs before
    /// calling base still get flushed.
    /// </summary>
    public virtual void SaveState()
    {
        if ( achievement_type != eAchievementType.AT_EVENT )
        {
            CloudPrefsWrapper.SetInt( "ach" + GetIdentifier(), ( done ? 1 : 0 ) );
            CloudPrefsWrapper.SetInt( "ach_claimed_reward" + GetIdentifier(), ( m_claimed_reward ? 1 : 0 ) );            
        }
        
        CloudPrefsWrapper.SaveItemsOnDevice();
    }

    public virtual void ClearStats()
    {
    }

    public virtual int GetCurrentAchievementProgress()
    {
        return 0;
    }
    
    /// <summary>
    /// Walks at most three ancestors (parent, grandparent, great-grandparent) and returns true on
    /// the first name match. It returns false when there is no parent.
    /// </summary>
    public virtual bool CompareParentName( string _name )
    {
        return transform.parent && transform.parent.gameObject.name == _name || transform.parent && transform.parent.parent && transform.parent.parent.gameObject.name == _name || transform.parent && transform.parent.parent && transform.parent.parent.parent && transform.parent.parent.parent.gameObject.name == _name;
    }

    public virtual int GetConditionCount()
    {
        return condition_count;
    }

    /// <summary>
    /// Only ever sets done to true and never clears it. In AC_PERCENTAGE the ratio uses integer
    /// division: a value of 30 with a max of 40 gives 75, which passes a condition_count of 75. A
    /// max of 0 never passes.
    /// </summary>
    public virtual void CheckAchievement( int _value, int _max_value )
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
        else if ( calc_type == eAchievementCalcType.AC_MAX && globals.IsInsideMissionVictory() )
        {
			// During mission victory, a value at or under the limit succeeds. For PLAYER_HIT,
			// using the invulnerable special weapon also disqualifies the run.
			if ( _value <= GetConditionCount() && ( enemy_type != eEnemyType.PLAYER_HIT || !PlayerSpecialWeapon.s_player_invulnerable_weapon_used ) )
            {
                percentage = 100;
                done = true;
            }
        }
        else if ( calc_type == eAchievementCalcType.AC_LEVEL_COMPLETED && globals.IsInsideMissionVictory() && airplane_type != PlayerPlaneType.PPT_NONE && player_controller.s_instance != null && player_controller.s_instance.GetActivePlaneModel() != null && player_controller.s_instance.GetActivePlaneModel().plane_type == airplane_type )
        {
            percentage = 100;
            done = true;
        }
    }
    
    public virtual int GetAchievementProgress()
    {
        return 0;
    }

    public virtual int GetFirstRewardAmount()
    {
        return 0;
    }

    public virtual float GetProgressBarValue( int _progress )
    {
        return 0;
    }

    /// <summary>
    /// Returns 1 once done. AC_MAX and AC_LEVEL_COMPLETED give only 0 or 1 using the same tests as
    /// CheckAchievement, without requiring victory. Other types give level progress over
    /// condition_count, so 3 of 10 gives 0.3, and a condition_count of 0 gives 0.
    /// </summary>
    public virtual float GetMissionProgressBarValue()
    {
        float val = 1;

        if ( !done )
        {
            if ( calc_type == eAchievementCalcType.AC_MAX )
            {
                val = Stats.GetLevelStats().GetAchievementProgress( this ) <= condition_count && ( enemy_type != eEnemyType.PLAYER_HIT || !PlayerSpecialWeapon.s_player_invulnerable_weapon_used ) ? 1 : 0;
            }
            else if ( calc_type == eAchievementCalcType.AC_LEVEL_COMPLETED )
            {
                val = airplane_type != PlayerPlaneType.PPT_NONE && player_controller.s_instance != null && player_controller.s_instance.GetActivePlaneModel() != null && player_controller.s_instance.GetActivePlaneModel().plane_type == airplane_type ? 1 : 0;
            }
            else
            {
                val = condition_count > 0 ? ( ( float )Stats.GetLevelStats().GetAchievementProgress( this ) / ( float )condition_count ) : 0;
            }
        }

        return val;
    }

    public virtual RewardsPackage GetRewardsPackage()
    {
        return null;
    }

    public virtual RewardsPackage GetTopPlayersRewardsPackage()
    {
        return null;
    }
    
    /// <summary>
    /// Events resolve their name and text through EventManager; other achievements go through
    /// Localization.
    /// </summary>
    public virtual string GetLocalizedName()
    {
        return achievement_type != eAchievementType.AT_EVENT ? Localization.Get( short_name ) : EventManager.GetLocalizedEventName( short_name );
    }
    
    public virtual string GetLocalizedText1()
    {
        return achievement_type != eAchievementType.AT_EVENT ? Localization.Get( text_1 ) : EventManager.GetLocalizedEventDescription( text_1 );
    }
    
	public virtual void Main (){}
	
	public MissionId mission_id = MissionId.NONE;
	public int mission_part = 1;
	public eDifficulty mission_difficulty = eDifficulty.EASY;
	public eGameMode game_mode = eGameMode.GM_ARCADE;

    public string short_name = string.Empty;
	public string text_1 = string.Empty;
    public string text_2 = string.Empty;
	public string text_1_long = string.Empty;
	public string text_2_long = string.Empty;

    public string identifier = string.Empty;
    public string gpgs_identifier = string.Empty;
	public int condition_count = 0;
	
	public eEnemyType enemy_type = eEnemyType.ENEMY;
	public eSpecialWeaponType weapon_type = eSpecialWeaponType.SW_NONE;
    public PlayerPlaneType airplane_type = PlayerPlaneType.PPT_NONE;

	public eAchievementCalcType calc_type = eAchievementCalcType.AC_NORMAL;
    
    public Texture icon;
    
    public int points = 10;
    
    /// <summary>
    /// Runtime-only state below is not serialized; done and m_claimed_reward are restored by
    /// LoadState.
    /// </summary>
    [NonSerialized]
	public int percentage = 0;
    [NonSerialized]
    public bool done = false;
    [NonSerialized]
    public bool done_for_victory = false;
    [NonSerialized]
    public eAchievementType achievement_type = eAchievementType.AT_SCORE_MP_GOAL;

    protected bool m_claimed_reward = false;
}
