namespace VelvoNia.Objects
{
	/// <summary>
	/// The signed-in player's record. Whoever changes a value clears Saved and Uploaded; the
	/// framework then stores the record on the device and sends it to the server.
	/// </summary>
	public class PlayerDBO
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public float XP { get; set; }
		public int League { get; set; }

		public bool Saved { get; set; }
		public bool Uploaded { get; set; }
	}
}
