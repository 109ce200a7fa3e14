using System;

namespace Start
{
	/// <summary>
	/// Does the engine's part at launch: builds the first scene from the game's own classes and runs the frame loop.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			Console.WriteLine("start: the engine stand-in is not in the build yet");
			return 0;
		}
	}
}
