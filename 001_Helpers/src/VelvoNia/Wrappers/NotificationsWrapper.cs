using System;
using UnityEngine;
using VelvoNia.Helpers;

namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The counts of waiting notices by kind; their sum is the app's badge. Counts are kept on the
	/// device (PlayerPrefs), so the badge outlives a restart.
	/// </summary>
	public class NotificationsWrapper
	{
		private static NotificationsWrapper s_instance;

		public static NotificationsWrapper Instance
		{
			get
			{
				if( s_instance == null )
				{
					s_instance = new NotificationsWrapper();
				}
				return s_instance;
			}
		}

		private static string PrefsKey( GameNotificationType _type )
		{
			return "Notifications." + _type.ToString();
		}

		public int GetNotificationsCount( GameNotificationType _type )
		{
			return PlayerPrefs.GetInt( PrefsKey( _type ), 0 );
		}

		public void SetNotificationsCount( GameNotificationType _type, int _count )
		{
			_count = Math.Max( 0, _count );
			if( GetNotificationsCount( _type ) == _count )
			{
				return;
			}
			PlayerPrefs.SetInt( PrefsKey( _type ), _count );
			Logger.LogInfo( "Notifications: " + _type + " = " + _count + ", badge " + GetBadgeCount() );
		}

		public int GetBadgeCount()
		{
			int sum = 0;
			foreach( GameNotificationType type in Enum.GetValues( typeof( GameNotificationType ) ) )
			{
				sum += GetNotificationsCount( type );
			}
			return sum;
		}
	}
}
