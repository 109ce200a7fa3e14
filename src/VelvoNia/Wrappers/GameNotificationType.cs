namespace VelvoNia.Wrappers
{
	/// <summary>
	/// Kinds of notice the game counts for the app's badge: rewards of achievements to collect, and
	/// the game's own local notice (events not played yet).
	/// </summary>
	public enum GameNotificationType
	{
		NewAchievement,
		LocalCustom
	}
}
