using System;
using System.Collections.Generic;
using UnityEngine;
using VelvoNia.Helpers;

namespace VelvoNia.Objects
{
	/// <summary>
	/// The events that the server offers, with this player's state of each (seen, played). The
	/// list is downloaded when the manager starts, when the account changes, and after a lost
	/// connection comes back once the last download is an hour old (or none succeeded);
	/// EventsReloaded tells whether it changed. Whether an event is running by its dates is left
	/// to the screens that show it. Lives on the framework object.
	/// </summary>
	public class EventManager : MonoBehaviour
	{
		private static EventManager s_instance = null;

		public static EventManager Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// Raised after each download; true when the list or an event in it changed.
		/// </summary>
		public static event Action<bool> EventsReloaded;

		/// <summary>
		/// The events the server marks as running.
		/// </summary>
		public static List<EventDBO> EventsToShow = new List<EventDBO>();

		/// <summary>
		/// Events the server no longer runs that this player took part in: their final ranks are
		/// still to be looked at.
		/// </summary>
		public static List<EventDBO> old_list = new List<EventDBO>();

		public static DateTime m_last_download_date = DateTime.MinValue;

		/// <summary>
		/// Tester switch: download only the events the server marks as running.
		/// </summary>
		public static bool s_tester_load_only_active_events = false;

		private static readonly TimeSpan s_reload_after = TimeSpan.FromHours( 1 );

		public bool EventsPrepared = false;

		private List<EventDBO> m_events = new List<EventDBO>();

		public static void SetTesterLoadOnlyActiveEvents( bool _only_active )
		{
			s_tester_load_only_active_events = _only_active;
		}

		/// <summary>
		/// Asks the server for every event, with this player's state of each.
		/// </summary>
		public static void GetAllEvents( Action<List<EventDBO>> _callback )
		{
			if( !GlobalEx.IsServerReachable() )
			{
				// The request fails: nothing comes back.
				return;
			}
			List<EventDBO> events = LoadFromServer();
			if( _callback != null )
			{
				_callback( events );
			}
		}

		/// <summary>
		/// An event's name in the device's language. A name may be plain text, or a JSON object of
		/// texts by the language's name (such as "English"); the English one stands in for a missing
		/// language, and the text itself when neither is there.
		/// </summary>
		public static string GetLocalizedEventName( string _name )
		{
			return Localize( _name );
		}

		public static string GetLocalizedEventDescription( string _description )
		{
			return Localize( _description );
		}

		public virtual void Awake()
		{
			s_instance = this;
		}

		public virtual void Start()
		{
			ConnectionChecker.InternetReconnected += OnInternetReconnect;
			DownloadEvents();
		}

		public virtual void OnDestroy()
		{
			ConnectionChecker.InternetReconnected -= OnInternetReconnect;
			if( s_instance == this )
			{
				s_instance = null;
			}
		}

		public void OnInternetReconnect()
		{
			if( !EventsPrepared || DateTime.UtcNow - m_last_download_date >= s_reload_after )
			{
				DownloadEvents();
			}
		}

		public void DownloadEvents()
		{
			if( !GlobalEx.IsServerReachable() )
			{
				return;
			}
			List<EventDBO> events = LoadFromServer();
			bool changed = !SameEvents( m_events, events );
			m_events = events;

			List<EventDBO> to_show = new List<EventDBO>();
			List<EventDBO> old = new List<EventDBO>();
			foreach( EventDBO item in events )
			{
				if( item.Active )
				{
					to_show.Add( item );
				}
				else if( item.Participate )
				{
					old.Add( item );
				}
			}
			EventsToShow = to_show;
			old_list = old;
			m_last_download_date = DateTime.UtcNow;
			EventsPrepared = true;

			if( EventsReloaded != null )
			{
				EventsReloaded( changed );
			}
		}

