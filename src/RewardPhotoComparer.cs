using System;

/// <summary>
/// Challenge rewards by ascending condition, as GuiEventDetails sorts them.
/// </summary>
[Serializable]
public class RewardPhotoComparer
{
	public virtual int Invoke(RewardWithPhoto trA, RewardWithPhoto trB)
	{
		return GuiEventDetails.ChallengeRewardOrderComparer(trA, trB);
	}
}
