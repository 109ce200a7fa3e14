/*
 * Holds one mission part choice (mission id, part number, difficulty) and pushes it into the
 * static Missions and globals state before a level loads. Parts can be copied, compared field by
 * field, packed into one integer and back, or turned into a string key.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

#pragma warning disable 0109
#pragma warning disable 0162
#pragma warning disable 0219
#pragma warning disable 0414
#pragma warning disable 0618
#pragma warning disable 0649

[Serializable]
public class MissionPart  {
    public MissionId mission_id;
    public int mission_part;
    public eDifficulty difficulty;
    /// <summary>
    /// Lets either constructor apply the defaults (BERLIN_2, part 1) once; the three-argument
    /// constructor then overwrites them with its arguments.
    /// </summary>
    private bool __mission_id_DefaultFieldsInitialized;
    public MissionPart  ()  {
        if (!__mission_id_DefaultFieldsInitialized)
        {
            mission_id = MissionId.BERLIN_2;
            mission_part = 1;
            __mission_id_DefaultFieldsInitialized = true;
        }
    }
    
    public MissionPart  (MissionId _mission_id, int _mission_part, int _difficulty)
    {   if (!__mission_id_DefaultFieldsInitialized)
        {
            mission_id = MissionId.BERLIN_2;
            mission_part = 1;
            __mission_id_DefaultFieldsInitialized = true;
        }
    mission_id = _mission_id;
    mission_part = _mission_part;
    difficulty = (eDifficulty)(_difficulty);
    }

    public virtual  void  SetMissionPart (MissionId _mission_id, int _mission_part, eDifficulty _difficulty)
{
        mission_id = _mission_id;
        mission_part = _mission_part;
        difficulty = _difficulty;
    }

    public virtual  void  SetMissionPart (MissionPart _mission_part)
{
        SetMissionPart(_mission_part.mission_id, _mission_part.mission_part, _mission_part.difficulty);
    }

    public virtual  bool  IsEqualTo (MissionId _mission_id, int _mission_part, int _difficulty)
{
        // Checks mission, then part, then difficulty, stopping at the first mismatch; difficulty
        // is compared as an int.
        var result = (mission_id==_mission_id);
        if (result)
        {
            result = (mission_part==_mission_part);
        }
        if (result)
        {
            result = ((int)(difficulty)==_difficulty);
        }
        return result;
    }

    public virtual  bool  IsEqualTo (MissionPart _mission_part)
{
        return IsEqualTo(_mission_part.mission_id, _mission_part.mission_part, (int)(_mission_part.difficulty));
    }

    public virtual  void  ArcadeUnlockAndPrepareForLoading ()
{
        Missions.s_mission_id = mission_id;
        Missions.s_mission_part = mission_part;
        globals.s_difficulty = (int)difficulty;
        // Only a part that is not yet unlocked is copied into the shared arcade unlock record and
        // saved; the last played part is saved in both cases.
        if (!Missions.IsMissionPartUnlocked(mission_id, mission_part, (int)(difficulty)))
        {
            ((MissionPart)Missions.s_unlocked_arcade).SetMissionPart(mission_id, mission_part, difficulty);
            Missions.s_unlocked_arcade.SaveState();
        }
        Missions.SaveLastPlayedMissionPart();
    }

    public virtual  void  EventPrepareForLoading ()
{
        Missions.s_mission_id = mission_id;
        Missions.s_mission_part = mission_part;
        globals.s_difficulty = (int)difficulty;
    }

    public virtual  int  GetEncodedMissionId ()
{
        const int multSecond = 100;
        const int base10 = 10;
        var result = (int)(mission_id);
        // An id whose value is 3, with part 2 and difficulty 1, encodes as 3*100 + 2*10 + 1 = 321.
        // Part and difficulty must stay in 0–9, or their digits run into the next field.
        result = ((result*multSecond)+(mission_part*base10))+((int)(difficulty));
        return result;
    }

    public virtual  void  DecodeMissionId (int _encoded_id)
{
        const int multSecond = 100;
        const int base10 = 10;
        // Decoding 321 gives 321/100 = 3, (321/10)%10 = 2 and 321%10 = 1.
        mission_id = (MissionId)(_encoded_id/multSecond);
        mission_part = ((_encoded_id/base10)%base10);
        difficulty = (eDifficulty)(_encoded_id%base10);
    }

    /// <summary>
    /// Both state methods do nothing here but are virtual.
    /// </summary>
    public virtual  void  SaveState ()
{
    }

    public virtual  void  LoadState ()
{
    }

    public virtual  string  GetIdentifier ()
{
        // Joins the enum names and part number with underscores, giving for example BERLIN_2_1_
        // followed by the difficulty name.
        return (((((mission_id.ToString()+"_")+mission_part.ToString())+"_")+difficulty.ToString()));
    }

}
