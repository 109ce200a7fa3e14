using System;
using UnityEngine;

/// <summary>
/// One score multiplier goal of the goals page: the rank that brings the multiplier, the multiplier
/// itself, and whether the player has reached that rank.
/// </summary>
[Serializable]
public class GuiScoreMpGoalItem : MonoBehaviour
{
	public int rank = 1;
	public UILabel rank_label = null;
	public UILabel score_mp_label = null;
	public GameObject reached_root = null;
	public UIToggle reached_toggle = null;

	public virtual void OnEnable()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		bool reached = PlayerInventory.GetRank() >= rank;
		if (rank_label)
			rank_label.text = rank.ToString();
		if (score_mp_label)
			score_mp_label.text = "x" + PlayerInventory.CalcScoreMPFromRank(rank).ToString("f1");
		if (reached_root)
			reached_root.SetActive(reached);
		if (reached_toggle)
			reached_toggle.value = reached;
	}
}
