using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using VelvoNia.Helpers;
using VelvoNia.Objects;

/// <summary>
/// The leaderboards of the friends page (GMP_FRIENDS). The menu's high-score button opens the
/// campaign or the survival board (OpenCampaignTab, OpenSurvivalTab), an event's leaderboard button
/// the event's board (OnShowLeaderboardsForEventId). A board shows the best scores stored on the
/// server, best first, and the player's place with the score kept on the device.
/// </summary>
[Serializable]
public class GuiLeaderboards : MonoBehaviour
{
	public UILabel title_label = null;
	// One line a place: "1. name score".
	public UILabel entries_label = null;
	public UILabel rank_label = null;
	public int max_entries = 10;

	private string m_board = null;

	public virtual void OpenCampaignTab()
	{
		Show(ScoreTypes.TOTAL_SCORE.ToString(), Localization.Get("SID_Campaign"));
	}

	public virtual void OpenSurvivalTab()
	{
		Show(ScoreTypes.SURVIVAL.ToString(), Localization.Get("SID_Survival"));
	}

	public virtual void OnShowLeaderboardsForEventId(string _event_id)
	{
		EventDBO event_dbo = EventManager.Instance != null ? EventManager.Instance.GetEvent(_event_id) : null;
		Show(_event_id, event_dbo != null ? EventManager.GetLocalizedEventName(event_dbo.Name) : _event_id);
	}

	private void Show(string _board, string _title)
	{
		m_board = _board;
		if (title_label)
			title_label.text = _title;
		if (entries_label)
			entries_label.text = "...";
		int score = ScorePrefs.GetInt(_board, 0);
		SetRankText(score > 0 ? "..." : "-");
		if (EventManager.Instance == null)
			return;

		// Answers for a board that is no longer shown are dropped.
		EventManager.Instance.GetLeaderboard(_board, (entries) =>
		{
			if (m_board == _board)
				ShowEntries(entries);
		});
		if (score > 0)
		{
			EventManager.Instance.GetScorePosition(score, _board, (position) =>
			{
				if (m_board == _board)
					SetRankText(position.ToString());
			});
		}
	}

	private void ShowEntries(List<KeyValuePair<string, int>> _entries)
	{
		if (!entries_label)
			return;
		StringBuilder text = new StringBuilder();
		for (int i = 0; i < _entries.Count && i < max_entries; i++)
			text.Append(i + 1).Append(". ").Append(_entries[i].Key).Append(' ').Append(_entries[i].Value).Append('\n');
		entries_label.text = text.ToString();
	}

	private void SetRankText(string _rank)
	{
		if (rank_label)
			rank_label.text = Localization.Get("SID_Score_Position") + ": " + _rank;
	}
}
