using UnityEngine;
using System;

/// <summary>
/// One achievement in a list (the achievements screen, a mission's achievements, the result page):
/// name, description, progress and whether it is done; an achievement with rewards shows them in
/// gui_rewards_package, where a reached reward is collected. Without an achievement the item is
/// blank.
/// </summary>
[Serializable]
public class GuiAchievementItem : MonoBehaviour
{
	public UILabel				name_label;
	public UILabel				description_label;
	public UILabel				progress_label;
	public UISlider				progress_slider;
	public UITexture			icon_ui_texture;
	public GameObject			done_root;
	public GuiRewardsPackage	gui_rewards_package;

	private Achievement			m_achievement;

	public virtual void SetAchievement(Achievement _achievement)
	{
		m_achievement = _achievement;

		RewardsPackage rewards = m_achievement ? m_achievement.GetRewardsPackage() : null;
		if (gui_rewards_package)
		{
			if (rewards != null)
			{
				gui_rewards_package.SetAchievement(m_achievement);
				gui_rewards_package.SetRewardsPackage(rewards);
			}
			gui_rewards_package.gameObject.SetActive(rewards != null);
		}
	}

	public virtual void UpdateGui()
	{
		if (!m_achievement)
		{
			if (name_label)
				name_label.text = " ";
			if (description_label)
				description_label.text = " ";
			if (progress_label)
				progress_label.text = " ";
			if (progress_slider)
				progress_slider.value = 0;
			if (icon_ui_texture)
				icon_ui_texture.gameObject.SetActive(false);
			if (done_root)
				done_root.SetActive(false);
			return;
		}

		if (name_label)
			name_label.text = m_achievement.GetLocalizedName();
		if (description_label)
			description_label.text = m_achievement.GetLocalizedText1();
		if (icon_ui_texture)
		{
			icon_ui_texture.gameObject.SetActive(m_achievement.icon != null);
			icon_ui_texture.mainTexture = m_achievement.icon;
		}
		if (done_root)
			done_root.SetActive(m_achievement.done);

		RewardsPackage rewards = m_achievement.GetRewardsPackage();
		bool has_tiers = rewards != null && rewards.rewards_list != null && rewards.rewards_list.Length > 0;
		AchievementEx achievement_ex = m_achievement as AchievementEx;
		if (achievement_ex && ( has_tiers || achievement_ex.achievement_type != eAchievementType.AT_MISSION ))
		{
			// Global achievements and those with reward tiers: the saved progress, against the
			// tiers when there are any, else against the goal.
			int progress = achievement_ex.GetAchievementProgress();
			if (progress_label)
				progress_label.text = progress.ToString();
			if (progress_slider)
			{
				if (has_tiers)
					progress_slider.value = achievement_ex.GetProgressBarValue(progress);
				else
					progress_slider.value = achievement_ex.done ? 1 : ( achievement_ex.GetConditionCount() > 0 ? Mathf.Clamp01((float)progress / achievement_ex.GetConditionCount()) : 0 );
			}
			if (gui_rewards_package && rewards != null)
				gui_rewards_package.UpdateGui(progress);
		}
		else
		{
			// A mission achievement: how far the level's stats are towards it.
			if (progress_label)
				progress_label.text = " ";
			if (progress_slider)
				progress_slider.value = Mathf.Clamp01(m_achievement.GetMissionProgressBarValue());
		}
	}
}
