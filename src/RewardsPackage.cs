/*
 * Groups several Reward entries so they can be loaded, checked and claimed together against one
 * progress value. By default a reward qualifies when progress is at least its condition. After
 * UseForScorePosition it qualifies when progress is at or below its condition, as with a ranking
 * where lower is better. CanClaimReward and ClaimRewards share this comparison, and
 * GetProgressBarValue maps progress onto a 0 to 1 bar divided into thirds.
 */
using UnityEngine;

using System;

[Serializable]
public class RewardsPackage
{
	public Reward[] rewards_list;
	
	/// <summary>
	/// Switches the comparison direction for claiming and the progress bar formula. It is set only
	/// by UseForScorePosition.
	/// </summary>
	private bool m_score_position;
    
    public RewardsPackage()
    { }
    
	/// <summary>
	/// Claims every reward in the list regardless of its condition.
	/// </summary>
	public virtual void ClaimRewardsPackage (){
		if(rewards_list == null)
			return;
			
		for(var _i = 0; _i < rewards_list.Length; ++_i)
			rewards_list[_i].ClaimReward();
	}

	public virtual void ClaimRewards ( int _progress  ){
		if(rewards_list != null)
		
		{
			var max = rewards_list.Length;
			for(var i = 0; i < max; ++i)
			{	
				// In score mode, progress 2 against condition 3 qualifies; in normal mode,
				// progress 2 against condition 3 does not.
				if(((m_score_position && _progress <= rewards_list[i].condition) || (!m_score_position && _progress >= rewards_list[i].condition)))
				{
					rewards_list[i].ClaimReward();
				}
			}
		}
	}

	/// <summary>
	/// Returns true as soon as any single reward qualifies under the same comparison ClaimRewards
	/// uses.
	/// </summary>
	public virtual bool CanClaimReward ( int _progress  ){
		if(rewards_list != null)
		
		{
			var max = rewards_list.Length;
			for(var i = 0; i < max; ++i)
			{	
				if(((m_score_position && _progress <= rewards_list[i].condition) || (!m_score_position && _progress >= rewards_list[i].condition)))
				{
					return true;
				}
			}
		}
		
		return false;
	}

	public virtual void UseForScorePosition (){m_score_position = true;}
	public virtual bool IsScorePosition (){return m_score_position;}

	public virtual int GetFirstRewardAmount (){
		if(rewards_list != null && rewards_list.Length > 0)
			return (int)(rewards_list[0].reward);
		else
			return 0;
	}

	public virtual RewardType GetFirstRewardType (){
		if(rewards_list != null && rewards_list.Length > 0)
			return (rewards_list[0].reward_type);
		else
			return RewardType.RT_NONE;
	}
	
	/// <summary>
	/// Normal mode fills the bar in thirds between successive conditions. Score mode applies only
	/// when the list has exactly three rewards; otherwise the bar stays at 0.
	/// </summary>
	public virtual float GetProgressBarValue ( int _ach_progress  ){
		var val = 0.0f;
		
		if(rewards_list != null)
		{	// Relative
			
			// Get Progress Bar Value
			var _progress = ((float)_ach_progress);

			if(m_score_position)
			{		
				if(rewards_list.Length == 3)
				{
					if(_progress <= rewards_list[0].condition && rewards_list[0].condition > 0)
					{	
						val = 1.0f;
					}
	                else if(_progress <= rewards_list[1].condition && (rewards_list[1].condition) > (rewards_list[0].condition)
	                    && (rewards_list[0].condition) > 0)
					{
	                    // With conditions 1, 3 and 10, progress 2 gives 1 - ((2-1)/(3-1))/3, about
	                    // 0.83.
	                    val = 1.0f - (((_progress - (rewards_list[0].condition)) / ((rewards_list[1].condition) - (rewards_list[0].condition))) / 3);
					}
					else if(_progress <= rewards_list[2].condition  && (rewards_list[2].condition) > (rewards_list[1].condition) && (rewards_list[1].condition) > 0) 
	                {	                   
	                    val = 0.6666667f - (((_progress - (rewards_list[1].condition)) / ((rewards_list[2].condition) - (rewards_list[1].condition))) / 3);
					}
					else if(rewards_list[2].condition > 0)
					{
	                    // Beyond the last condition, the bar keeps shrinking in proportion to the
	                    // overshoot, floored at zero.
	                    val = Mathf.Max (0, 0.33333334f - (((_progress - (rewards_list[2].condition)) / (rewards_list[2].condition)) / 3));
					}
				}
	
			}
			else
			{
				if(rewards_list.Length > 0) {
					val = 1.0f;
						
					var _count = 3.0f;
					var _prev_condition = 0;
					for(var _j = 0; _j < rewards_list.Length; ++_j) {
						if(_progress < rewards_list[_j].condition) {
							// With conditions 10, 20 and 40, progress 25 passes the first two
							// conditions and gives 2/3 + ((25-20)/(40-20))/3 = 0.75. Progress
							// meeting every condition leaves the bar at 1.
							val = _j/_count + (((_progress - _prev_condition) / (rewards_list[_j].condition - _prev_condition)) / _count);
							break;
						}
						_prev_condition = rewards_list[_j].condition;
					}
				}
			}
		}
		
		// Clamping keeps the result within 0 to 1, even for lists longer than three.
		return Mathf.Clamp01(val);
	}
	
	/// <summary>
	/// Defaults to the cloud store for every reward's claimed flag.
	/// </summary>
	public virtual void  LoadState ( String _state_name  )  {
		LoadState (_state_name, true);
	}

	public virtual void  LoadState ( String _state_name ,   bool _cloud_pref ){
		if(rewards_list != null)
		{
			for(var _i = 0; _i < rewards_list.Length; ++_i)
				rewards_list[_i].LoadState(_state_name, _cloud_pref);
		}
	}
}
