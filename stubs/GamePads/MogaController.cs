// Stand-in for the MOGA game-pad plug-in (native binding, not rebuilt): no MOGA pad is ever connected here.
/// <summary>
/// The MOGA pad's state is read through the plug-in's native side once a frame. The machines the
/// stand-in runs on have no MOGA pad, so there is nothing to read and nothing is held.
/// </summary>
public static class MogaController
{
	public static void UpdateState()
	{
	}

	public static void ClearState()
	{
	}
}
