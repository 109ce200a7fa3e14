using UnityEngine;
using System;

/// <summary>
/// One reward of a GuiRewardsPackage: its amount, what unlocks it, its icon (or the photo of the
/// player whose challenge it is) and whether it has been reached or collected. The package shows or
/// hides claim_reward_button; a click on it asks the package to claim this reward.
/// </summary>
[Serializable]
public class GuiReward : MonoBehaviour
{
	public UILabel		reward_label;
	public UILabel		condition_label;
	public UITexture	reward_icon;
	public UITexture	player_photo;
	// White once the reward is reached, black before.
	public UISprite		star_sprite;
	public GameObject	claimed_root;
	public GameObject	claim_reward_button;

	public virtual void Awake()
	{
		HookClaimButton();
	}

	/// <summary>
	/// The button's click (a tap, or GuiAchievements' collect button sending OnClick to it) runs
	/// through its UIButton.
	/// </summary>
	private void HookClaimButton()
	{
		if (!claim_reward_button)
			return;

		UIButton button = claim_reward_button.GetComponent(typeof(UIButton)) as UIButton;
		EventDelegate.Add(button.onClick, OnClaimRewardButtonClick);
	}

	public virtual void SetReward(Reward _reward, Texture _player_photo, bool _reached)
	{
		if (reward_label)
			reward_label.text = _reward.reward.ToString();
		if (condition_label)
			condition_label.text = _reward.condition.ToString();

		// Icons come from the events screen's table, as for the event rewards.
		if (reward_icon && GuiEvents.s_instance != null)
			reward_icon.mainTexture = GuiEvents.s_instance.GetRewardIcon((int)_reward.reward_type);
		if (player_photo)
		{
			player_photo.gameObject.SetActive(_player_photo != null);
			player_photo.mainTexture = _player_photo;
		}

		if (star_sprite)
			star_sprite.color = _reached ? Color.white : Color.black;
		if (claimed_root)
			claimed_root.SetActive(_reward.IsClaimed());
	}

	public virtual void OnClaimRewardButtonClick()
	{
		GuiRewardsPackage rewards_package = PlatformUtils.GetComponentInParentMy<GuiRewardsPackage>(transform);
		if (rewards_package)
			rewards_package.OnClaimReward(this);
	}
}
