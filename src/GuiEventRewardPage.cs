using System;
using UnityEngine;

/// <summary>
/// The page (GMP_EVENT_REWARD) that GuiEvents opens after an event has ended: the event, the
/// player's final rank, the leaderboard reward for that rank (s_reward, null when the rank earned
/// none) and the event's reached goal rewards. Going on claims them, as the event details page does
/// for an ended event, once.
/// </summary>
[Serializable]
public class GuiEventRewardPage : MonoBehaviour
{
	[NonSerialized]
	public static Reward s_reward = null;
	[NonSerialized]
	public static int s_position = 0;
	[NonSerialized]
	public static AchievementEx s_achievement = null;

	public UILabel event_name_label = null;
	public UILabel position_label = null;
	public UILabel reward_label = null;
	public UITexture reward_ui_texture = null;
	// Shown when the rank earned a leaderboard reward.
	public GameObject top_reward_root = null;
	public UILabel achieved_rewards_label = null;
	public GuiRewardsPackage gui_rewards_package = null;

	public virtual void OnMenuPageActivated()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		if (event_name_label)
			event_name_label.text = s_achievement ? s_achievement.GetLocalizedName() : " ";
		if (position_label)
			position_label.text = s_position > 0 ? s_position.ToString() : "-";
		if (top_reward_root)
			top_reward_root.SetActive(s_reward != null);
		if (reward_label)
			reward_label.text = s_reward != null ? s_reward.reward.ToString() : " ";
		if (reward_ui_texture)
			reward_ui_texture.mainTexture = (s_reward != null && GuiEvents.s_instance) ? GuiEvents.s_instance.GetRewardIcon((int)s_reward.reward_type) : null;
		if (achieved_rewards_label)
			achieved_rewards_label.text = s_achievement ? s_achievement.AllAchievedRewardsValue().ToString() : "0";
		if (gui_rewards_package && s_achievement && s_achievement.GetRewardsPackage() != null)
		{
			gui_rewards_package.SetAchievement(s_achievement);
			gui_rewards_package.SetRewardsPackage(s_achievement.GetRewardsPackage());
			gui_rewards_package.UpdateGui(s_achievement.GetAchievementProgress());
		}
	}

	public virtual void OnNextButtonClick()
	{
		ClaimRewards();
	}

	public virtual void OnClaimReward()
	{
		ClaimRewards();
		GuiMainMenu.ActivateMenuPage(eGuiMenuPageType.GMP_SPECIAL_BACK);
	}

	/// <summary>
	/// The event's goal rewards, then the leaderboard reward for a known rank. The page forgets the
	/// event afterwards, so a second tap claims nothing.
	/// </summary>
	private void ClaimRewards()
	{
		AchievementEx achievement = s_achievement;
		int position = s_position;
		s_achievement = null;
		s_reward = null;
		s_position = 0;
		if (!achievement)
			return;
		achievement.ClaimReward();
		// Ranks start at 1; no rank, no leaderboard reward.
		if (position > 0)
			achievement.ClaimTopPlayersReward(position);
		GuiMainMenu.UpdateGuiPlayerInfoStatic();
	}
}
