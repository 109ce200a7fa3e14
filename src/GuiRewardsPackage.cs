using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows the rewards of a RewardsPackage (an achievement's or event's reward tiers, the leaderboard
/// rewards, or challenge rewards with the challengers' photos), one GuiReward child per reward. The
/// first GuiReward child is the template: more are cloned beside it as needed and spare ones are
/// hidden. UpdateGui(progress) marks the tiers the progress has reached (for a score position
/// package, the ranks at or above it). A reached, unclaimed reward of an achievement that pays its
/// tiers one by one (not an event, whose rewards are claimed all at once when it ends) gets its claim
/// button; GetFirstRewardToCollect finds it.
/// </summary>
[Serializable]
public class GuiRewardsPackage : MonoBehaviour
{
	private RewardsPackage m_rewards_package = null;
	private Texture[] m_player_photos = null;
	private Achievement m_achievement = null;
	private List<GuiReward> m_gui_rewards = null;
	private int m_progress = 0;
	// Rewards claimed here; a reward without a saved state (no LoadState) cannot keep its claim.
	private HashSet<Reward> m_claimed_here = new HashSet<Reward>();

	public virtual void Awake()
	{
		FindGuiRewards();
	}

	private void FindGuiRewards()
	{
		if (m_gui_rewards == null)
			m_gui_rewards = new List<GuiReward>(gameObject.GetComponentsInChildren<GuiReward>(true));
	}

	public virtual void SetRewardsPackage(RewardsPackage _rewards_package)
	{
		m_rewards_package = _rewards_package;
		m_player_photos = null;
	}

	public virtual void SetAchievement(Achievement _achievement)
	{
		m_achievement = _achievement;
	}

	/// <summary>
	/// Challenge rewards: each reward shown with the photo of the player who sent it.
	/// </summary>
	public virtual void CreateRewardsPackageWithPhotos(List<RewardWithPhoto> _rewards_with_photo)
	{
		m_rewards_package = new RewardsPackage();
		int count = _rewards_with_photo != null ? _rewards_with_photo.Count : 0;
		m_rewards_package.rewards_list = new Reward[count];
		m_player_photos = new Texture[count];
		for (int i = 0; i < count; i++)
		{
			m_rewards_package.rewards_list[i] = _rewards_with_photo[i].reward;
			m_player_photos[i] = _rewards_with_photo[i].player_photo;
		}
	}

	public virtual void UpdateGui(int _progress)
	{
		m_progress = _progress;
		FindGuiRewards();
		Reward[] rewards = (m_rewards_package != null && m_rewards_package.rewards_list != null) ? m_rewards_package.rewards_list : new Reward[0];
		MakeGuiRewards(rewards.Length);

		for (int i = 0; i < m_gui_rewards.Count; i++)
		{
			GuiReward gui_reward = m_gui_rewards[i];
			if (!gui_reward)
				continue;
			if (i >= rewards.Length || rewards[i] == null)
			{
				gui_reward.gameObject.SetActive(false);
				continue;
			}
			bool reached = IsReached(rewards[i], _progress);
			gui_reward.gameObject.SetActive(true);
			gui_reward.SetReward(rewards[i], (m_player_photos != null && i < m_player_photos.Length) ? m_player_photos[i] : null, reached);
			if (gui_reward.claim_reward_button)
				gui_reward.claim_reward_button.SetActive(reached && CanClaimOneByOne() && !IsClaimed(rewards[i]));
		}

		UITable table = m_gui_rewards.Count > 0 && m_gui_rewards[0] && m_gui_rewards[0].transform.parent ? m_gui_rewards[0].transform.parent.GetComponent<UITable>() : null;
		if (table)
			table.Reposition();
	}

	/// <summary>
	/// The first reward whose claim button is up, or null.
	/// </summary>
	public virtual GuiReward GetFirstRewardToCollect()
	{
		FindGuiRewards();
		for (int i = 0; i < m_gui_rewards.Count; i++)
		{
			GuiReward gui_reward = m_gui_rewards[i];
			if (gui_reward && gui_reward.gameObject.activeSelf && gui_reward.claim_reward_button && gui_reward.claim_reward_button.activeSelf)
				return gui_reward;
		}
		return null;
	}

	/// <summary>
	/// Claims the reward a GuiReward shows, when it may be claimed on its own and has been reached;
	/// then the package is shown again.
	/// </summary>
	public virtual void OnClaimReward(GuiReward _gui_reward)
	{
		int ix = m_gui_rewards != null ? m_gui_rewards.IndexOf(_gui_reward) : -1;
		if (ix < 0 || m_rewards_package == null || m_rewards_package.rewards_list == null || ix >= m_rewards_package.rewards_list.Length)
			return;
		Reward reward = m_rewards_package.rewards_list[ix];
		if (reward == null || !CanClaimOneByOne() || IsClaimed(reward) || !IsReached(reward, m_progress))
			return;
		m_claimed_here.Add(reward);
		reward.ClaimReward();
		UpdateGui(m_progress);
	}

	private bool IsClaimed(Reward _reward)
	{
		return _reward.IsClaimed() || m_claimed_here.Contains(_reward);
	}

	private bool IsReached(Reward _reward, int _progress)
	{
		if (m_rewards_package != null && m_rewards_package.IsScorePosition())
			return _progress <= _reward.condition;
		return _progress >= _reward.condition;
	}

	private bool CanClaimOneByOne()
	{
		return m_achievement && m_achievement.achievement_type != eAchievementType.AT_EVENT
			&& m_rewards_package != null && !m_rewards_package.IsScorePosition() && m_player_photos == null;
	}

	/// <summary>
	/// Clones the first GuiReward until there is one per reward.
	/// </summary>
	private void MakeGuiRewards(int _count)
	{
		if (m_gui_rewards.Count == 0 || !m_gui_rewards[0])
			return;
		GuiReward template = m_gui_rewards[0];
		while (m_gui_rewards.Count < _count)
		{
			GameObject copy = (GameObject)Instantiate(template.gameObject);
			copy.name = template.gameObject.name + "_" + m_gui_rewards.Count;
			copy.transform.parent = template.transform.parent;
			copy.transform.localPosition = template.transform.localPosition;
			copy.transform.localRotation = template.transform.localRotation;
			copy.transform.localScale = template.transform.localScale;
			m_gui_rewards.Add((GuiReward)copy.GetComponent(typeof(GuiReward)));
		}
	}
}
