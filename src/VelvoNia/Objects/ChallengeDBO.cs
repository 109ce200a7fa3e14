using System;

namespace VelvoNia.Objects
{
	/// <summary>
	/// A friend's challenge: beat SenderScore in the event EventId (empty for survival). Beaten is
	/// set during play; Finished, RecipientScore and RecipSawResult when the run ends, after which
	/// the result goes back to the server.
	/// </summary>
	public class ChallengeDBO
	{
		public string ID { get; set; }
		public string EventId { get; set; }
		public int SenderScore { get; set; }
		public PlayerInfoDBO SenderPlayerInfo { get; set; }
		public bool Beaten { get; set; }

		public DateTime Finished { get; set; }
		public int RecipientScore { get; set; }
		public bool RecipSawResult { get; set; }
	}
}
