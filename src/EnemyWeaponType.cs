/*
 * Lists enemy weapon kinds in numbered families, with EWT_DEFAULT at 0 and the six cannon variants
 * at 1 to 6.
 */
using System;

[Serializable]
public enum EnemyWeaponType
{
    EWT_DEFAULT,
    EWT_CANNON_1_SLOW,
    EWT_CANNON_2_SLOW,
    EWT_CANNON_3_SLOW,
    EWT_CANNON_1_FAST,
    EWT_CANNON_2_FAST,
    EWT_CANNON_3_FAST,
    EWT_SPECIAL_1,
    EWT_SPECIAL_2,
    EWT_SPECIAL_3,
    EWT_SPECIAL_4,
    EWT_SPECIAL_5,
    /// <summary>
    /// Rocket, follow, explosive and unique families each take five values, starting at 12, 17, 22
    /// and 27, even where later slots carry UNUSED names.
    /// </summary>
    EWT_ROCKET_1,
    EWT_ROCKET_2,
    EWT_ROCKET_UNUSED_3,
    EWT_ROCKET_UNUSED_4,
    EWT_ROCKET_UNUSED_5,
    EWT_FOLLOW_1,
    EWT_FOLLOW_2,
    EWT_FOLLOW_UNUSED_3,
    EWT_FOLLOW_UNUSED_4,
    EWT_FOLLOW_UNUSED_5,
    EWT_EXPLOSIVE_1,
    EWT_EXPLOSIVE_2,
    EWT_EXPLOSIVE_UNUSED_3,
    EWT_EXPLOSIVE_UNUSED_4,
    EWT_EXPLOSIVE_UNUSED_5,
    EWT_UNIQUE_1,
    EWT_UNIQUE_2,
    EWT_UNIQUE_3,
    EWT_UNIQUE_4,
    EWT_UNIQUE_5,
    /// <summary>
    /// EWT_COUNT is 32, the number of members before it, including EWT_DEFAULT.
    /// </summary>
    EWT_COUNT
}
