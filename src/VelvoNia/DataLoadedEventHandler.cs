namespace VelvoNia
{
	/// <summary>
	/// Called when a set of data (friends' challenges) has been loaded from the server.
	/// </summary>
	public delegate void DataLoadedEventHandler();
}
