using System;
using System.Collections.Generic;

/// <summary>
/// Challenge rewards by ascending condition, as GuiEventDetails sorts them.
/// </summary>
[Serializable]
public class RewardPhotoComparer : IComparer<RewardWithPhoto>
{
	public RewardPhotoComparer()
	{
	}

	public virtual int Invoke(RewardWithPhoto trA, RewardWithPhoto trB)
	{
		return GuiEventDetails.ChallengeRewardOrderComparer(trA, trB);
	}

	public virtual int Compare(RewardWithPhoto trA, RewardWithPhoto trB)
	{
		return Invoke(trA, trB);
	}
}
