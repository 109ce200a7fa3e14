using System;
using System.Collections.Generic;
using VelvoNia.Objects;

/// <summary>
/// The friends' challenges the player has not played yet (filled by SocialEx from the server).
/// SortedActiveChallenges holds the same challenges from the lowest score to beat upwards.
/// OnCenterOnMap asks the map to show a challenge's event.
/// </summary>
public static class ChallengeManager
{
	private static List<ChallengeDBO> s_active = new List<ChallengeDBO>();
	private static List<ChallengeDBO> s_sorted = new List<ChallengeDBO>();

	public static event Action<string> OnCenterOnMap;

	public static List<ChallengeDBO> ActiveChallenges
	{
		get { return s_active; }
	}

	public static List<ChallengeDBO> SortedActiveChallenges
	{
		get { return s_sorted; }
	}

	public static void SetActiveChallenges( List<ChallengeDBO> _challenges )
	{
		s_active = _challenges != null ? new List<ChallengeDBO>( _challenges ) : new List<ChallengeDBO>();
		s_sorted = new List<ChallengeDBO>( s_active );
		// A stable sort, so challenges with the same score keep the order they arrived in.
		for( int i = 1; i < s_sorted.Count; i++ )
		{
			ChallengeDBO item = s_sorted[i];
			int j = i - 1;
			while( j >= 0 && s_sorted[j].SenderScore > item.SenderScore )
			{
				s_sorted[j + 1] = s_sorted[j];
				j--;
			}
			s_sorted[j + 1] = item;
		}
	}
}
