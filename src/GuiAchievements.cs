/*
 * Builds and drives a scrollable list of achievement rows. One template row found under this
 * object is cloned until there is a row per global achievement, and each row is bound to its
 * achievement by index. The list is then refreshed, reported to the social platform and scrolled
 * to the first row with a reward to collect. A collect-reward button is shown only while
 * new-achievement notifications exist; it runs a coroutine that clicks the first available claim
 * button, guarded by a static flag so runs never overlap.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using VelvoNia;
using VelvoNia.Wrappers;

[Serializable]
public class GuiAchievements : MonoBehaviour
{
	public UIButton		m_collect_reward_button;

	private GuiAchievementItem[]	m_gui_achievement_items;

	[NonSerialized]
	public static GuiAchievements s_instance;
	[NonSerialized]
	private static bool s_inside_collecting_cr;

	public void Awake()
	{
		s_instance = this;
	}

	public void OnDestroy()
	{
		if (m_gui_achievement_items != null)
		{
			for (int i = 0; i < m_gui_achievement_items.Length; ++i)
				m_gui_achievement_items[i] = null;
		}
		m_gui_achievement_items = null;

		s_instance = null;
	}

	public static void ClearStaticData()
	{
		// Resets only the instance reference; the collecting flag is left as it is.
		s_instance = null;
	}

	// Use this for initialization
	public IEnumerator Start()
	{
		GuiAchievementItem achievements_item = gameObject.GetComponentInChildren<GuiAchievementItem>();
		if (!achievements_item)
			yield break;

		Transform tr = achievements_item.transform;
		GameObject obj = null;
		if (Achievements.s_global_achievements != null)
		{
			// Starts at 1 because the template row itself serves the first achievement: with 5
			// achievements this makes 4 clones and 5 rows.
			for (int i = 1; i < Achievements.s_global_achievements.Length; ++i)
			{
				obj = (GameObject)Instantiate(achievements_item.gameObject, tr.position, tr.rotation);
				obj.transform.parent = tr.parent;
				obj.transform.localScale = tr.localScale;
			}

			// Re-collects all rows, template included, in hierarchy order; the next loop indexes
			// this array by achievement index, so it needs at least as many rows as achievements.
			m_gui_achievement_items = gameObject.GetComponentsInChildren<GuiAchievementItem>();

			for (int i = 0; i < Achievements.s_global_achievements.Length; ++i)
				m_gui_achievement_items[i].SetAchievement(Achievements.s_global_achievements[i]);
		}

		UpdateGui();

		UITable uitable = GetComponentInChildren<UITable>();
		if (uitable)
			uitable.Reposition();

		if (SocialEx.Instance != null && Achievements.s_global_achievements != null)
			StartCoroutine(SendAchievementsCR());

		yield return null;

		// Scrolling happens only after one frame has passed since the table reposition above.
		ScrollToCollectableItem();
	}

	public IEnumerator SendAchievementsCR()
	{
		int achIx;
		Achievement ach;
		int value;
		for (achIx = 0; achIx < Achievements.s_global_achievements.Length; ++achIx)
		{
			ach = Achievements.s_global_achievements[achIx];
			if (ach == null)
				continue;

			// Progress as a whole percentage, truncated: a bar value of 0.456 reports 45.
			value = (int)(ach.GetProgressBarValue(ach.GetAchievementProgress()) * 100f);
			// Achievements with no progress are not reported; a value of exactly 100 also posts an
			// analytics event.
			if (value > 0)
			{
				SocialEx.Instance.OnAchievementEarned(ach.GetPlatformIdentifier(), ach.GetFacebookIdentifier(), ach.short_name, ach.text_1, value);
				if (value == 100)
					Analytics.PostEvent("Achievement_Global", ach.GetIdentifier(), "x", 1);
				// Yields after each report, so reports go out one per frame.
				yield return null;
			}
		}
	}

	public void OnClearAchievementsDEBUG()
	{
		// Does nothing unless globals.s_debug is set.
		if (globals.s_debug)
		{
			Achievements.ClearAllAchievements();
			UpdateGui();
		}
	}

	public void OnEnable()
	{
		// Unity stops this object's coroutines when it is deactivated, so a CollectRewardCR cut
		// off mid-run would otherwise leave the flag set and block every later collection.
		s_inside_collecting_cr = false;
		UpdateGui();
		ScrollToCollectableItem();
	}

	public void OnDisable()
	{
		if (m_collect_reward_button != null)
			m_collect_reward_button.gameObject.SetActive(false);
	}

	public void UpdateGui()
	{
		int i;

		if (m_gui_achievement_items != null)
		{
			for (i = 0; i < m_gui_achievement_items.Length; ++i)
				m_gui_achievement_items[i].UpdateGui();
		}

		// Recounts achievement notifications before the count is read below, so the button matches
		// the current state.
		Achievements.UpdateAchNotifNumber();

		if (m_collect_reward_button != null)
		{
			int notifNo = NotificationsWrapper.Instance.GetNotificationsCount(GameNotificationType.NewAchievement);
			m_collect_reward_button.gameObject.SetActive(notifNo > 0);
		}
	}

	public void ShowPlatformAchievementsUI()
	{
		if (GlobalEx.socialWrapper != null)
			GlobalEx.socialWrapper.ShowAchievementsUI();
	}

	public void ShowPlatformLeaderboardUI()
	{
		if (GlobalEx.socialWrapper != null)
			GlobalEx.socialWrapper.ShowLeaderboardUI();
	}

	public void OnCollectRewardButtonOnClick()
	{
		StartCoroutine(CollectRewardCR());
	}

	public IEnumerator CollectRewardCR()
	{
		// A second click while a run is in progress does nothing.
		if (!s_inside_collecting_cr)
		{
			s_inside_collecting_cr = true;

			if (m_gui_achievement_items != null && m_gui_achievement_items.Length > 0)
			{
				ScrollToCollectableItem();
				// Waits one frame after scrolling before clicking.
				yield return null;
				
				for (int i = 0; i < m_gui_achievement_items.Length; ++i)
				{
					GuiAchievementItem item = m_gui_achievement_items[i];
					if (item != null && item.gui_rewards_package != null)
					{
						GuiReward reward_to_collect = item.gui_rewards_package.GetFirstRewardToCollect();
						if (reward_to_collect != null && reward_to_collect.claim_reward_button != null)
						{
							// Only one reward, the first found in row order, is claimed per run,
							// by sending OnClick to its claim button.
							reward_to_collect.claim_reward_button.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
							break;
						}
					}
				}
			}

			// Refreshes one frame after the click, then releases the flag.
			yield return null;

			UpdateGui();
			s_inside_collecting_cr = false;
		}
	}

	public void ScrollToCollectableItem()
	{
		if (m_gui_achievement_items != null && m_gui_achievement_items.Length != 0)
		{
			for (int i = 0; i < m_gui_achievement_items.Length; ++i)
			{
				GuiAchievementItem item = m_gui_achievement_items[i];
				if (item != null && item.gui_rewards_package != null)
				{
					GuiReward reward_to_collect = item.gui_rewards_package.GetFirstRewardToCollect();
					if (reward_to_collect != null)
					{
						UIScrollView scrollview = GetComponent<UIScrollView>();

						if (scrollview && scrollview.verticalScrollBar)
							scrollview.verticalScrollBar.value = i * 1f / (m_gui_achievement_items.Length - 1);

						break;
					}
				}
			}
		}
	}
}
