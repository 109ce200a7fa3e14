// Stand-in for the game server's events table: not rebuilt.
using System;
using System.Collections.Generic;
using System.Linq;

public static partial class GameServer
{
	/// <summary>
	/// An event as stored. Goals and Prizes are JSON reward lists, Settings a JSON object,
	/// Missions and Flags comma-separated names; Active is the server's flag that the event is
	/// running.
	/// </summary>
	public class EventRecord
	{
		public string ID { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public string MinVersion { get; set; }
		public string Airplane { get; set; }
		public string Weapon { get; set; }
		public string Enemy { get; set; }
		public string Flags { get; set; }
		public string Goals { get; set; }
		public string Missions { get; set; }
		public string Prizes { get; set; }
		public string Settings { get; set; }
		public bool Active { get; set; }
		public bool Survival { get; set; }
		public DateTime ValidFrom { get; set; }
		public DateTime ValidTo { get; set; }

		public EventRecord Copy()
		{
			return (EventRecord)MemberwiseClone();
		}
	}

	/// <summary>
	/// One account's state of one event.
	/// </summary>
	public class EventState
	{
		public bool Seen { get; set; }
		public bool Played { get; set; }
	}

	/// <summary>
	/// Stand-in only: stores an event, replacing one with the same ID.
	/// </summary>
	public static void StoreEvent( EventRecord _event )
	{
		if( _event == null || string.IsNullOrEmpty( _event.ID ) )
		{
			throw new ArgumentException( "an event with an ID is needed", "_event" );
		}
		lock( s_lock )
		{
			Data.Events.RemoveAll( e => e.ID == _event.ID );
			Data.Events.Add( _event.Copy() );
			Save();
		}
	}

	/// <summary>
	/// Copies of the stored events in the order they were stored; with _only_active those whose
	/// Active flag is set.
	/// </summary>
	public static List<EventRecord> GetEvents( bool _only_active )
	{
		lock( s_lock )
		{
			return Data.Events.Where( e => !_only_active || e.Active ).Select( e => e.Copy() ).ToList();
		}
	}

	public static EventState GetEventState( string _account, string _event_id )
	{
		lock( s_lock )
		{
			Dictionary<string, EventState> row;
			EventState state;
			if( _account != null && Data.EventStates.TryGetValue( _account, out row ) && row.TryGetValue( _event_id, out state ) )
			{
				return new EventState { Seen = state.Seen, Played = state.Played };
			}
			return new EventState();
		}
	}

	public static void SetEventSeen( string _account, string _event_id )
	{
		lock( s_lock )
		{
			StateOf( _account, _event_id ).Seen = true;
			Save();
		}
	}

	public static void SetEventPlayed( string _account, string _event_id )
	{
		lock( s_lock )
		{
			EventState state = StateOf( _account, _event_id );
			state.Seen = true;
			state.Played = true;
			Save();
		}
	}

	private static EventState StateOf( string _account, string _event_id )
	{
		Dictionary<string, EventState> row = Row( Data.EventStates, _account );
		EventState state;
		if( !row.TryGetValue( _event_id, out state ) )
		{
			state = new EventState();
			row[_event_id] = state;
		}
		return state;
	}
}
