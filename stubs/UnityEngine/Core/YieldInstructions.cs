// Stand-in for UnityEngine.YieldInstruction, WaitForSeconds, WaitForEndOfFrame, WaitForFixedUpdate and AsyncOperation.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}

	// Resumes the coroutine once this much scaled time has passed (at the earliest the next frame).
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_seconds;

		public WaitForSeconds(float seconds)
		{
			m_seconds = seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class WaitForFixedUpdate : YieldInstruction
	{
	}

	// A level load or an unload that is done at the end of the frame it was asked in.
	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;

		public bool isDone { get { return m_done; } }
	}
}
