using System;
using UnityEngine;

namespace Start
{
	/// <summary>
	/// Does the engine's part at launch: registers what each scene holds (Scenes.RegisterAll), loads
	/// the first scene (the boot scene, index 0) and runs the frame loop until Application.Quit() or
	/// the frame limit, the first argument (600 frames when none is given). The engine log goes to
	/// the console as it comes.
	/// </summary>
	public static class Program
	{
		private const int c_default_frame_limit = 600;

		public static int Main(string[] args)
		{
			int limit = c_default_frame_limit;
			if (args.Length > 0 && (!int.TryParse(args[0], out limit) || limit < 0))
			{
				Console.Error.WriteLine("usage: start [frame limit]");
				return 2;
			}

			Scenes.RegisterAll();
			// The launch: the first scene is loaded before the first frame (the stand-in loads it at
			// the end of a frame in which nothing is alive yet).
			Application.LoadLevel(0);
			Engine.Step();
			// The first frame of the game runs even when a component quit while the scene woke (the
			// package check in BillingCarrierBase does): a quit ends the loop after the current frame.
			int frames = 0;
			if (limit > 0)
			{
				Engine.Step();
				frames = 1 + Engine.Run(limit - 1);
			}
			Console.WriteLine("start: " + frames + " frame(s) run" + (Engine.IsQuitRequested ? ", the game quit" : ", frame limit reached"));
			return 0;
		}
	}
}
