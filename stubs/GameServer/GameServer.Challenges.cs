// Stand-in for the game server's friends' challenges: not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

public static partial class GameServer
{
	/// <summary>
	/// A challenge: the sender asks the recipient to beat SenderScore in the event EventId (empty
	/// for survival). Finished stays unset until the recipient has played it.
	/// </summary>
	public class ChallengeRecord
	{
		public string Id { get; set; }
		public string EventId { get; set; }
		public string SenderId { get; set; }
		public string SenderName { get; set; }
		public int SenderScore { get; set; }
		public string RecipientId { get; set; }
		public int RecipientScore { get; set; }
		public DateTime? Finished { get; set; }
		public bool RecipSawResult { get; set; }
		public DateTime Created { get; set; }

		public ChallengeRecord Copy()
		{
			return (ChallengeRecord)MemberwiseClone();
		}
	}

	/// <summary>
	/// A player challenges another; returns the new challenge's id. The game's own challenge
	/// screens are not in the code, so this is how the start and tests send one.
	/// </summary>
	public static string SendChallenge( string _sender_id, string _sender_name, string _recipient_id, string _event_id, int _sender_score )
	{
		lock( s_lock )
		{
			ChallengeRecord record = new ChallengeRecord
			{
				Id = "ch" + Data.NextChallengeId.ToString( CultureInfo.InvariantCulture ),
				EventId = _event_id ?? string.Empty,
				SenderId = _sender_id,
				SenderName = _sender_name ?? _sender_id,
				SenderScore = _sender_score,
				RecipientId = _recipient_id,
				Created = DateTime.UtcNow,
			};
			Data.NextChallengeId++;
			Data.Challenges.Add( record );
			Save();
			return record.Id;
		}
	}

	/// <summary>
	/// Copies of the challenges sent to the account, oldest first.
	/// </summary>
	public static List<ChallengeRecord> GetChallenges( string _recipient_id )
	{
		lock( s_lock )
		{
			return Data.Challenges.Where( c => c.RecipientId == _recipient_id ).Select( c => c.Copy() ).ToList();
		}
	}

	/// <summary>
	/// Stores the recipient's result of a challenge.
	/// </summary>
	public static void SaveChallengeResult( string _challenge_id, int _recipient_score, DateTime _finished, bool _recip_saw_result )
	{
		lock( s_lock )
		{
			ChallengeRecord record = Data.Challenges.FirstOrDefault( c => c.Id == _challenge_id );
			if( record == null )
			{
				return;
			}
			record.RecipientScore = _recipient_score;
			record.Finished = _finished;
			record.RecipSawResult = _recip_saw_result;
			Save();
		}
	}
}
