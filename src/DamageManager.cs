/*
 * Global static damage multipliers for the current mission, derived from the active plane model
 * and the mission part data. Init chooses one of three setups: arcade mode, survival-style mode
 * where health starts at the mission minimum, or defaults when the plane model or the mission data
 * is missing. It then recomputes super weapon damage. CalcSurvivalHealthMP later raises the health
 * multiplier with elapsed time and rescales both attack multipliers from it. Init and
 * InitSuperWeaponDamage both dereference player_controller.s_instance, so it must exist before
 * either is called.
 */
using System;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DamageManager : MonoBehaviour
{
    [NonSerialized]
    public static bool s_is_player_bomb_damage;

    [NonSerialized]
    public static float s_player_attack_power_mp = 1.0F;

    [NonSerialized]
    public static float s_survival_health_mp = 1.0F;

    [NonSerialized]
    public static float s_enemy_attack_power_mp = 1.0F;

    [NonSerialized]
    public static float s_enemy_attack_power_mp_start = 1.0F;

    [NonSerialized]
    public static float s_plane_model_attack_power_max = 1.0F;

    [NonSerialized]
    public static float s_survival_health_mp_min = 1.0F;

    [NonSerialized]
    public static float s_super_weapon_damage_to_canon_ratio = 3.0F;

    [NonSerialized]
    public static float s_player_cannon_firerate = 5.0F;

    [NonSerialized]
    public static float s_player_max_upgrade_cannons_cnt = 3.0F;

    /// <summary>
    /// Starts at 3 × 5 = 15 and keeps that value until InitSuperWeaponDamage recomputes it.
    /// </summary>
    [NonSerialized]
    public static float s_super_weapon_damage_per_second = DamageManager.s_super_weapon_damage_to_canon_ratio * DamageManager.s_player_cannon_firerate;

    [NonSerialized]
    public static float s_player_bomb_damage_mp = 1.0F;

    [NonSerialized]
    public static float s_boss_health_mp = 1.0F;

    [NonSerialized]
    public static float s_boss_bomb_damage_mp_default = 0.5F;

    [NonSerialized]
    public static float s_boss_bomb_damage_mp = DamageManager.s_boss_bomb_damage_mp_default;

    [NonSerialized]
    public static float s_wingman_bullet_damage = 0.25F;

    [NonSerialized]
    public static int s_planes_shoots_cnt = 1;

    [NonSerialized]
    public static float s_survival_health_mp_max = 2.0F;

    public static void Init()
    {
        PlayerPlaneModel apm = player_controller.s_instance.GetActivePlaneModel();
        MissionPartData mpd = Missions.GetActiveMissionPartData();
        if ((UnityEngine.Object)mpd != (UnityEngine.Object)null && (UnityEngine.Object)apm != (UnityEngine.Object)null) {
            DamageManager.s_plane_model_attack_power_max = apm.attack_power_max;
            // Armor divides enemy damage and is floored at 1, so armor below 1 never raises it.
            // For example, mission multiplier 2 and armor 4 give 0.5.
            DamageManager.s_enemy_attack_power_mp_start = mpd.enemy_attack_power_mp / Mathf.Max(apm.armor, 1.0F);
            DamageManager.s_planes_shoots_cnt = mpd.planes_shoots_cnt;
            if (globals.IsArcade()) {
                // Arcade player power is the plane's maximum attack divided by the mission's
                // maximum enemy health, each floored at 0.1 to avoid dividing by zero. For
                // example, 3 / 6 = 0.5.
                DamageManager.s_player_attack_power_mp = Mathf.Max(0.1F, DamageManager.s_plane_model_attack_power_max) / Mathf.Max(0.1F, mpd.enemy_health_max);
                DamageManager.s_enemy_attack_power_mp = DamageManager.s_enemy_attack_power_mp_start;
                // Clamps apply only outside an achievement event: player power is capped at 1.5
                // and enemy power floored at 0.25. The tutorial then doubles player power and caps
                // it at 2, so 0.8 becomes 1.6 and 1.2 becomes 2.0.
                if ((UnityEngine.Object)Achievements.s_event_playing == (UnityEngine.Object)null) {
                    DamageManager.s_player_attack_power_mp = Mathf.Min(1.5F, DamageManager.s_player_attack_power_mp);
                    DamageManager.s_enemy_attack_power_mp = Mathf.Max(0.25F, DamageManager.s_enemy_attack_power_mp);
                    if (globals.s_tutorial) {
                        DamageManager.s_player_attack_power_mp = DamageManager.s_player_attack_power_mp * 2.0F;
                        DamageManager.s_player_attack_power_mp = Mathf.Min(2.0F, DamageManager.s_player_attack_power_mp);
                    }
                }
                DamageManager.s_survival_health_mp = 1.0F;
            }
            else {
                // Outside arcade, the mission's enemy health min and max give the range of the
                // survival health multiplier, which starts at the minimum.
                DamageManager.s_survival_health_mp_min = mpd.enemy_health_min;
                DamageManager.s_survival_health_mp_max = mpd.enemy_health_max;
                DamageManager.s_survival_health_mp = DamageManager.s_survival_health_mp_min;
                // Same formulas as CalcSurvivalHealthMP at time zero. For example, attack max 5
                // and health multiplier 1 give 5 / 10 = 0.5.
                DamageManager.s_player_attack_power_mp = Mathf.Max(0.1F, DamageManager.s_plane_model_attack_power_max) / Mathf.Max(0.1F, 10.0F * DamageManager.s_survival_health_mp);
                DamageManager.s_enemy_attack_power_mp = DamageManager.s_enemy_attack_power_mp_start * Mathf.Max(0.1F, DamageManager.s_survival_health_mp);
            }            
            DamageManager.s_boss_health_mp = mpd.boss_health_mp;
            // A mission value below -0.9, such as -1, selects the default of 0.5.
            DamageManager.s_boss_bomb_damage_mp = ((mpd.boss_bomb_damage_mp >= -0.9F) ? mpd.boss_bomb_damage_mp : DamageManager.s_boss_bomb_damage_mp_default);
        } else {
            // Defaults when the plane model or the mission data is missing; survival health then
            // runs from 1 to 2.
            DamageManager.s_plane_model_attack_power_max = 10.0F;
            DamageManager.s_player_attack_power_mp = 1.0F;
            DamageManager.s_enemy_attack_power_mp_start = 1.0F;
            DamageManager.s_enemy_attack_power_mp = 1.0F;
            DamageManager.s_survival_health_mp_min = 1.0F;
            DamageManager.s_boss_health_mp = 1.0F;
            DamageManager.s_boss_bomb_damage_mp = DamageManager.s_boss_bomb_damage_mp_default;
            DamageManager.s_planes_shoots_cnt = 1;
            DamageManager.s_survival_health_mp_max = 2.0F;
            DamageManager.s_survival_health_mp = DamageManager.s_survival_health_mp_min;
        }
        DamageManager.s_is_player_bomb_damage = false;
        // Runs after the plane values are set, on every Init.
        DamageManager.InitSuperWeaponDamage();
        VelvoNia.Helpers.Logger.LogInfo(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("### s_player_attack_power_mp:", DamageManager.s_player_attack_power_mp.ToString()), " s_enemy_attack_power_mp:"), DamageManager.s_enemy_attack_power_mp.ToString()), "  s_super_weapon_damage_per_second:"), DamageManager.s_super_weapon_damage_per_second.ToString()));
    }
    
    public static void InitSuperWeaponDamage()
    {
        // Base value of 3 × 5 = 15, used when the plane has no upgradable main weapon.
        DamageManager.s_super_weapon_damage_per_second = DamageManager.s_super_weapon_damage_to_canon_ratio * DamageManager.s_player_cannon_firerate;
        PlayerPlaneModel player_plane_model = player_controller.s_instance.GetActivePlaneModel();
        if (((UnityEngine.Object)player_plane_model != (UnityEngine.Object)null) && (player_plane_model.weapons_main != null) && Extensions.get_length(player_plane_model.weapons_main) > 0) {
            PlayerSpecialWeapon psw = player_plane_model.weapons_main[0];
            if (((UnityEngine.Object)psw != (UnityEngine.Object)null) && (psw.max_upgrade > 0)) {
                int cur_upgrade = psw.upgrade;
                // During an achievement event, the first set flag from 11 to 31 overrides the
                // weapon's own upgrade, with flag 11 meaning 0 and flag 31 meaning 20. Flags whose
                // index exceeds max_upgrade are skipped. If no flag is set, the weapon's upgrade
                // stays.
                if ((UnityEngine.Object)Achievements.s_event_playing != (UnityEngine.Object)null) {
                    int start_flag = 11;
                    int end_flag = 31;
                    for (int f = start_flag; f <= end_flag; f++) {
                        int flag_idx = f - start_flag;
                        if (Achievements.s_event_playing.HasEventFlag((EventFlag)f) && flag_idx <= psw.max_upgrade) {
							cur_upgrade = flag_idx;
							break;
						}
                    }
                }
                // Fire rate is interpolated from 1× to s_player_max_upgrade_cannons_cnt× by the
                // upgrade fraction. For example, upgrade 1 of 2 gives Lerp(5, 15, 0.5) = 10, and 3
                // × 10 = 30 per second; full upgrade gives 45.
                DamageManager.s_super_weapon_damage_per_second = s_super_weapon_damage_to_canon_ratio * Mathf.Lerp(DamageManager.s_player_cannon_firerate, DamageManager.s_player_max_upgrade_cannons_cnt * DamageManager.s_player_cannon_firerate, Mathf.Clamp01((float)cur_upgrade * 1.0F / (float)psw.max_upgrade));
            }
        }
    }

    public static void CalcSurvivalHealthMP(float _health_mp_time)
    {
        // Linear ramp: time 0 gives the minimum and time 285 gives the maximum; time is not
        // clamped. For example, min 1, max 2 and time 142.5 give 1.5. With attack max 5 that makes
        // player power 5 / 15 ≈ 0.33, and an enemy start of 0.5 becomes 0.75.
        DamageManager.s_survival_health_mp = DamageManager.s_survival_health_mp_min + _health_mp_time * (DamageManager.s_survival_health_mp_max - DamageManager.s_survival_health_mp_min) / 285.0F;
        DamageManager.s_player_attack_power_mp = Mathf.Max(0.1F, DamageManager.s_plane_model_attack_power_max) / Mathf.Max(0.1F, 10.0F * DamageManager.s_survival_health_mp);
        DamageManager.s_enemy_attack_power_mp = DamageManager.s_enemy_attack_power_mp_start * Mathf.Max(0.1F, DamageManager.s_survival_health_mp);
    }
    
    public virtual void Main()
    {
    }
}
