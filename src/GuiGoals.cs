/*
 * Collects the score goal items under this object at Start, and offers a debug-only action that
 * clears all achievements and asks the whole hierarchy to refresh its GUI.
 */
using UnityEngine;

[System.Serializable]
public class GuiGoals : MonoBehaviour
{
	private GuiScoreMpGoalItem[] m_gui_score_mp_goal_items;
	
	public virtual void Start()
	{
		m_gui_score_mp_goal_items = gameObject.GetComponentsInChildren<GuiScoreMpGoalItem>();
		UpdateGui();
	}
	
	public virtual void OnClearGoalsDEBUG()
	{
		if(globals.s_debug)
		{
			Achievements.ClearAllAchievements();
			transform.root.gameObject.SendMessage("UpdateGui", null, SendMessageOptions.DontRequireReceiver);
			UpdateGui();
		}
	}
	
	public virtual void OnClearScoreMP()
	{
	}
	
	public virtual void UpdateGui()
	{
	}
}
