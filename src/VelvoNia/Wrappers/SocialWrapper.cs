namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The platform's social UI for the signed-in player. The platform's own screens are not part
	/// of the game: nothing here opens them.
	/// </summary>
	public class SocialWrapper
	{
		public SocialWrapper( string _account )
		{
		}

		public void ShowAchievementsUI()
		{
		}

		public void ShowLeaderboardUI()
		{
		}
	}
}
