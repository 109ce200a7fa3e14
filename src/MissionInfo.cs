/*
 * Bundles a mission's two display names, its game center id, its loading screen name, its
 * MissionId and two scene file names into one serializable record. The constructor copies each
 * argument into its public field unchanged, with no null checks and no defaults.
 */
using UnityEngine;

[System.Serializable]
public class MissionInfo
{
  public string mission_name;
  public string mission_name_2;
  public string game_center_id;
  
  public string loading_screen_name;

  public MissionId mission_id;
  public string scene_filename;
  public string scene_filename_part;

  public MissionInfo(  string _mission_name, string _mission_name_2, string _game_center_id,
                       string _loading_screen_name,   
                       MissionId _mission_id, string _scene_filename, string _scene_filename_part )
  {
    this.mission_name = _mission_name;
    this.mission_name_2 = _mission_name_2;
    this.game_center_id = _game_center_id;
    this.loading_screen_name = _loading_screen_name;
    this.mission_id = _mission_id;
    this.scene_filename = _scene_filename;
    this.scene_filename_part = _scene_filename_part;
  }	
}
