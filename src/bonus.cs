/*
 * Gives a pickup an optional sound that restarts on each collection, and static helpers that pass
 * spawn requests to the shared BonusManager instance.
 */
using System;
using UnityEngine;

[Serializable]
public class bonus : MonoBehaviour
{
    [NonSerialized]
    static public GameObject s_bonus_1;
    [NonSerialized]
    static public GameObject s_bonus_health;
    [NonSerialized]
    static public GameObject s_bonus_life;
    [NonSerialized]
    static public GameObject s_bonus_weapon;
    [NonSerialized]
    static public GameObject s_bonus_coin_10;
    [NonSerialized]
    static public GameObject s_bonus_coin_50;
    [NonSerialized]
    static public GameObject s_bonus_coin_100;
    [NonSerialized]
    static public GameObject s_bonus_coin_200;
    [NonSerialized]
    static public GameObject s_bonus_bomb;
    public AudioSource sound_pick;
    public int coins;

    public virtual void OnPickUp()
    {
        // Unity's implicit bool check skips the sound when no AudioSource is assigned or it was
        // destroyed.
        if (sound_pick)
        {
            // Stopping first makes the clip restart from its beginning on each pickup.
            sound_pick.Stop();
            sound_pick.Play();
        }
    }

    static public void SpawnGroundBonus(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // Differs from SpawnBonus only by passing true as the third flag.
        BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, true, false);
    }

    static public void SpawnBonus(eBonusType bonus_type, Vector3 spawn_pos)
    {
        // Only the two boss types go to SpawnMultiBonus; every other type spawns one bonus with
        // both flags false.
        if (bonus_type == eBonusType.BONUS_BOSS_5 || bonus_type == eBonusType.BONUS_BOSS_10)BonusManager.s_instance.SpawnMultiBonus(bonus_type, spawn_pos);
        else BonusManager.s_instance.SpawnBonus(bonus_type, spawn_pos, false, false);
    }

    public virtual void Main() { }
}
