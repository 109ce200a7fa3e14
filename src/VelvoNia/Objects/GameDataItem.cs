using System.Collections.Generic;

namespace VelvoNia.Objects
{
	/// <summary>
	/// One block of game data (tuning values of a mission, weapon, plane...), found by its Key.
	/// Values starts empty so callers can fill it at once.
	/// </summary>
	public class GameDataItem
	{
		public string Key { get; set; }
		public int Order { get; set; }
		public Dictionary<string, object> Values { get; set; }

		public GameDataItem()
		{
			Key = string.Empty;
			Order = 0;
			Values = new Dictionary<string, object>();
		}
	}
}
