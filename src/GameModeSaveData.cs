/*
 * A serializable record of a mode's best score and best kill percentage.
 */
using UnityEngine;

[System.Serializable]
public class GameModeSaveData {
	public int	 score_high;
	public int   kill_percentage_high;
}
