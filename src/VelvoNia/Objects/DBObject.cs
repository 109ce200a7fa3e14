using System.Collections.Generic;

namespace VelvoNia.Objects
{
	/// <summary>
	/// A record of named values sent to or read from the game's server; LanvoraJSON.jsonEncode
	/// writes it as a JSON object.
	/// </summary>
	public class DBObject : Dictionary<string, object>
	{
	}
}
