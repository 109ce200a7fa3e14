/*
 * Extends MissionPart so that saving and loading also write and read its encoded mission id under
 * a cloud preference key ending in the suffix, so different suffixes use separate keys.
 */
using UnityEngine;

using VelvoNia.Wrappers;

[System.Serializable]
public class LastPlayedMissionPart : MissionPart
{
  public string suffix = "arcade";

  public LastPlayedMissionPart(string _suffix)
  {
    suffix = _suffix;
  }

  public override void SaveState()
  {
    base.SaveState();
    
    CloudPrefsWrapper.SetInt("last_played_mission_eid_" + suffix, GetEncodedMissionId() );
  }

  public override void LoadState()
  {
    base.LoadState();
    int mission_part_eid = GetEncodedMissionId();
    // The encoded id left by the base load is the default, so a missing key decodes that same
    // value again.
    mission_part_eid = CloudPrefsWrapper.GetInt( "last_played_mission_eid_" + suffix, mission_part_eid );

    DecodeMissionId( mission_part_eid );
  }
}
