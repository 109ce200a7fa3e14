using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using VelvoNia.Helpers;
using VelvoNia.Objects;
using VelvoNia.Wrappers;

namespace VelvoNia
{
	/// <summary>
	/// Follows the player's social sign-in. When the account changes it loads the player's record,
	/// cloud values, scores and friends' challenges from the server; afterwards it keeps the
	/// player's record and the challenge results going back to the server. Lives on the framework
	/// object.
	/// </summary>
	public class SocialEx : MonoBehaviour
	{
		private static SocialEx s_instance = null;

		public static SocialEx Instance
		{
			get { return s_instance; }
		}

		/// <summary>
		/// True once the current account's data has been loaded.
		/// </summary>
		public bool PlayerDataPrepared = false;

		/// <summary>
		/// Set while the player is asked which of two saved progresses to keep. Signing in takes the
		/// server's values without asking, so it stays false here.
		/// </summary>
		public bool resolvingConflict = false;

		public event DataLoadedEventHandler ChallengesReloaded;

		private List<ChallengeDBO> m_challenges = new List<ChallengeDBO>();
		private string m_account = null;
		private bool m_signed_in = false;

		/// <summary>
		/// The signed-in player's league, 0 while signed out.
		/// </summary>
		public static int GetPlayerLeague()
		{
			return GlobalEx.player != null ? GlobalEx.player.League : 0;
		}

		public virtual void Awake()
		{
			s_instance = this;
		}

		public virtual void OnDestroy()
		{
			if( s_instance == this )
			{
				s_instance = null;
			}
		}

		public virtual void Update()
		{
			bool reachable = GlobalEx.IsServerReachable();
			string signed_in = GameServer.SignedInPlayerId;
			string account = GlobalEx.AccountId;
			// The account's data comes down once the server can be reached and the main menu is up
			// (the game takes reloaded values there: Missions.CloudPrefsReloaded selects on it).
			if( account != m_account && reachable && Missions.IsMainMenuLoaded() )
			{
				OnAccountChanged( account, !string.IsNullOrEmpty( signed_in ) );
			}

			PlayerDBO player = GlobalEx.player;
			if( player != null )
			{
				if( !player.Saved )
				{
					PlayerPrefs.SetFloat( PlayerXPKey( player.ID ), player.XP );
					PlayerPrefs.Save();
					player.Saved = true;
				}
				if( !player.Uploaded && reachable )
				{
					GameServer.SavePlayer( player.ID, player.Name, player.XP );
					player.Uploaded = true;
				}
			}

			if( reachable )
			{
				SendChallengeResults();
			}
		}

		/// <summary>
		/// The friends' challenges not played yet in the event (an empty id for survival).
		/// </summary>
		public List<ChallengeDBO> GetEventChallenges( string _event_id )
		{
			string event_id = _event_id ?? string.Empty;
			List<ChallengeDBO> result = new List<ChallengeDBO>();
			foreach( ChallengeDBO challenge in m_challenges )
			{
				if( ( challenge.EventId ?? string.Empty ) == event_id && !challenge.RecipSawResult )
				{
					result.Add( challenge );
				}
			}
			return result;
		}

		/// <summary>
		/// Reports the progress (percent) of an achievement to the player's account under its
		/// platform id (an achievement without one is not on the platform).
		/// </summary>
		public void OnAchievementEarned( string _platform_id, string _facebook_id, string _short_name, string _text, int _percent )
		{
			if( !string.IsNullOrEmpty( _platform_id ) )
			{
				GameServer.ReportAchievement( GlobalEx.AccountId, _platform_id, _percent );
			}
		}

		/// <summary>
		/// Loads the friends' challenges sent to the player again.
		/// </summary>
		public void ReloadChallenges()
		{
			m_challenges = new List<ChallengeDBO>();
			List<ChallengeDBO> active = new List<ChallengeDBO>();
			foreach( GameServer.ChallengeRecord record in GameServer.GetChallenges( m_account ) )
			{
				ChallengeDBO challenge = new ChallengeDBO();
				challenge.ID = record.Id;
				challenge.EventId = record.EventId ?? string.Empty;
				challenge.SenderScore = record.SenderScore;
				challenge.SenderPlayerInfo = new PlayerInfoDBO { Name = record.SenderName };
				challenge.RecipientScore = record.RecipientScore;
				challenge.RecipSawResult = record.RecipSawResult;
				challenge.Finished = record.Finished.HasValue ? record.Finished.Value : DateTime.MinValue;
				m_challenges.Add( challenge );
				if( !record.Finished.HasValue )
				{
					active.Add( challenge );
				}
			}
			ChallengeManager.SetActiveChallenges( active );

			if( ChallengesReloaded != null )
			{
				ChallengesReloaded();
			}
		}

		private void OnAccountChanged( string _account, bool _signed_in )
		{
			bool was_signed_in = m_signed_in;
			m_account = _account;
			m_signed_in = _signed_in;
			PlayerDataPrepared = false;

			if( _signed_in )
			{
				GameServer.PlayerRecord record = GameServer.GetPlayer( _account );
				PlayerDBO player = new PlayerDBO();
				player.ID = _account;
				player.Name = record != null ? record.Name : _account;
				player.XP = record != null ? record.XP : 0f;
				player.League = record != null ? record.League : 0;
				player.Saved = true;
				player.Uploaded = true;
				// XP saved on this device but not sent yet is kept when it is higher.
				float device_xp = PlayerPrefs.GetFloat( PlayerXPKey( _account ), player.XP );
				if( device_xp > player.XP )
				{
					player.XP = device_xp;
					player.Uploaded = false;
				}
				GlobalEx.player = player;
				GlobalEx.socialWrapper = new SocialWrapper( _account );
			}
			else
			{
				GlobalEx.player = null;
				GlobalEx.socialWrapper = null;
			}

			// A sign-in takes the account's saved progress; a sign-out (or the first start signed
			// out) keeps the device's and hands it to the device's account.
			CloudPrefsWrapper.SyncWithServer( _account, _signed_in );
			ScorePrefs.SyncWithServer( _account );
			ReloadChallenges();

			if( EventManager.Instance != null && ( _signed_in || was_signed_in ) )
			{
				EventManager.Instance.DownloadEvents();
			}
			PlayerDataPrepared = true;
		}

		/// <summary>
		/// Challenges whose result the player has seen go back to the server and leave the active
		/// list.
		/// </summary>
		private void SendChallengeResults()
		{
			List<ChallengeDBO> active = ChallengeManager.ActiveChallenges;
			bool sent = false;
			for( int i = active.Count - 1; i >= 0; i-- )
			{
				ChallengeDBO challenge = active[i];
				if( challenge.RecipSawResult )
				{
					GameServer.SaveChallengeResult( challenge.ID, challenge.RecipientScore, challenge.Finished, challenge.RecipSawResult );
					sent = true;
				}
			}
			if( sent )
			{
				ReloadChallenges();
			}
		}

		private static string PlayerXPKey( string _account )
		{
			return "VelvoNia.player_xp." + _account;
		}
	}
}
