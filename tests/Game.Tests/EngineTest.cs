using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>
	/// Base of the tests that run the engine stand-in: a fresh engine and an empty data folder each test.
	/// </summary>
	public abstract class EngineTest : IDisposable
	{
		protected EngineTest()
		{
			StandInSettings.DataDir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(StandInSettings.DataDir);
			Engine.Reset();
			// The same numbers each run, whatever ran before.
			UnityEngine.Random.seed = 1;
		}

		public virtual void Dispose()
		{
			Engine.Reset();
			try
			{
				Directory.Delete(StandInSettings.DataDir, true);
			}
			catch (IOException)
			{
			}
		}

		protected static void Frames(int n)
		{
			for (int i = 0; i < n; i++)
			{
				Engine.Step();
			}
		}
	}
}
