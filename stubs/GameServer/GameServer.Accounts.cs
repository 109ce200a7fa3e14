// Stand-in for the game server's accounts and social sign-in: not rebuilt.
using System;

public static partial class GameServer
{
	public class PlayerRecord
	{
		public string Id { get; set; }
		public string Name { get; set; }
		public float XP { get; set; }
		public int League { get; set; }

		public PlayerRecord Copy()
		{
			return (PlayerRecord)MemberwiseClone();
		}
	}

	private static string s_signed_in_id;

	/// <summary>
	/// The account signed in through the social network, or null when signed out.
	/// </summary>
	public static string SignedInPlayerId
	{
		get
		{
			lock( s_lock )
			{
				return s_signed_in_id;
			}
		}
	}

	/// <summary>
	/// Stand-in only: the player signs in with this account (created if new).
	/// </summary>
	public static void SignIn( string _player_id, string _name )
	{
		if( string.IsNullOrEmpty( _player_id ) )
		{
			throw new ArgumentException( "a player id is needed", "_player_id" );
		}
		lock( s_lock )
		{
			PlayerRecord record;
			if( !Data.Players.TryGetValue( _player_id, out record ) )
			{
				record = new PlayerRecord { Id = _player_id, Name = _name ?? _player_id };
				Data.Players[_player_id] = record;
				Save();
			}
			s_signed_in_id = _player_id;
		}
	}

	/// <summary>
	/// Stand-in only: the player signs out.
	/// </summary>
	public static void SignOut()
	{
		lock( s_lock )
		{
			s_signed_in_id = null;
		}
	}

	/// <summary>
	/// A copy of the account's record, or null when there is none.
	/// </summary>
	public static PlayerRecord GetPlayer( string _player_id )
	{
		lock( s_lock )
		{
			PlayerRecord record;
			if( _player_id != null && Data.Players.TryGetValue( _player_id, out record ) )
			{
				return record.Copy();
			}
			return null;
		}
	}

	/// <summary>
	/// Stores the player's name and XP; the league stays as the server has it.
	/// </summary>
	public static void SavePlayer( string _player_id, string _name, float _xp )
	{
		lock( s_lock )
		{
			PlayerRecord record;
			if( !Data.Players.TryGetValue( _player_id, out record ) )
			{
				record = new PlayerRecord { Id = _player_id };
				Data.Players[_player_id] = record;
			}
			if( _name != null )
			{
				record.Name = _name;
			}
			record.XP = _xp;
			Save();
		}
	}
}