		public EventDBO GetEvent( string _event_id )
		{
			foreach( EventDBO item in m_events )
			{
				if( item.ID == _event_id )
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Asks the event's leaderboard which place the score takes there; without network nothing
		/// comes back.
		/// </summary>
		public void GetScorePosition( int _score, string _event_id, Action<int> _callback )
		{
			if( GlobalEx.IsServerReachable() && _callback != null )
			{
				_callback( GameServer.GetScorePosition( _event_id, _score ) );
			}
		}

		/// <summary>
		/// A board's scores (a score type's name or an event id), best first, as names and scores;
		/// without network nothing comes back.
		/// </summary>
		public void GetLeaderboard( string _board, Action<List<KeyValuePair<string, int>>> _callback )
		{
			if( !GlobalEx.IsServerReachable() )
			{
				return;
			}
			List<KeyValuePair<string, int>> entries = new List<KeyValuePair<string, int>>();
			foreach( GameServer.ScoreEntry entry in GameServer.GetLeaderboard( _board ) )
			{
				entries.Add( new KeyValuePair<string, int>( entry.Name, entry.Score ) );
			}
			if( _callback != null )
			{
				_callback( entries );
			}
		}

		public void SetEventAsPlayed( string _event_id )
		{
			if( GlobalEx.IsServerReachable() )
			{
				GameServer.SetEventPlayed( GlobalEx.AccountId, _event_id );
			}
			EventDBO item = GetEvent( _event_id );
			if( item != null )
			{
				item.played = true;
				item.Participate = true;
				item.IsNew = false;
			}
			// The menu shows the events that the events list made from its own copies of the
			// records.
			AchievementEx[] shown = Achievements.s_events_achievements;
			for( int i = 0; shown != null && i < shown.Length; i++ )
			{
				if( shown[i].GetIdentifier() == _event_id )
				{
					shown[i].played = true;
					shown[i].SetParticipating( true );
				}
			}
		}

		public void SetEventAsOld( string _event_id )
		{
			if( GlobalEx.IsServerReachable() )
			{
				GameServer.SetEventSeen( GlobalEx.AccountId, _event_id );
			}
			EventDBO item = GetEvent( _event_id );
			if( item != null )
			{
				item.IsNew = false;
			}
		}

		private static List<EventDBO> LoadFromServer()
		{
			string account = GlobalEx.AccountId;
			List<EventDBO> events = new List<EventDBO>();
			foreach( GameServer.EventRecord record in GameServer.GetEvents( s_tester_load_only_active_events ) )
			{
				GameServer.EventState state = GameServer.GetEventState( account, record.ID );
				EventDBO item = new EventDBO();
				item.ID = record.ID;
				item.Name = record.Name;
				item.Description = record.Description;
				item.MinVersion = record.MinVersion;
				item.Airplane = record.Airplane;
				item.Weapon = record.Weapon;
				item.Enemy = record.Enemy;
				item.Flags = record.Flags;
				item.Goals = record.Goals;
				item.Missions = record.Missions;
				item.Prizes = record.Prizes;
				item.Settings = record.Settings;
				item.Active = record.Active;
				item.survival = record.Survival;
				item.ValidFrom = record.ValidFrom;
				item.ValidTo = record.ValidTo;
				item.IsNew = !state.Seen;
				item.played = state.Played;
				item.Participate = state.Played;
				events.Add( item );
			}
			return events;
		}

		private static bool SameEvents( List<EventDBO> _a, List<EventDBO> _b )
		{
			if( _a.Count != _b.Count )
			{
				return false;
			}
			for( int i = 0; i < _a.Count; i++ )
			{
				EventDBO x = _a[i];
				EventDBO y = _b[i];
				if( x.ID != y.ID || x.Name != y.Name || x.Description != y.Description || x.MinVersion != y.MinVersion ||
					x.Airplane != y.Airplane || x.Weapon != y.Weapon || x.Enemy != y.Enemy || x.Flags != y.Flags ||
					x.Goals != y.Goals || x.Missions != y.Missions || x.Prizes != y.Prizes || x.Settings != y.Settings ||
					x.Active != y.Active || x.survival != y.survival || x.ValidFrom != y.ValidFrom || x.ValidTo != y.ValidTo )
				{
					return false;
				}
			}
			return true;
		}

		private static string Localize( string _text )
		{
			Dictionary<string, object> texts = LanvoraJSON.dictionaryFromJson( _text );
			if( texts == null || texts.Count == 0 )
			{
				return _text;
			}
			object value;
			if( texts.TryGetValue( Application.systemLanguage.ToString(), out value ) || texts.TryGetValue( "English", out value ) )
			{
				return value == null ? _text : value.ToString();
			}
			return _text;
		}
	}
}
