// Stand-in for UnityEngine.Debug and UnityException (engine not rebuilt): log lines to the console and into Engine.Log.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		Debug()
		{
		}

		public static bool isDebugBuild { get { return false; } }

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.WriteLine(line);
			Engine.Log.Add(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}

		public static void LogException(Exception exception, Object context)
		{
			LogException(exception);
		}
	}

	public class UnityException : Exception
	{
		public UnityException()
		{
		}

		public UnityException(string message) : base(message)
		{
		}
	}
}
