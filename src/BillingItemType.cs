/*
 * Enumerates billing items, numbered implicitly in declaration order apart from one fixed jump
 * partway through.
 */
using System;

[Serializable]
public enum BillingItemType
{
    BIT_NONE,
    /// <summary>
    /// Values follow declaration order from BIT_NONE at 0, so the coins run 1 to 6 and the gems 7
    /// to 12, and inserting any member renumbers every later item.
    /// </summary>
    BIT_COINS_1,
    BIT_COINS_2,
    BIT_COINS_3,
    BIT_COINS_4,
    BIT_COINS_5,
    BIT_COINS_6,
    BIT_GEMS_1,
    BIT_GEMS_2,
    BIT_GEMS_3,
    BIT_GEMS_4,
    BIT_GEMS_5,
    BIT_GEMS_6,
    BIT_REAL_PLANE_MODEL_1,
    BIT_REAL_PLANE_MODEL_2,
    BIT_REAL_PLANE_MODEL_3,
    BIT_PAUSE_PACKAGE,
    BIT_ACTIVATE_FULL_GAME,
    BIT_PACKAGE_1,
    BIT_PACKAGE_2,
    BIT_EVENT_POINTS_PLANE_MODEL_1,
    BIT_EVENT_POINTS_PLANE_MODEL_2,
    BIT_EVENT_POINTS_PLANE_MODEL_3,
    BIT_EVENT_POINTS_SUPER_CANNON,
    BIT_EVENT_POINTS_TAIL_GUNNER,
    BIT_EVENT_POINTS_SHIELD,
    BIT_EVENT_POINTS_TIMEWARP,
    BIT_DAILY_REWARD_1,
    BIT_DAILY_REWARD_2,
    BIT_DAILY_REWARD_3,
    BIT_DAILY_REWARD_4,
    BIT_DAILY_REWARD_5,
    BIT_DAILY_REWARD_6,
    BIT_DAILY_REWARD_7,
    BIT_DAILY_REWARD_8,
    BIT_DAILY_REWARD_9,
    BIT_DAILY_REWARD_10,
    /// <summary>
    /// Pinned to 57: BIT_DAILY_REWARD_10 is 36, so 37 to 56 have no name, and the members after
    /// this one continue from 58, which makes BIT_PLANE_B17 66 and BIT_DOUBLE_COINS 88.
    /// </summary>
    BIT_DAILY_REWARD_31 = 57,
    BIT_EVENT_POINTS_GEMS,
    BIT_EVENT_POINTS_ENERGY,
    BIT_PLANE_CORSAIR,
    BIT_PLANE_MUSTANG,
    BIT_PLANE_P38,
    BIT_PLANE_P40_TIGER_SHARK,
    BIT_PLANE_SPITFIRE,
    BIT_PLANE_YAK,
    BIT_PLANE_B17,
    BIT_EVENT_GIFT,
    BIT_REDEEM_1,
    BIT_REDEEM_2,
    BIT_REDEEM_3,
    BIT_REDEEM_4,
    BIT_REDEEM_5,
    BIT_REDEEM_6,
    BIT_REDEEM_7,
    BIT_REDEEM_8,
    BIT_REDEEM_9,
    BIT_REDEEM_10,
    BIT_REDEEM_11,
    BIT_REDEEM_12,
    BIT_REDEEM_13,
    BIT_REDEEM_14,
    BIT_REDEEM_15,
    BIT_REDEEM_16,
    BIT_REDEEM_17,
    BIT_REDEEM_18,
    BIT_REDEEM_19,
    BIT_REDEEM_20,
    BIT_DOUBLE_COINS
}
