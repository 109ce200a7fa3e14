using UnityEngine;
using VelvoNia.Objects;
using VelvoNia.Wrappers;

namespace VelvoNia
{
	/// <summary>
	/// The framework's shared state: the game's version, the two-player switch, the signed-in
	/// player's record and the platform's social UI (both null while signed out).
	/// </summary>
	public static class GlobalEx
	{
		/// <summary>
		/// The game's version, as the app reports it.
		/// </summary>
		public static string gameVersion
		{
			get { return Application.version; }
		}

		public static bool s_coop = false;

		/// <summary>
		/// The signed-in player, or null while signed out.
		/// </summary>
		public static PlayerDBO player = null;

		/// <summary>
		/// The platform's achievements and leaderboards UI, or null while signed out.
		/// </summary>
		public static SocialWrapper socialWrapper = null;

		/// <summary>
		/// The account that cloud values and scores go to: the signed-in player's, or while signed
		/// out this device's own one.
		/// </summary>
		public static string AccountId
		{
			get
			{
				string signed_in = GameServer.SignedInPlayerId;
				return string.IsNullOrEmpty( signed_in ) ? "device:" + PlatformUtils.GetDeviceID() : signed_in;
			}
		}

		/// <summary>
		/// Whether the device has a network to reach the game's server. Without one, what goes to the
		/// server waits and nothing new comes down.
		/// </summary>
		public static bool IsServerReachable()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		public static bool HasFacebook()
		{
			return Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer;
		}

		public static bool HasGameCenter()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
		}
	}
}
