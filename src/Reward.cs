/*
 * Defines one configurable reward (a type, an amount and a condition threshold) and the logic that
 * grants it through the player inventory, the GUI or a persistent unlock store. ClaimReward
 * dispatches on the type and refreshes the open GUI. Once LoadState has given the reward a save
 * name, it also stores the claimed flag under a key built from that name and the condition.
 * Persistent unlocks live in a static 25-slot array mirrored into CloudPrefsWrapper and loaded
 * lazily by HasPersistentReward. Static helpers build reward lists from JSON or from a comma and
 * dash separated string, and serialize them back to JSON.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using Boo.Lang.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia.Wrappers;

[System.Serializable]
public class Reward
{
	public RewardType reward_type;
	public int reward;
	/// <summary>
	/// Threshold that RewardsPackage compares against progress. It is also appended to the
	/// claimed-flag save key, and must be positive for rewards parsed by CreateFromString.
	/// </summary>
	public int condition;
	
	private bool                    m_claimed;
	/// <summary>
	/// Set only by LoadState. While it is null or empty, ClaimReward and SaveState skip persisting
	/// the claimed flag.
	/// </summary>
	private String m_claimed_save_state_name;
	
	/// <summary>
	/// Selects CloudPrefsWrapper (true, the constructor default) or ObscuredPrefs as the store for
	/// the claimed flag.
	/// </summary>
	private bool                            m_cloud_pref;
	
	[NonSerialized]
	public static ObscuredInt[]             s_persistent_rewards    = new ObscuredInt[25];
    
    [NonSerialized]
    private static bool                     s_loaded_from_device    = false;
	
    public Reward()
    {
		reward_type = RewardType.RT_NONE;
       	m_cloud_pref = true;
    }
    
	/// <summary>
	/// Grants the reward by type through a chain of checks. Types that match no branch, such as
	/// RT_NONE, grant nothing but still reach the bookkeeping at the end.
	/// </summary>
	public virtual void  ClaimReward (){
		var _type = reward_type;
		if(_type == RewardType.RT_COINS) {
			PlayerInventory.AddCoins(reward);
		}
		else {
			if(_type == RewardType.RT_GEMS) {
				PlayerInventory.AddGems(reward);
			}
			else {
				if(_type == RewardType.RT_XP) {
					PlayerInventory.AddXPDirectly(reward);
	                PlayerInventory.SaveXP();
				}
				else {
					if(_type == RewardType.RT_ENERGY) {
						PlayerInventory.AddEnergy(reward);
					}
					else {
						if(_type == RewardType.RT_ENERGY_MAX) {
							PlayerInventory.AddMaxEnergy(reward);
						}
						else {
							// The three real-model plane types grant nothing directly; they open
							// the shop contact page instead.
							switch (_type) {
								case RewardType.RT_PLANE_REAL_MODEL_1 :
								case RewardType.RT_PLANE_REAL_MODEL_2 :
								case RewardType.RT_PLANE_REAL_MODEL_3 :
								{
									GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_SHOP_EVENT_PLAYER_CONTACT);
									break;
								}
		
		
								default:
									// Full game is recorded as a persistent reward, and the main
									// menu is flagged so it can react to the unlock.
									if(_type == RewardType.RT_FULL_GAME)
									{
										BuyPersistantReward();
										GuiMainMenu.s_full_game_was_unlocked = true;
									}
									else if(_type == RewardType.RT_AMMO_SUPER_CANNON) {
										// Each ammo reward saves the inventory state straight
										// away, unlike coins, gems and energy, which are only
										// added.
										PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_SUPER_CANNON, reward);
										PlayerInventory.s_instance.SaveState();
									}
									else if(_type == RewardType.RT_AMMO_TAIL_GUNNER) {
										PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_TAIL_GUNNER, reward);
										PlayerInventory.s_instance.SaveState();
									}
									else if(_type == RewardType.RT_AMMO_SHIELD) {
										PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_SHIELD, reward);
										PlayerInventory.s_instance.SaveState();
									}
									else if(_type == RewardType.RT_AMMO_TIMEWARP) {
										PlayerInventory.s_instance.AddAmmo(eSpecialWeaponType.SW_TIMEWARP, reward);
										PlayerInventory.s_instance.SaveState();
									}
									else {
										switch (_type) {
											case RewardType.RT_PLANE_CORSAIR :
											case RewardType.RT_PLANE_MUSTANG :
											case RewardType.RT_PLANE_P38 :
											case RewardType.RT_PLANE_P40_TIGER_SHARK :
											case RewardType.RT_PLANE_SPITFIRE :
											case RewardType.RT_PLANE_YAK :
											case RewardType.RT_PLANE_B17 :
											{
												BuyPersistantReward();
												break;
											}
									
									
											// Double coins and no-ads are persistent unlocks.
											// No-ads also hides ads immediately, before the unlock
											// is stored.
											default:
												if(_type == RewardType.RT_DOUBLE_COINS) {
													BuyPersistantReward();
												}
												else if(_type == RewardType.RT_NO_ADS) {
													AdsUtils.HideAds();
		                                			BuyPersistantReward();
												}
												break;
										}
									}
									break;
		
							}
						}
					}
				}
			}
		}
		
		
        // GUI refresh runs for any real reward type, whichever branch above handled it.
        if (reward_type != RewardType.RT_NONE)
        { 
            if (GuiMainMenu.s_instance)
                GuiMainMenu.s_instance.UpdateGui();
			// The shop is refreshed only while its game object is active.
			if(GuiShop.s_instance != null
				&& GuiShop.s_instance.gameObject.active)
				GuiShop.s_instance.UpdateGui();
            GuiHud.UpdateGui();
			GuiHud.PlaneSelectionUpdateGui();
        }
        

        // The claimed flag is stored only after LoadState has supplied a save name.
        if(!String.IsNullOrEmpty(m_claimed_save_state_name))
		{
			m_claimed = true;
			SaveState ();
		}
        
        Achievements.UpdateAchNotifNumber();
	}
	
	/// <summary>
	/// Builds the claimed-flag key as state name, underscore, condition: state "ach5" with
	/// condition 10 reads "ach_claimed_reward_ach5_10". Two rewards with the same condition under
	/// one state name therefore share a key.
	/// </summary>
	public virtual void  LoadState ( String _state_name ,   bool _cloud_pref ){

		m_cloud_pref = _cloud_pref;
	
		m_claimed_save_state_name = _state_name + "_" + condition;

		if(m_cloud_pref)  
			m_claimed = CloudPrefsWrapper.GetBool("ach_claimed_reward" + "_" + m_claimed_save_state_name, false) ;
		else
			m_claimed = ObscuredPrefs.GetBool("ach_claimed_reward" + "_" + m_claimed_save_state_name, false) ;
	}
	
	/// <summary>
	/// Writes to the same store and key that LoadState chose, so LoadState must run first for
	/// anything to be saved.
	/// </summary>
	public virtual void  SaveState (){
		if(!String.IsNullOrEmpty(m_claimed_save_state_name)){
			if(m_cloud_pref)
				CloudPrefsWrapper.SetBool("ach_claimed_reward" + "_" + m_claimed_save_state_name, m_claimed);
			else
				ObscuredPrefs.SetBool("ach_claimed_reward" + "_" + m_claimed_save_state_name, m_claimed);
		}
	}
	
	
	// Getters
	public virtual bool IsClaimed (){return m_claimed;}
	
    /// <summary>
    /// Marks this reward's type as owned in memory and writes the marker value 273 under the type's
    /// name. LoadPersistentRewardsState compares against that same value when reloading.
    /// </summary>
    public virtual void BuyPersistantReward()
	{
		s_persistent_rewards[(int) this.reward_type] = 1;
		CloudPrefsWrapper.SetInt(this.reward_type.ToString(), 273);
		CloudPrefsWrapper.SaveItemsOnDevice();
	}
	
    /// <summary>
    /// Same write as BuyPersistantReward, fixed to RT_FULL_GAME so it can be called without an
    /// instance.
    /// </summary>
    public static void FullGameUnlock()
    {
        s_persistent_rewards[(int) RewardType.RT_FULL_GAME] = 1;
		CloudPrefsWrapper.SetInt(RewardType.RT_FULL_GAME.ToString(), 273);
		CloudPrefsWrapper.SaveItemsOnDevice();
    }

    
    // User Data Functions
    public static List<Reward> DeserializeRewards(String rewardsList)
    {
        // Expects a JSON array of objects with Reward_Type, Reward and Condition keys. Input that
        // does not decode to an array gives an empty list. Any exception is logged, and the
        // rewards parsed before it are returned.
        List<Reward> finalRewards = new List<Reward>();
        try
        {
            List<object> rewards = LanvoraJSON.jsonDecode(rewardsList) as List<object>;
            
            if (rewards != null)
            {
                for (int i = 0; i < rewards.Count; i++)
                {
                    Dictionary<string, object> theReward = rewards[i] as Dictionary<string, object>;
                    Reward intermReward = new Reward();
                    intermReward.reward_type = LanvoraJSON.parseEnum<RewardType>(theReward["Reward_Type"].ToString());
                    intermReward.reward      = RuntimeServices.UnboxInt32(theReward["Reward"]);
                    intermReward.condition   = RuntimeServices.UnboxInt32(theReward["Condition"]);
            
                    finalRewards.Add(intermReward);
                }
            }
        
            return finalRewards;
        }
        catch (Exception e)
        {
            VelvoNia.Helpers.Logger.LogException(e);
            return finalRewards;
        }
    }

    /// <summary>
    /// Inverse of DeserializeRewards: writes the type by enum name and the amount and condition as
    /// integers.
    /// </summary>
    public static String SerializeRewards(Reward[] rewardsList)
    {
        List<DBObject> rewards = new List<DBObject>();
        
        for (int i = 0; i < rewardsList.Length; i++)
        {
            DBObject reward = new DBObject();
            reward["Reward_Type"]  = rewardsList[i].reward_type.ToString();
            reward["Reward"]       = rewardsList[i].reward;
            reward["Condition"]    = rewardsList[i].condition;
            
            rewards.Add(reward);
        }
        
        return LanvoraJSON.jsonEncode(rewards.ToArray ());
    }

    /// <summary>
    /// Parses a comma-separated list such as "10-50-COINS,20-5-GEMS". Malformed entries are
    /// dropped. Null is returned for empty input or when no entry is valid, never an empty array.
    /// </summary>
    public static Reward[] CreateRewardsFromString(String _data)
    {
        if(String.IsNullOrEmpty(_data))
            return null;
        
        var _data_splitted = _data.Split(","[0]);
        if(_data_splitted != null && _data_splitted.Length > 0) {
            List<Reward> _rr = new List<Reward>();
            for(var _i = 0; _i < _data_splitted.Length; _i++) {
                Reward _r = CreateFromString(_data_splitted[_i]);
                if(_r != null)
                    _rr.Add(_r);
            }
                
            if(_rr.Count > 0)
                return _rr.ToArray();
        }
        return null;
    }
    
	/// <summary>
	/// Parses one "condition-amount-TYPE" entry, so "10-50-COINS" gives condition 10, amount 50 and
	/// RT_COINS.
	/// </summary>
	private static Reward CreateFromString(String _data)
	{
        Reward _r = null;
        
        // Exactly three parts are required, so a negative number, whose minus sign adds a part, is
        // rejected.
        var _data_splitted = _data.Split("-"[0]);
        if(_data_splitted != null && _data_splitted.Length == 3)
        {
            RewardType _type  = RewardType.RT_NONE;
            int _condition    = 0;
            
            int.TryParse(_data_splitted[0], out _condition);

            int _amount       = 0;
            int.TryParse(_data_splitted[1], out _amount);

            // The RT_ prefix is added to the type name before the enum check. An unknown name
            // leaves RT_NONE, which fails the validity check below.
            if(System.Enum.IsDefined(typeof(RewardType), "RT_" + _data_splitted[2]))
            	_type = (RewardType)System.Enum.Parse(typeof(RewardType), "RT_" + _data_splitted[2]);

            // Failed integer parses leave zero, so an unparsable condition or amount also rejects
            // the entry.
            if(_type != RewardType.RT_NONE && _amount > 0 && _condition > 0)
            {
                _r = new Reward();
                _r.reward_type = _type;
                _r.reward      = _amount;
                _r.condition   = _condition;
            }
        }
        
        if(_r == null)
			Debug.Log("Reward Wrong Format: " + _data);
         
        return _r;
	}

    /// <summary>
    /// Rebuilds all 25 slots from the device store: a slot becomes 1 only when its stored value
    /// equals 273, and otherwise 0.
    /// </summary>
    public static void LoadPersistentRewardsState()
    {
        for(var _i = 0; _i < 25; ++_i)
        {
            RewardType _pr_type = (RewardType) _i;
            s_persistent_rewards[_i] = (CloudPrefsWrapper.GetInt(_pr_type.ToString(), 0) == 273) ? 1 : 0;
        }
        s_loaded_from_device = true;
    }
    
    /// <summary>
    /// Loads the store on first use, so callers need no explicit LoadPersistentRewardsState call.
    /// </summary>
    public static Boolean HasPersistentReward(RewardType _reward_type)
    {
        if(!s_loaded_from_device)
            LoadPersistentRewardsState();
            
        return (int) s_persistent_rewards[(int) _reward_type] != 0;
    }
    
    /// <summary>
    /// Clears the full-game unlock both in memory and in the store.
    /// </summary>
    public static void ClearFullGameUnlockDEBUG()
    {
        s_persistent_rewards[(int) RewardType.RT_FULL_GAME] = 0;
        CloudPrefsWrapper.DeleteKey(RewardType.RT_FULL_GAME.ToString());
    }
}
