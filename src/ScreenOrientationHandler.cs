/*
 * Flips the screen between the two portrait orientations, or between the two landscape ones, when
 * the device is physically turned over. A persistent object polls Input.deviceOrientation every
 * fifteen frames. It switches only when a new reading has been seen on two polls in a row after a
 * different one, so a single stray reading does nothing. Polling and history tracking pause while
 * GuiMainMenu.s_wait_for_orientation_change is set.
 */
using System;
using System.Collections;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class ScreenOrientationHandler : MonoBehaviour
{
	/// <summary>
	/// Device reading from the last poll and from the one before it; both start as Portrait.
	/// </summary>
	private global::UnityEngine.DeviceOrientation prev_orientation;

	private global::UnityEngine.DeviceOrientation prev2_orientation;

	public ScreenOrientationHandler()
	{
		prev_orientation = DeviceOrientation.Portrait;
		prev2_orientation = DeviceOrientation.Portrait;
	}

	/// <summary>
	/// Survives scene loads so the polling coroutine keeps running across levels.
	/// </summary>
	public void Awake()
	{
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}

	public void Start()
	{
		StartCoroutine_Auto(CheckScreenOrientation());
	}

	public IEnumerator CheckScreenOrientation()
	{
		// Five frames pass before the first poll.
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		yield return null;
		while (true)
		{
			if (!GuiMainMenu.s_wait_for_orientation_change)
			{
				// Example: the screen is Portrait and readings go Portrait, PortraitUpsideDown,
				// PortraitUpsideDown. On the third poll prev is upside down and prev2 is Portrait,
				// so the screen flips; on the next poll prev2 equals prev and the flip is not
				// repeated.
				if (Screen.orientation == ScreenOrientation.PortraitUpsideDown && Input.deviceOrientation == DeviceOrientation.Portrait && prev_orientation == DeviceOrientation.Portrait && prev_orientation != prev2_orientation)
				{
					Screen.orientation = ScreenOrientation.Portrait;
				}
				else if (Screen.orientation == ScreenOrientation.Portrait && Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown && prev_orientation == DeviceOrientation.PortraitUpsideDown && prev_orientation != prev2_orientation)
				{
					Screen.orientation = ScreenOrientation.PortraitUpsideDown;
				}
				else if (Screen.orientation == ScreenOrientation.LandscapeRight && Input.deviceOrientation == DeviceOrientation.LandscapeLeft && prev_orientation == DeviceOrientation.LandscapeLeft && prev_orientation != prev2_orientation)
				{
					Screen.orientation = ScreenOrientation.LandscapeLeft;
				}
				else if (Screen.orientation == ScreenOrientation.LandscapeLeft && Input.deviceOrientation == DeviceOrientation.LandscapeRight && prev_orientation == DeviceOrientation.LandscapeRight && prev_orientation != prev2_orientation)
				{
					Screen.orientation = ScreenOrientation.LandscapeRight;
				}
				// History shifts only while not waiting, so readings taken during the wait are
				// never compared.
				prev2_orientation = prev_orientation;
				prev_orientation = Input.deviceOrientation;
			}
			// Fifteen frames between polls.
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
			yield return null;
		}
	}

	public new void Main()
	{
	}
}
