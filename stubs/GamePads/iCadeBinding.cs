// Stand-in for the iCade game-pad plug-in (native binding, not rebuilt): no iCade is ever connected here.
/// <summary>
/// The iCade arcade stick reports its stick and buttons through the plug-in's native side. The
/// machines the stand-in runs on have no iCade, so the stick stays centred and no button is down.
/// </summary>
public static class iCadeBinding
{
	public struct iCadeState
	{
		public bool JoystickUp;
		public bool JoystickDown;
		public bool JoystickLeft;
		public bool JoystickRight;
	}

	public static iCadeState state;

	/// <summary>
	/// Starts or stops listening for the pad: with no pad connected, nothing is held either way.
	/// </summary>
	public static void setActive( bool _active )
	{
		ClearState();
	}

	/// <summary>
	/// Reads the pad's state for this frame: with no pad connected, nothing is held.
	/// </summary>
	public static void updateState()
	{
		state = new iCadeState();
	}

	public static void ClearState()
	{
		state = new iCadeState();
	}

	/// <summary>
	/// Whether a pad button went down this frame: never, with no pad connected.
	/// </summary>
	public static bool IsDownAnyButton()
	{
		return false;
	}
}
