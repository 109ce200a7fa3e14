/*
 * Identifies missions by number in separate blocks, starting at 1, 11, 21, 31, 101, 501, 1001 and
 * 50001.
 */
using System;

[Serializable]
public enum MissionId
{
    NONE,
    BERLIN_1,
    BERLIN_2,
    BERLIN_3,
    BERLIN_4,
    /// <summary>
    /// The underground variants take 5 and 6 after BERLIN_4 at 4, so their order differs from that
    /// of the base missions.
    /// </summary>
    BERLIN_4_UNDERGROUND,
    BERLIN_3_UNDERGROUND,
    NORMANDY_1 = 11,
    NORMANDY_2,
    NORMANDY_3,
    ALPS_1 = 21,
    ALPS_2,
    ALPS_3,
    JAPAN_1 = 31,
    /// <summary>
    /// The explicit 32 is the same value implicit numbering would give after JAPAN_1.
    /// </summary>
    JAPAN_2 = 32,
    SURVIVAL_JAPAN_1 = 101,
    SURVIVAL_BERLIN_4,
    CREDITS = 501,
    AA1_GREEN_1 = 1001,
    AA1_GREEN_2,
    AA1_SIBERIA_1,
    AA1_SIBERIA_2,
    AA1_EGYPT_1,
    AA1_EGYPT_2,
    AA1_SEA_1,
    AA1_SEA_2,
    AA1_NORMANDY_1,
    AA1_NORMANDY_2,
    LOADING_TEST_1 = 50001,
    LOADING_TEST_2
}
