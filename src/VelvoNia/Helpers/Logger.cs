using System;
using UnityEngine;

namespace VelvoNia.Helpers
{
	/// <summary>
	/// The framework's log: info lines and caught exceptions go to the engine's log.
	/// </summary>
	public static class Logger
	{
		public static void LogInfo( object _message )
		{
			Debug.Log( _message );
		}

		public static void LogException( Exception _exception )
		{
			Debug.LogException( _exception );
		}
	}
}
