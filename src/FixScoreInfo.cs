/*
 * Holds a mission id, a part number and a maximum score as one serializable record set by its
 * constructor.
 */
using UnityEngine;

[System.Serializable]
public class FixScoreInfo
{
  public MissionId mission_id;
  public int mission_part;
  public int max_score;

  public FixScoreInfo(MissionId _mission_id, int _mission_part, int _max_score)
  {
    this.mission_id = _mission_id;
    this.mission_part = _mission_part;
    this.max_score = _max_score;
  }
}
