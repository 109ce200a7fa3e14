namespace VelvoNia.Helpers
{
	/// <summary>
	/// Names of the game's own score boards (events use their id instead). The ToString() of a
	/// value is the key under which ScorePrefs and the server keep the score.
	/// </summary>
	public enum ScoreTypes
	{
		CLASSIC,
		SURVIVAL,
		MISSION_SURVIVAL_1,
		ST_TOTAL,
		TOTAL_SCORE
	}
}
