// Stand-in for UnityEngine.Debug and UnityException (engine not rebuilt): log lines to the console and into Engine.Log.
using System;

namespace UnityEngine
{
	public sealed class Debug
	{
		Debug()
		{
		}

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString());
			Console.WriteLine(line);
			Engine.Log.Add(line);
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }

		public static void LogException(Exception exception)
		{
			Write("Exception: ", exception);
		}
	}

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message)
		{
		}
	}
}
