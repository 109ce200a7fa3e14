using UnityEngine;

namespace VelvoNia.Wrappers
{
	/// <summary>
	/// The counts of waiting notices by kind, kept on the device (PlayerPrefs), so they outlive a
	/// restart.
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
			PlayerPrefs.SetInt( PrefsKey( _type ), _count );
		}
	}
}
