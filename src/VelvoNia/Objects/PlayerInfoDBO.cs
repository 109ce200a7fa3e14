using UnityEngine;

namespace VelvoNia.Objects
{
	/// <summary>
	/// What the game shows of another player: the name and, once loaded, the photo.
	/// </summary>
	public class PlayerInfoDBO
	{
		public string Name { get; set; }
		public Texture Photo { get; set; }
	}
}
