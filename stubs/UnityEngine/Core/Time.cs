// Stand-in for UnityEngine.Time (engine not rebuilt): a fixed frame length, scaled and unscaled clocks, fixed steps.
using System;

namespace UnityEngine
{
	public sealed class Time
	{
		static float s_delta;
		static float s_unscaled_delta;
		static float s_time;
		static float s_unscaled_time;
		static float s_time_scale = 1f;
		static float s_fixed_delta = 0.02f;
		static float s_fixed_time;
		static float s_level_load_time;
		static int s_frame_count;
		static bool s_in_fixed;

		Time()
		{
		}

		internal static void Reset()
		{
			s_delta = 0f;
			s_unscaled_delta = 0f;
			s_time = 0f;
			s_unscaled_time = 0f;
			s_time_scale = 1f;
			s_fixed_delta = 0.02f;
			s_fixed_time = 0f;
			s_level_load_time = 0f;
			s_frame_count = 0;
			s_in_fixed = false;
		}

		internal static void BeginFrame()
		{
			s_frame_count++;
			s_unscaled_delta = StandInSettings.DeltaTime;
			s_delta = s_unscaled_delta * s_time_scale;
			s_time += s_delta;
			s_unscaled_time += s_unscaled_delta;
		}

		// How many fixed steps bring the fixed clock up to the frame's time (at most a third of a second's worth).
		internal static int FixedStepsDue()
		{
			int steps = 0;
			int max_steps = Math.Max(1, (int)Math.Ceiling(0.3333333f / s_fixed_delta));
			while (s_fixed_time + s_fixed_delta <= s_time + 1e-5f)
			{
				s_fixed_time += s_fixed_delta;
				steps++;
				if (steps >= max_steps)
				{
					s_fixed_time = s_time;
					break;
				}
			}
			s_fixed_time -= steps * s_fixed_delta;
			return steps;
		}

		internal static void BeginFixedStep()
		{
			s_fixed_time += s_fixed_delta;
			s_in_fixed = true;
		}

		internal static void EndFixedStep()
		{
			s_in_fixed = false;
		}

		internal static void OnLevelLoaded()
		{
			s_level_load_time = s_time;
		}

		// Inside FixedUpdate, deltaTime is the fixed step and time the fixed clock, as in the engine.
		public static float deltaTime { get { return s_in_fixed ? s_fixed_delta : s_delta; } }
		public static float time { get { return s_in_fixed ? s_fixed_time : s_time; } }
		public static float unscaledDeltaTime { get { return s_unscaled_delta; } }
		public static int frameCount { get { return s_frame_count; } }
		public static float timeSinceLevelLoad { get { return s_time - s_level_load_time; } }

		// The frames' unscaled time: the loop runs as fast as it can, each frame counting as one frame length.
		public static float realtimeSinceStartup { get { return s_unscaled_time; } }

		public static float timeScale
		{
			get { return s_time_scale; }
			set { s_time_scale = Math.Max(0f, value); }
		}

		public static float fixedDeltaTime
		{
			get { return s_fixed_delta; }
			set { s_fixed_delta = Math.Max(0.0001f, value); }
		}
	}
}
