/*
 * Holds the player's currencies, XP, energy, ammo and special weapons, mostly as static state
 * shared across the game, with ObscuredInt and ObscuredFloat wrapping the balances. Awake collects
 * the weapons and Start pulls tuning values from the game data, loading saved state once the main
 * menu is up. Coins, gems, event points and energy persist through CloudPrefsWrapper under fixed
 * keys, while XP goes either to the signed-in player object or to ObscuredPrefs. A coroutine
 * refills energy over wall-clock time, rank-ups hand out gems and extra max energy, and revives
 * step through the active mission part's revive list. A cloud reload event re-runs every load so
 * memory matches the reloaded data.
 */
using System;
using System.Collections;
using VelvoNia.Wrappers;
using Boo.Lang.Runtime;
using CodeStage.AntiCheat.ObscuredTypes;
using VelvoNia;
using VelvoNia.Objects;
using UnityEngine;

[Serializable]
public class PlayerInventory : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; the static methods that need textures or LoadState go
    /// through it, so CloudPrefsReloaded needs it set.
    /// </summary>
    [NonSerialized]
    public static PlayerInventory s_instance;

    /// <summary>
    /// Ammo entries searched linearly by weapon type; every ammo method returns or does nothing
    /// when this is null.
    /// </summary>
    public AmmoInfo[] ammo_info_list;

    /// <summary>
    /// Replaced in Awake by the weapons found under the scene root, so values set in the inspector
    /// do not survive.
    /// </summary>
    public PlayerSpecialWeapon[] m_weapons_all;

    public Texture coin_texture;

    public Texture gem_texture;

    public Texture video_ad_texture;

    /// <summary>
    /// Starting coins for a new save, used as the fallback in LoadCoins.
    /// </summary>
    [NonSerialized]
    static ObscuredInt default_coins = (ObscuredInt) 2000;

    [NonSerialized]
    static ObscuredInt default_gems = (ObscuredInt) 5;

    [NonSerialized]
    static ObscuredFloat default_xp = (ObscuredFloat) 1f;

    [NonSerialized]
    static ObscuredFloat default_score_mp = (ObscuredFloat) 1f;

    /// <summary>
    /// Static initializers run in the order written, so the defaults above are already set when
    /// these copies are taken.
    /// </summary>
    [NonSerialized]
    static ObscuredInt s_coins = PlayerInventory.default_coins;

    [NonSerialized]
    static ObscuredInt s_gems = PlayerInventory.default_gems;

    /// <summary>
    /// XP keeps rank in its integer part and progress toward the next rank in its fraction, kept
    /// between 1 and max_rank_number.
    /// </summary>
    [NonSerialized]
    static ObscuredFloat s_xp = PlayerInventory.default_xp;

    [NonSerialized]
    static ObscuredFloat s_score_mp = PlayerInventory.default_score_mp;

    [NonSerialized]
    static ObscuredInt s_max_energy = (ObscuredInt) 20;

    /// <summary>
    /// Initialized after s_max_energy, so a fresh session starts with full energy (20).
    /// </summary>
    [NonSerialized]
    static ObscuredInt s_energy = PlayerInventory.s_max_energy;

    [NonSerialized]
    static ObscuredInt s_event_points = PlayerInventory.default_event_points;

    /// <summary>
    /// Together with s_xp_progress_calc_mp this sets the points one rank costs: offset + mp * rank,
    /// so rank 1 costs 80 and rank 2 costs 200 with these defaults.
    /// </summary>
    [NonSerialized]
    public static float s_xp_progress_calc_offset = -40f;

    [NonSerialized]
    public static float s_xp_progress_calc_mp = 120;

    [NonSerialized]
    public static float s_score_mp_calc_mp = 1f;

    [NonSerialized]
    public static float s_score_mp_max = 100f;

    /// <summary>
    /// Every third rank adds s_rank_reward_max_energy_amount to max energy, unless the special
    /// repeat also divides the rank.
    /// </summary>
    [NonSerialized]
    public static int s_rank_reward_max_energy_repeat = 3;

    [NonSerialized]
    public static int s_rank_reward_max_energy_amount = 1;

    [NonSerialized]
    public static int s_rank_reward_max_energy_special_repeat = 30;

    [NonSerialized]
    public static int s_rank_reward_max_energy_special_amount = 5;

    /// <summary>
    /// Used as a modulo divisor in GetRankRewardGem, so it must stay non-zero.
    /// </summary>
    [NonSerialized]
    public static int s_rank_reward_gem_repeat = 1;

    [NonSerialized]
    public static int s_rank_reward_gem_inc_after = 10;

    [NonSerialized]
    public static int s_rate_this_app_delay_cnt = 10;

    [NonSerialized]
    public static int s_rate_this_app_repeat_cnt = 10;

    /// <summary>
    /// Minutes for one energy point to regenerate; can be overwritten from game data in
    /// UpdateFromGameData.
    /// </summary>
    [NonSerialized]
    static float s_energy_step_minutes = 10f;

    /// <summary>
    /// Upper bound for XP, which also caps the rank.
    /// </summary>
    [NonSerialized]
    public static ObscuredFloat max_rank_number = (ObscuredFloat) 20f;

    /// <summary>
    /// Position 0 to 6 in the daily reward week; SaveDailyRewardDay writes this field, so it must
    /// be set before that call.
    /// </summary>
    [NonSerialized]
    public static int s_daily_reward_day;

    /// <summary>
    /// Seconds until the next energy point, for display; 10 minutes gives 600 here, and the
    /// coroutine recomputes it every second.
    /// </summary>
    [NonSerialized]
    public static float s_energy_wait_seconds = PlayerInventory.s_energy_step_minutes * 60f;

    /// <summary>
    /// Balances taken when a game starts, so the game's gains can be measured against them.
    /// </summary>
    [NonSerialized]
    public static int s_game_start_coins;

    [NonSerialized]
    public static int s_game_start_gems;

    [NonSerialized]
    public static int s_game_collected_coins;

    [NonSerialized]
    public static int s_game_collected_gems;

    /// <summary>
    /// Has no initializer, so it is 0 until the game data provides a value.
    /// </summary>
    [NonSerialized]
    public static float s_score_mp_calc_offset;

    /// <summary>
    /// Index into the active mission part's revive list; it advances with each revive used and is
    /// reset in OnGameStarted.
    /// </summary>
    [NonSerialized]
    public static int s_revive_ix;

    /// <summary>
    /// Time from which energy regeneration is counted; it is reset whenever energy is granted by
    /// time or starts dropping from full.
    /// </summary>
    [NonSerialized]
    public static DateTime s_energy_last_save_date_time;

    [NonSerialized]
    static ObscuredInt default_event_points;

    public virtual void Awake()
    {
        // Only the first instance registers itself; a later one keeps the reference that already
        // exists.
        if (PlayerInventory.s_instance == null)
        {
            PlayerInventory.s_instance = this;
        }
        
        Reward.LoadPersistentRewardsState();
        // The parameterless GetComponentsInChildren skips inactive objects, so weapons under
        // disabled objects are not in the list.
        this.m_weapons_all = this.transform.root.gameObject.GetComponentsInChildren<PlayerSpecialWeapon>();
    }

    public virtual void Start()
    {
        // The missions read the game data before the player data is loaded (see
        // Missions.UpdateFromGameData): the inventory takes it, and its saved state, here.
        UpdateFromGameData();
        // The handler is static and reaches the inventory through s_instance; OnDestroy removes
        // it.
        CloudPrefsWrapper.CloudDataReloaded += PlayerInventory.CloudPrefsReloaded;
    }

    public virtual void OnDestroy()
    {
        CloudPrefsWrapper.CloudDataReloaded -= PlayerInventory.CloudPrefsReloaded;
    }

    /// <summary>
    /// Reads each weapon's item by the text of its weapon_type, then reads the tuning values. Each
    /// value passes its current value as the fallback, so a key missing from the game data leaves
    /// it unchanged.
    /// </summary>
    public virtual void UpdateFromGameData()
    {
        for (int i = 0; i < this.m_weapons_all.Length; i += 1)
        {
            // Entries may be destroyed objects; Unity's bool test skips them.
            if (this.m_weapons_all[i])
            {
                GameDataItem gameDataItem = GameDataWrapper.GetItem(this.m_weapons_all[i].weapon_type.ToString());
                if (gameDataItem != null)
                {
                    this.m_weapons_all[i].Deserialize(gameDataItem);
                }
            }
        }
        
        PlayerInventory.s_xp_progress_calc_offset = GameDataWrapper.DeserializeKey("s_xp_progress_calc_offset", PlayerInventory.s_xp_progress_calc_offset);
        PlayerInventory.s_xp_progress_calc_mp = GameDataWrapper.DeserializeKey("s_xp_progress_calc_mp", PlayerInventory.s_xp_progress_calc_mp);
        PlayerInventory.s_score_mp_calc_offset = GameDataWrapper.DeserializeKey("s_score_mp_calc_offset", PlayerInventory.s_score_mp_calc_offset);
        PlayerInventory.s_score_mp_calc_mp = GameDataWrapper.DeserializeKey("s_score_mp_calc_mp", PlayerInventory.s_score_mp_calc_mp);
        PlayerInventory.s_score_mp_max = GameDataWrapper.DeserializeKey("s_score_mp_max", PlayerInventory.s_score_mp_max);
        PlayerInventory.s_rank_reward_max_energy_repeat = GameDataWrapper.DeserializeKey("s_rank_reward_max_energy_repeat", PlayerInventory.s_rank_reward_max_energy_repeat);
        PlayerInventory.s_rank_reward_max_energy_amount = GameDataWrapper.DeserializeKey("s_rank_reward_max_energy_amount", PlayerInventory.s_rank_reward_max_energy_amount);
        PlayerInventory.s_rank_reward_max_energy_special_repeat = GameDataWrapper.DeserializeKey("s_rank_reward_max_energy_special_repeat", PlayerInventory.s_rank_reward_max_energy_special_repeat);
        PlayerInventory.s_rank_reward_max_energy_special_amount = GameDataWrapper.DeserializeKey("s_rank_reward_max_energy_special_amount", PlayerInventory.s_rank_reward_max_energy_special_amount);
        PlayerInventory.s_rank_reward_gem_repeat = GameDataWrapper.DeserializeKey("s_rank_reward_gem_repeat", PlayerInventory.s_rank_reward_gem_repeat);
        PlayerInventory.s_rank_reward_gem_inc_after = GameDataWrapper.DeserializeKey("s_rank_reward_gem_inc_after", PlayerInventory.s_rank_reward_gem_inc_after);
        PlayerInventory.s_energy_step_minutes = GameDataWrapper.DeserializeKey("s_energy_step_minutes", PlayerInventory.s_energy_step_minutes);
        PlayerInventory.s_rate_this_app_delay_cnt = GameDataWrapper.DeserializeKey("s_rate_this_app_delay_cnt", PlayerInventory.s_rate_this_app_delay_cnt);
        PlayerInventory.s_rate_this_app_repeat_cnt = GameDataWrapper.DeserializeKey("s_rate_this_app_repeat_cnt", PlayerInventory.s_rate_this_app_repeat_cnt);
        DamageManager.s_super_weapon_damage_to_canon_ratio = GameDataWrapper.DeserializeKey("s_sw_damage_to_canon_ratio", DamageManager.s_super_weapon_damage_to_canon_ratio);
        DamageManager.s_player_bomb_damage_mp = GameDataWrapper.DeserializeKey("s_player_bomb_damage_mp", DamageManager.s_player_bomb_damage_mp);
        DamageManager.s_boss_bomb_damage_mp_default = GameDataWrapper.DeserializeKey("s_boss_bomb_damage_mp_default", DamageManager.s_boss_bomb_damage_mp_default);
        DamageManager.s_wingman_bullet_damage = GameDataWrapper.DeserializeKey("s_wingman_bullet_damage", DamageManager.s_wingman_bullet_damage);
        PlayerInventory.UpdateScoreMP();
        
        // Saved player state is loaded only after the main menu is initialized and outside the
        // tutorial; otherwise the defaults in memory stay.
        if (gui_main_menu.s_initialized && !globals.s_tutorial)
        {
            this.LoadState();
        }
        
        // Runs after LoadState so the maximum upgrades and full ammo override whatever was loaded.
        if (globals.s_max_weapons_upgrade)
        {
            this.SetMaxWeaponsUpgrade();
            this.SetMaxWeaponsAmmo();
        }
    }

    /// <summary>
    /// Every weapon and every tuning value is stored under the same item key, one SaveItem call
    /// each.
    /// </summary>
    public virtual void UploadGameData()
    {
        for (int i = 0; i < this.m_weapons_all.Length; i += 1)
        {
            if (this.m_weapons_all[i])
            {
                GameDataWrapper.SaveItem("PlayerInventory_And_19_11", this.m_weapons_all[i].Serialize());
            }
        }

        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_xp_progress_calc_offset", PlayerInventory.s_xp_progress_calc_offset));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_xp_progress_calc_mp", PlayerInventory.s_xp_progress_calc_mp));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_score_mp_calc_offset", PlayerInventory.s_score_mp_calc_offset));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_score_mp_calc_mp", PlayerInventory.s_score_mp_calc_mp));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_score_mp_max", PlayerInventory.s_score_mp_max));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_max_energy_repeat", PlayerInventory.s_rank_reward_max_energy_repeat));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_max_energy_amount", PlayerInventory.s_rank_reward_max_energy_amount));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_max_energy_special_repeat", PlayerInventory.s_rank_reward_max_energy_special_repeat));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_max_energy_special_amount", PlayerInventory.s_rank_reward_max_energy_special_amount));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_gem_repeat", PlayerInventory.s_rank_reward_gem_repeat));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_rank_reward_gem_inc_after", PlayerInventory.s_rank_reward_gem_inc_after));
        GameDataWrapper.SaveItem("PlayerInventory_And_19_11", GameDataWrapper.CreateGameDataItem("s_energy_step_minutes", PlayerInventory.s_energy_step_minutes));
    }

    /// <summary>
    /// Unlike the other weapon loops, this one has no null test for the entries.
    /// </summary>
    public virtual void SetMaxWeaponsUpgrade()
    {
        for (int i = 0; i < this.m_weapons_all.Length; i += 1)
        {
            this.m_weapons_all[i].upgrade = this.m_weapons_all[i].max_upgrade;
        }
    }

    public virtual void SetMaxWeaponsAmmo()
    {
        if (this.ammo_info_list == null)
            return;

        for (int i = 0; i < this.ammo_info_list.Length; i += 1)
        {
            this.ammo_info_list[i].ammo = this.ammo_info_list[i].max_ammo;
        }
    }

    /// <summary>
    /// Only weapons, ammo and coins are written here; gems, event points, energy and max energy are
    /// written at the moment they change.
    /// </summary>
    public virtual void SaveState()
    {
        int i = 0;
        while (i < this.m_weapons_all.Length)
        {
            this.m_weapons_all[i].SaveState();
            i += 1;
        }
        
        if (this.ammo_info_list != null)
        {
            i = 0;
            while (i < this.ammo_info_list.Length)
            {
                this.ammo_info_list[i].SaveState();
                i += 1;
            }
        }
        
        PlayerInventory.SaveCoins();
    }

    /// <summary>
    /// Loads every piece of persisted state, then resets the score multiplier through
    /// UpdateScoreMP.
    /// </summary>
    public virtual void LoadState()
    {
        int i = 0;
        while (i < this.m_weapons_all.Length)
        {
            this.m_weapons_all[i].LoadState();
            i += 1;
        }

        if (this.ammo_info_list != null)
        {
            i = 0;
            while (i < this.ammo_info_list.Length)
            {
                this.ammo_info_list[i].LoadState();
                i += 1;
            }
        }
        
        PlayerInventory.LoadCoins();
        PlayerInventory.LoadEnergy();
        PlayerInventory.LoadMaxEnergy();
        PlayerInventory.LoadXP();
        PlayerInventory.LoadGems();
        PlayerInventory.LoadEventPoints();
        PlayerInventory.UpdateScoreMP();
    }

    /// <summary>
    /// Clears weapon and ammo saves and deletes the coin and gem keys, then pushes the prefs to the
    /// device; energy, XP and event points are left as they are.
    /// </summary>
    public virtual void ClearSavedState()
    {
        int i = 0;
        while (i < this.m_weapons_all.Length)
        {
            this.m_weapons_all[i].ClearSavedState();
            i += 1;
        }
        
        if (this.ammo_info_list != null)
        {
            i = 0;
            while (i < this.ammo_info_list.Length)
            {
                this.ammo_info_list[i].ClearSavedState();
                i += 1;
            }
        }
        
        CloudPrefsWrapper.DeleteKey("player_coins");
        CloudPrefsWrapper.DeleteKey("player_gems");
        CloudPrefsWrapper.SaveItemsOnDevice();
    }

    /// <summary>
    /// Returns the first live weapon that matches both type and slot, or null when none matches or
    /// the list is null.
    /// </summary>
    public virtual PlayerSpecialWeapon GetWeapon(eSpecialWeaponType _weapon_type, eWeaponSlotType _slot_type)
    {
        if (this.m_weapons_all != null)
        {
            for (int i = 0; i < this.m_weapons_all.Length; i += 1)
            {
                PlayerSpecialWeapon weapon = this.m_weapons_all[i];
                if (weapon &&
                    (weapon.slot_type == _slot_type && weapon.weapon_type == _weapon_type))
                {
                    return weapon;
                }
            }
        }

        return null;
    }

    /// <summary>
    /// Ignores the slot, so when several slots hold the same type the first one in list order is
    /// returned.
    /// </summary>
    public virtual PlayerSpecialWeapon GetWeapon(eSpecialWeaponType _weapon_type)
    {
        if (this.m_weapons_all != null)
        {
            for (int i = 0; i < this.m_weapons_all.Length; i += 1)
            {
                PlayerSpecialWeapon weapon = this.m_weapons_all[i];
                if (weapon && weapon.weapon_type == _weapon_type)
                {
                    return weapon;
                }
            }
        }

        return null;
    }

    public virtual void DeactivateAllWeapons()
    {
        if (this.m_weapons_all == null)
            return;

        for (int i = 0; i < this.m_weapons_all.Length; i += 1)
        {
            if (this.m_weapons_all[i])
            {
                this.m_weapons_all[i].DeactivateWeapon();
            }
        }
    }

    /// <summary>
    /// Skips every weapon of the excepted type, so all slots holding that type stay active.
    /// </summary>
    public virtual void DeactivateAllWeaponsExcept(eSpecialWeaponType _weapon_type_except)
    {
        if (this.m_weapons_all == null)
            return;

        for (int i = 0; i < this.m_weapons_all.Length; i += 1)
        {
            if (this.m_weapons_all[i] && this.m_weapons_all[i].weapon_type != _weapon_type_except)
            {
                this.m_weapons_all[i].DeactivateWeapon();
            }
        }
    }

    public static void SaveCoins()
    {
        CloudPrefsWrapper.SetInt("player_coins", (int) PlayerInventory.s_coins);
    }

    public static void LoadCoins()
    {
        // A stored negative value is raised to 0; an absent key gives default_coins (2000).
        PlayerInventory.s_coins = (ObscuredInt) Mathf.Max(0, CloudPrefsWrapper.GetInt("player_coins", (int) PlayerInventory.default_coins));
    }

    /// <summary>
    /// Changes coins in memory only and never lets them go below zero: 50 coins plus -80 gives 0.
    /// AddCoins is the version that also saves.
    /// </summary>
    public static void AddCoinsInGame(int _add_coins)
    {
        PlayerInventory.s_coins = (ObscuredInt) Mathf.Max(PlayerInventory.GetCoins() + _add_coins, 0);
    }

    public static void AddCoins(int _add_coins)
    {
        PlayerInventory.AddCoinsInGame(_add_coins);
        PlayerInventory.SaveCoins();
    }

    public static int GetCoins()
    {
        return (int) PlayerInventory.s_coins;
    }

    public static void LoadGems()
    {
        // Unlike LoadCoins, the loaded value is not raised to 0.
        PlayerInventory.s_gems = (ObscuredInt) CloudPrefsWrapper.GetInt("player_gems", (int) PlayerInventory.default_gems);
    }

    /// <summary>
    /// Clamped at zero like coins and written to the prefs at once.
    /// </summary>
    public static void AddGems(int _add_gems)
    {
        PlayerInventory.s_gems = (ObscuredInt) Mathf.Max(PlayerInventory.GetGems() + _add_gems, 0);
        CloudPrefsWrapper.SetInt("player_gems", (int) PlayerInventory.s_gems);
    }

    public static int GetGems()
    {
        return (int) PlayerInventory.s_gems;
    }

    public static void LoadEventPoints()
    {
        PlayerInventory.s_event_points = (ObscuredInt) CloudPrefsWrapper.GetInt("player_event_points", (int) PlayerInventory.default_event_points);
    }

    public static void AddEventPoints(int _add_event_points)
    {
        PlayerInventory.s_event_points = (ObscuredInt) Mathf.Max(PlayerInventory.GetEventPoints() + _add_event_points, 0);
        CloudPrefsWrapper.SetInt("player_event_points", (int) PlayerInventory.s_event_points);
    }

    public static int GetEventPoints()
    {
        return (int) PlayerInventory.s_event_points;
    }

    /// <summary>
    /// With a signed-in player object, XP goes into that object and it is flagged as not saved and
    /// not uploaded only when the value changed; without one, XP is written to the local
    /// ObscuredPrefs.
    /// </summary>
    public static void SaveXP()
    {
        if (GlobalEx.player != null)
        {
            // Boo's runtime equality compares the float against the obscured value.
            if (!RuntimeServices.EqualityOperator(GlobalEx.player.XP, PlayerInventory.s_xp))
            {
                GlobalEx.player.XP = (float) PlayerInventory.s_xp;
                GlobalEx.player.Uploaded = false;
                GlobalEx.player.Saved = false;
            }
        }
        else
        {
            ObscuredPrefs.SetFloat("player_xp", (float) PlayerInventory.s_xp);
        }
    }

    /// <summary>
    /// Reads from the same place SaveXP writes to, so both must see the same GlobalEx.player state.
    /// </summary>
    public static void LoadXP()
    {
        if (GlobalEx.player != null)
        {
            PlayerInventory.s_xp = (ObscuredFloat) GlobalEx.player.XP;
        }
        else
        {
            PlayerInventory.s_xp = (ObscuredFloat) ObscuredPrefs.GetFloat("player_xp", (float) PlayerInventory.default_xp);
        }
    }

    /// <summary>
    /// Adds whole XP units straight to the value (1.0 is one full rank), with no per-rank cost, and
    /// does not save.
    /// </summary>
    public static void AddXPDirectly(float _add_xp)
    {
        PlayerInventory.s_xp = (ObscuredFloat) Mathf.Clamp(PlayerInventory.GetXP() + _add_xp, 1f, (float) PlayerInventory.max_rank_number);
    }

    /// <summary>
    /// Turns points into XP by dividing by the current rank's cost and carries any overflow into
    /// the next ranks by calling itself. Example with the defaults at XP 1.5: rank 1 costs 80, and
    /// 40 points are missing; adding 100 sets XP to 2 and recurses with 60, and rank 2 costs 200,
    /// so XP becomes 2.3.
    /// </summary>
    public static void AddXP(float _add_xp)
    {
        // Stops once XP reaches max_rank_number; this also ends the recursion at the top rank.
        if (!(PlayerInventory.s_xp.ToFloat() < PlayerInventory.max_rank_number.ToFloat()))
            return;

        float rankCost = PlayerInventory.s_xp_progress_calc_offset + PlayerInventory.s_xp_progress_calc_mp * PlayerInventory.GetRank();
        // Points still needed to finish the current rank: the missing fraction of the rank
        // multiplied by the rank's cost.
        float missingPoints = (PlayerInventory.GetRank() + 1f - PlayerInventory.GetXP()) * rankCost;
        
        if (_add_xp > missingPoints)
        {
            _add_xp -= missingPoints;
            PlayerInventory.s_xp = (ObscuredFloat) (PlayerInventory.GetRank() + 1f);
            PlayerInventory.AddXP(_add_xp);
        }
        else
        {
            // The divisor is at least 1, so a cost of zero or below cannot divide by zero or flip
            // the sign.
            _add_xp /= Mathf.Max(1f, rankCost);
            PlayerInventory.s_xp = (ObscuredFloat) Mathf.Clamp(PlayerInventory.GetXP() + _add_xp, 1f, (float) PlayerInventory.max_rank_number);
        }
    }

    /// <summary>
    /// The rank is the integer part of the clamped XP: 2.3 gives rank 2.
    /// </summary>
    public static int GetRank()
    {
        return Mathf.FloorToInt(PlayerInventory.GetXP());
    }

    public static float GetXP()
    {
        return Mathf.Clamp((float) PlayerInventory.s_xp, 1f, (float) PlayerInventory.max_rank_number);
    }

    /// <summary>
    /// Each star earned in the level counts as one XP point through AddXP, and the result is saved
    /// only when stars were earned.
    /// </summary>
    public static void AddMissionXP()
    {
        int stars = Stats.GetLevelStats().GetValue(eEnemyType.STARS);
        if (stars > 0)
        {
            PlayerInventory.AddXP((float)stars);
            PlayerInventory.SaveXP();
        }
    }

    /// <summary>
    /// Cost of the rank below the current one: at rank 2 with the defaults this is -40 + 120 * 1 =
    /// 80.
    /// </summary>
    public static int GetMaxRankTotalPoints()
    {
        float rankPoints = PlayerInventory.s_xp_progress_calc_offset + PlayerInventory.s_xp_progress_calc_mp * (PlayerInventory.GetRank() - 1);
        return Mathf.RoundToInt(rankPoints);
    }

    /// <summary>
    /// Progress fraction times the current rank's cost, rounded: at XP 2.3 this is 0.3 * 200 = 60.
    /// </summary>
    public static int GetCurrentRankPoints()
    {
        float rankPoints = PlayerInventory.s_xp_progress_calc_offset + PlayerInventory.s_xp_progress_calc_mp * PlayerInventory.GetRank();
        return Mathf.RoundToInt(PlayerInventory.GetXP() % 1f * rankPoints);
    }

    /// <summary>
    /// Fractional part of XP for a 0 to 1 slider, 0.3 at XP 2.3.
    /// </summary>
    public static float GetCurrentRankSliderValue()
    {
        return PlayerInventory.GetXP() % 1f;
    }

    public static int GetNextRankTotalPoints()
    {
        float rankPoints = PlayerInventory.s_xp_progress_calc_offset + PlayerInventory.s_xp_progress_calc_mp * PlayerInventory.GetRank();
        return Mathf.RoundToInt(rankPoints);
    }

    public static void SaveEnergy()
    {
        CloudPrefsWrapper.SetInt("player_energy", (int) PlayerInventory.s_energy);
    }

    public static void LoadEnergy()
    {
        // With no saved value, energy starts at the current max energy.
        PlayerInventory.s_energy = (ObscuredInt) CloudPrefsWrapper.GetInt("player_energy", (int) PlayerInventory.s_max_energy);
    }

    public static void LoadMaxEnergy()
    {
        PlayerInventory.s_max_energy = (ObscuredInt) CloudPrefsWrapper.GetInt("player_max_energy", (int) PlayerInventory.s_max_energy);
    }

    public static int GetEnergy()
    {
        return (int) PlayerInventory.s_energy;
    }

    /// <summary>
    /// Clamped between 0 and max energy and saved at once. When a full tank starts to drop, the
    /// regeneration clock is stamped now, so regeneration counts from that moment and not from an
    /// old stamp.
    /// </summary>
    public static void AddEnergy(int _energy_to_add)
    {
        if (PlayerInventory.GetEnergy() == PlayerInventory.GetMaxEnergy() && _energy_to_add < 0)
        {
            PlayerInventory.SaveEnergyDateTime(DateTime.Now);
        }
        
        PlayerInventory.s_energy = (ObscuredInt) Mathf.Clamp(PlayerInventory.GetEnergy() + _energy_to_add, 0, PlayerInventory.GetMaxEnergy());
        PlayerInventory.SaveEnergy();
    }

    public static int GetMaxEnergy()
    {
        return (int) PlayerInventory.s_max_energy;
    }

    /// <summary>
    /// Not clamped, so a negative amount can lower the maximum; the new maximum is saved at once.
    /// </summary>
    public static void AddMaxEnergy(int _max_energy_to_add)
    {
        int maxEnergy = PlayerInventory.GetMaxEnergy() + _max_energy_to_add;
        PlayerInventory.s_max_energy = (ObscuredInt) maxEnergy;
        CloudPrefsWrapper.SetInt("player_max_energy", (int) PlayerInventory.s_max_energy);
    }

    public static void SaveEnergyDateTime(DateTime _date_time)
    {
        // Stored with DateTime.ToString and read back with DateTime.TryParse in
        // UpdateEnergyByTimeCR, so both use the current culture's format.
        CloudPrefsWrapper.SetString("player_energy_date_time", _date_time.ToString());
        PlayerInventory.s_energy_last_save_date_time = _date_time;
    }

    /// <summary>
    /// Coroutine that ticks once a second for as long as it runs. It grants one energy point per
    /// full step since the last stamp and refreshes the countdown and the menu's player info.
    /// </summary>
    public virtual IEnumerator UpdateEnergyByTimeCR()
    {
        DateTime date_time_now = DateTime.Now;
        // With no stored stamp the default is now, so the first run starts the clock instead of
        // granting energy.
        string last_save_string = CloudPrefsWrapper.GetString("player_energy_date_time", date_time_now.ToString());
        // Recomputed here because s_energy_step_minutes may have been replaced from game data
        // after the static initializer ran.
        PlayerInventory.s_energy_wait_seconds = PlayerInventory.s_energy_step_minutes * 60f;

        if (!DateTime.TryParse(last_save_string, out PlayerInventory.s_energy_last_save_date_time))
        {
            PlayerInventory.s_energy_last_save_date_time = date_time_now;
        }

        while (true)
        {
            date_time_now = DateTime.Now;

            if (PlayerInventory.GetEnergy() < PlayerInventory.GetMaxEnergy())
            {
                // When the clock is earlier than the stamp, for example after the device time
                // moved back, no energy is granted and the countdown keeps its last value.
                if (date_time_now > PlayerInventory.s_energy_last_save_date_time)
                {
                    TimeSpan timeSpan = date_time_now.Subtract(PlayerInventory.s_energy_last_save_date_time);
                    float totalMinutes = (float) timeSpan.TotalMinutes;

                    if (totalMinutes >= PlayerInventory.s_energy_step_minutes)
                    {
                        // Whole steps only: 25 minutes with 10-minute steps grants 2. The stamp
                        // then moves to now, so the 5 extra minutes are not counted toward the
                        // next point.
                        PlayerInventory.AddEnergy(
                            Mathf.FloorToInt(totalMinutes / PlayerInventory.s_energy_step_minutes));

                        PlayerInventory.SaveEnergyDateTime(date_time_now);
                    }

                    // Time left in the current step, from the minutes measured on this tick: 25
                    // minutes gives (10 - 5) * 60 = 300 seconds.
                    PlayerInventory.s_energy_wait_seconds =
                        (PlayerInventory.s_energy_step_minutes -
                         totalMinutes % PlayerInventory.s_energy_step_minutes) * 60f;
                }
            }
            else
            {
                // A full tank shows no countdown.
                PlayerInventory.s_energy_wait_seconds = 0f;
            }

            GuiMainMenu.UpdateGuiPlayerInfoStatic();

            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Mission goal is read from the global stats instead of from the inventory; any other type,
    /// including video ad, gives 0.
    /// </summary>
    public static int GetCurrency(CurrencyType _currency_type)
    {
        switch (_currency_type)
        {
            case CurrencyType.CT_COINS:
                return PlayerInventory.GetCoins();
            case CurrencyType.CT_GEMS:
                return PlayerInventory.GetGems();
            case CurrencyType.CT_EVENT_POINTS:
                return PlayerInventory.GetEventPoints();
            case CurrencyType.CT_ENERGY:
                return PlayerInventory.GetEnergy();
            case CurrencyType.CT_MISSION_GOAL:
                return Stats.GetGlobalStats().GetValue(eEnemyType.MISSION_GOAL);
        }
        
        return 0;
    }

    /// <summary>
    /// Each branch goes through an Add method that also persists the balance; types without a
    /// branch, such as mission goal, are ignored.
    /// </summary>
    public static void AddCurrency(CurrencyType _currency_type, int _add_currency)
    {
        switch (_currency_type)
        {
            case CurrencyType.CT_COINS:
                PlayerInventory.AddCoins(_add_currency);
                break;
            case CurrencyType.CT_GEMS:
                PlayerInventory.AddGems(_add_currency);
                break;
            case CurrencyType.CT_EVENT_POINTS:
                PlayerInventory.AddEventPoints(_add_currency);
                break;
            case CurrencyType.CT_ENERGY:
                PlayerInventory.AddEnergy(_add_currency);
                break;
        }
    }

    /// <summary>
    /// Returns null when no inventory instance exists or the type has no texture set here.
    /// </summary>
    public static Texture GetCurrencyTexture(CurrencyType _currency_type)
    {
        if (PlayerInventory.s_instance)
        {
            switch (_currency_type)
            {
                case CurrencyType.CT_COINS:
                    return PlayerInventory.s_instance.coin_texture;
                case CurrencyType.CT_GEMS:
                    return PlayerInventory.s_instance.gem_texture;
                case CurrencyType.CT_VIDEO_AD:
                    return PlayerInventory.s_instance.video_ad_texture;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Hands out the rewards for each rank above _last_rank up to the current rank: from rank 2 to
    /// rank 4, ranks 3 and 4 each get a gem and rank 3 adds 1 max energy. Energy is refilled
    /// afterwards even when no rank was gained.
    /// </summary>
    public static void AddRankRewards(int _last_rank)
    {
        for (int rank = _last_rank + 1; rank <= PlayerInventory.GetRank(); rank += 1)
        {
            int rankRewardMaxEnergy = PlayerInventory.GetRankRewardMaxEnergy(rank);
            if (rankRewardMaxEnergy != 0)
            {
                PlayerInventory.AddMaxEnergy(rankRewardMaxEnergy);
            }

            int rankRewardGem = PlayerInventory.GetRankRewardGem(rank);
            if (rankRewardGem != 0)
            {
                PlayerInventory.AddGems(rankRewardGem);
            }
        }
        
        // Adding the whole maximum fills the tank because AddEnergy clamps at max energy.
        PlayerInventory.AddEnergy(PlayerInventory.GetMaxEnergy());
        PlayerInventory.UpdateScoreMP();
    }

    /// <summary>
    /// With the defaults every rank pays 1 gem, plus 1 more for each full 10 ranks after the first:
    /// rank 10 gives 1, rank 11 gives 2, rank 21 gives 3. An inc_after of 0 keeps the reward at 1.
    /// </summary>
    public static int GetRankRewardGem(int _rank)
    {
        if (_rank % PlayerInventory.s_rank_reward_gem_repeat != 0)
        {
            return 0;
        }
        
        return 1 + Mathf.Max(0, (PlayerInventory.s_rank_reward_gem_inc_after == 0) ? 0 : ((_rank - 1) / PlayerInventory.s_rank_reward_gem_inc_after));
    }

    /// <summary>
    /// The special repeat is checked first, so rank 30 gets 5 rather than 5 + 1, and ranks 3, 6 and
    /// 9 get 1. Both repeats are modulo divisors and must be non-zero.
    /// </summary>
    public static int GetRankRewardMaxEnergy(int _rank)
    {
        if (_rank % PlayerInventory.s_rank_reward_max_energy_special_repeat == 0)
        {
            return PlayerInventory.s_rank_reward_max_energy_special_amount;
        }
        
        if (_rank % PlayerInventory.s_rank_reward_max_energy_repeat == 0)
        {
            return PlayerInventory.s_rank_reward_max_energy_amount;
        }
        
        return 0;
    }

    /// <summary>
    /// Linear in rank and kept between 1 and s_score_mp_max: with offset 0 and multiplier 1, rank 5
    /// gives 5.
    /// </summary>
    public static float CalcScoreMPFromRank(int _rank)
    {
        return Mathf.Clamp(PlayerInventory.s_score_mp_calc_offset + (float)_rank * PlayerInventory.s_score_mp_calc_mp, 1f, PlayerInventory.s_score_mp_max);
    }

    /// <summary>
    /// Sets the multiplier to a flat 1; rank is not taken into account here.
    /// </summary>
    public static void UpdateScoreMP()
    {
        PlayerInventory.s_score_mp = (ObscuredFloat) 1f;
    }

    public static float GetScoreMP()
    {
        return (float) PlayerInventory.s_score_mp;
    }

    /// <summary>
    /// Returns the first matching entry's ammo; a type with no entry reads as 0.
    /// </summary>
    public virtual int GetAmmo(eSpecialWeaponType _weapon_type)
    {
        if (this.ammo_info_list != null)
        {
            for (int i = 0; i < this.ammo_info_list.Length; i += 1)
            {
                if (this.ammo_info_list[i].weapon_type == _weapon_type)
                {
                    return this.ammo_info_list[i].ammo;
                }
            }
        }
        
        return 0;
    }

    public virtual int GetMaxAmmo(eSpecialWeaponType _weapon_type)
    {
        if (this.ammo_info_list != null)
        {
            for (int i = 0; i < this.ammo_info_list.Length; i += 1)
            {
                if (this.ammo_info_list[i].weapon_type == _weapon_type)
                {
                    return this.ammo_info_list[i].max_ammo;
                }
            }
        }
        
        return 0;
    }

    public virtual void AddAmmo(eSpecialWeaponType _weapon_type, int _add_ammo)
    {
        if (this.ammo_info_list == null)
            return;

        for (int i = 0; i < this.ammo_info_list.Length; i += 1)
        {
            if (this.ammo_info_list[i].weapon_type == _weapon_type)
            {
                // Clamped between 0 and the entry's maximum: ammo 3 with a maximum of 5 plus 4
                // gives 5. Only the first matching entry changes.
                this.ammo_info_list[i].ammo = Mathf.Clamp(this.ammo_info_list[i].ammo + _add_ammo, 0, this.ammo_info_list[i].max_ammo);
                break;
            }
        }
    }

    public virtual void SetAmmo(eSpecialWeaponType _weapon_type, int _ammo)
    {
        if (this.ammo_info_list == null)
            return;

        for (int i = 0; i < this.ammo_info_list.Length; i += 1)
        {
            if (this.ammo_info_list[i].weapon_type == _weapon_type)
            {
                this.ammo_info_list[i].ammo = Mathf.Clamp(_ammo, 0, this.ammo_info_list[i].max_ammo);
                break;
            }
        }
    }

    /// <summary>
    /// 0 when there is no active mission part or list, or when the index is past the list's end or
    /// at a null entry.
    /// </summary>
    public static int GetRevivePrice()
    {
        MissionPartData activeMissionPartData = Missions.GetActiveMissionPartData();
        if (!activeMissionPartData || activeMissionPartData.revive_list == null ||
            PlayerInventory.s_revive_ix >= activeMissionPartData.revive_list.Length ||
            activeMissionPartData.revive_list[PlayerInventory.s_revive_ix] == null)
        {
            return 0;
        }
        
        return activeMissionPartData.revive_list[PlayerInventory.s_revive_ix].price;
    }

    /// <summary>
    /// A revive exists only if the current entry has a price above zero, so free entries do not
    /// count.
    /// </summary>
    public static bool HasRevive()
    {
        MissionPartData activeMissionPartData = Missions.GetActiveMissionPartData();
        return activeMissionPartData && activeMissionPartData.revive_list != null &&
               PlayerInventory.s_revive_ix < activeMissionPartData.revive_list.Length &&
               activeMissionPartData.revive_list[PlayerInventory.s_revive_ix] != null &&
               activeMissionPartData.revive_list[PlayerInventory.s_revive_ix].price > 0;
    }

    public static CurrencyType GetReviveCurrency()
    {
        MissionPartData activeMissionPartData = Missions.GetActiveMissionPartData();
        if (!activeMissionPartData || activeMissionPartData.revive_list == null ||
            PlayerInventory.s_revive_ix >= activeMissionPartData.revive_list.Length ||
            activeMissionPartData.revive_list[PlayerInventory.s_revive_ix] == null)
        {
            return CurrencyType.CT_NONE;
        }
        
        return activeMissionPartData.revive_list[PlayerInventory.s_revive_ix].currency;
    }

    /// <summary>
    /// Offers the entry's video_ad value only when HasHalfCoins is true and the ad system reports
    /// it is initialized and has an ad loaded; otherwise 0.
    /// </summary>
    public static int GetReviveVideo()
    {
        bool hasHalfCoins = globals.HasHalfCoins();
        if (!hasHalfCoins)
            return 0;

        MissionPartData activeMissionPartData = Missions.GetActiveMissionPartData();
        if (activeMissionPartData && activeMissionPartData.revive_list != null &&
            PlayerInventory.s_revive_ix < activeMissionPartData.revive_list.Length &&
            activeMissionPartData.revive_list[PlayerInventory.s_revive_ix] != null &&
            LanvoraAds.IsInitialized() && LanvoraAds.IsLoaded())
        {
            return activeMissionPartData.revive_list[PlayerInventory.s_revive_ix].video_ad;
        }
        
        return 0;
    }

    /// <summary>
    /// Charges the price in the entry's currency and moves to the next entry. A zero price does
    /// nothing, and the index does not advance either.
    /// </summary>
    public static void UseRevive()
    {
        int revivePrice = PlayerInventory.GetRevivePrice();
        if (revivePrice != 0)
        {
            PlayerInventory.AddCurrency(PlayerInventory.GetReviveCurrency(), -revivePrice);
            PlayerInventory.s_revive_ix += 1;
        }
    }

    /// <summary>
    /// Moves to the next revive entry without charging anything.
    /// </summary>
    public static void UseVideoRevive()
    {
        PlayerInventory.s_revive_ix += 1;
    }

    public static void SaveDailyRewardDay(int _day_of_year)
    {
        CloudPrefsWrapper.SetInt("daily_reward_day_sequence", PlayerInventory.s_daily_reward_day);
        CloudPrefsWrapper.SetInt("daily_reward_last_played_day_of_year", _day_of_year);
    }

    /// <summary>
    /// Reports whether a daily reward is due today and saves the new position in the cycle. The day
    /// after the last claim advances the 7-day cycle (6 wraps to 0), as does day 1 after day 365 or
    /// 366. A gap of more than a day restarts at 0, and the same day returns false.
    /// </summary>
    public static bool CheckDailyReward()
    {
        PlayerInventory.s_daily_reward_day = CloudPrefsWrapper.GetInt("daily_reward_day_sequence", 0);
        int dayOfYear = DateTime.Now.DayOfYear;
        
        if (CloudPrefsWrapper.HasKey("daily_reward_last_played_day_of_year"))
        {
            int lastPlayedDay = CloudPrefsWrapper.GetInt("daily_reward_last_played_day_of_year", 0);
            if (lastPlayedDay + 1 == dayOfYear || (lastPlayedDay >= 365 && dayOfYear == 1))
            {
                PlayerInventory.s_daily_reward_day = (PlayerInventory.s_daily_reward_day + 1) % 7;
                PlayerInventory.SaveDailyRewardDay(dayOfYear);
                return true;
            }
            
            // A stored day exactly one ahead of today, as after the clock moves back a day, also
            // falls through and returns false.
            if (Mathf.Abs(dayOfYear - lastPlayedDay) > 1)
            {
                PlayerInventory.s_daily_reward_day = 0;
                PlayerInventory.SaveDailyRewardDay(dayOfYear);
                return true;
            }
        }
        else
        {
            PlayerInventory.s_daily_reward_day = 0;
            PlayerInventory.SaveDailyRewardDay(dayOfYear);
            return true;
        }
        
        return false;
    }

    /// <summary>
    /// Start-of-game bookkeeping: snapshot balances, reset the revive index and the per-game
    /// counters, and add one event point when an event is being played.
    /// </summary>
    public static void OnGameStarted()
    {
        PlayerInventory.StoreGameStartCurrencies();
        PlayerInventory.s_revive_ix = 0;
        PlayerInventory.s_game_collected_coins = 0;
        PlayerInventory.s_game_collected_gems = 0;
        
        if (Achievements.s_event_playing != null)
        {
            PlayerInventory.AddCurrency(CurrencyType.CT_EVENT_POINTS, 1);
        }
    }

    public static void StoreGameStartCurrencies()
    {
        PlayerInventory.s_game_start_coins = PlayerInventory.GetCoins();
        PlayerInventory.s_game_start_gems = PlayerInventory.GetGems();
    }

    /// <summary>
    /// 1 gem when HasHalfCoins is true, otherwise 2.
    /// </summary>
    public static int GetGemReward()
    {
        return !globals.HasHalfCoins() ? 2 : 1;
    }

    /// <summary>
    /// Runs when cloud data is reloaded: reloads inventory, stats, achievements, mission and reward
    /// state from the new data, then refreshes the menu.
    /// </summary>
    public static void CloudPrefsReloaded()
    {
        // Leaves the daily reward page for the main menu before the state under it is reloaded.
        if (GuiMenuPage.s_active_page_type == eGuiMenuPageType.GMP_SHOP_DAILY_REWARD)
        {
            GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_MAIN_MENU);
        }
        
        PlayerInventory.s_instance.LoadState();
        Stats.GetGlobalStats().LoadStats();
        Achievements.LoadAchievements();
        Achievements.UpdateAchNotifNumber();
        Missions.LoadLastPlayedMissionPart();
        Reward.LoadPersistentRewardsState();
        globals.LoadSurvivalDistance();
        // The menu's last known rank is set to the reloaded rank.
        GuiMainMenu.s_last_rank = PlayerInventory.GetRank();
        GuiMainMenu.UpdateGuiStatic();
    }

    public virtual void Main()
    {
    }
}
