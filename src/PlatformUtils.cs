using System.Collections;
using UnityEngine;
using VelvoNia.Helpers;

/// <summary>
/// What the game asks of the device: platform, screen, GUI placement, and the touch that steers
/// the plane. Everything is read from the engine (Application, Screen, Input).
///
/// Touches: the first finger that comes down (and is not on a weapon button) steers; a weapon
/// button locks its finger (LockFingerId) so that it does not steer until it slides off the
/// button. Call UpdateTouches once a frame before asking about touches.
/// </summary>
public static class PlatformUtils
{
	/// <summary>
	/// A second touch this soon (seconds) after the first one began is a double tap.
	/// </summary>
	public const float DoubleTapTime = 0.3f;

	/// <summary>
	/// The portrait GUI layout is drawn in a 320x480 frame; the wide pictures in an 854x480 one.
	/// </summary>
	public const float GuiWidth = 320f;
	public const float GuiHeight = 480f;
	public const float GuiWideWidth = 854f;

	/// <summary>
	/// Whether the device has a pen (then the mouse-like pen presses are not taken as mouse clicks).
	/// </summary>
	public static bool s_has_spen = false;

	private static int s_touch_finger_id = -1;
	private static int s_locked_finger_id = -1;
	private static int s_last_began_finger_id = -1;
	private static bool s_last_began_locked = false;
	private static Vector2 s_moving_touch_pos = Vector2.zero;
	private static Vector2 s_began_touch_pos = Vector2.zero;
	private static bool s_touch_began = false;
	private static bool s_touch_began_from_weapon_button = false;
	private static bool s_touch_double_tap = false;
	private static bool s_touch_second_tap = false;
	private static float s_last_tap_time = -1000f;

	private static bool s_secondary_touch_pad_visible = false;
	private static bool s_wide_gui = false;
	private static float s_gui_offset_y = 0f;

	private const string DeviceIdPrefsKey = "PlatformUtils.device_id";

	// ---------------------------------------------------------------------------------------
	// Platform

	public static bool IsAndroid()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public static bool IsiPad()
	{
		// An iOS device with a screen nearer 4:3 than the phones' 3:2 and wider is a tablet.
		return Application.platform == RuntimePlatform.IPhonePlayer && LongSide() / ShortSide() < 1.45f;
	}

	public static bool IsIPhone()
	{
		return Application.platform == RuntimePlatform.IPhonePlayer && !IsiPad();
	}

	/// <summary>
	/// A desktop build (or the editor) played with keyboard, mouse or a pad.
	/// </summary>
	public static bool IsStandalone()
	{
		switch( Application.platform )
		{
			case RuntimePlatform.WindowsPlayer:
			case RuntimePlatform.WindowsEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.LinuxPlayer:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// Phones and tablets may be turned between portrait and landscape; a desktop window may not.
	/// </summary>
	public static bool IsPortraitLandscapeChangeAllowed()
	{
		return !IsStandalone();
	}

	public static string GetPackageName()
	{
		return Application.bundleIdentifier;
	}

	/// <summary>
	/// This device's id: made once and kept in PlayerPrefs.
	/// </summary>
	public static string GetDeviceID()
	{
		string id = PlayerPrefs.GetString( DeviceIdPrefsKey, string.Empty );
		if( string.IsNullOrEmpty( id ) )
		{
			id = GuidMaker.GetUniqueID();
			PlayerPrefs.SetString( DeviceIdPrefsKey, id );
			PlayerPrefs.Save();
		}
		return id;
	}

	/// <summary>
	/// Lets the device dim and sleep as it is set to, or keeps the screen on while playing.
	/// </summary>
	public static void EnableScreenSaver( bool _enable )
	{
		Screen.sleepTimeout = _enable ? SleepTimeout.SystemSetting : SleepTimeout.NeverSleep;
	}

	/// <summary>
	/// Opens this app's page of the device's settings (Android only).
	/// </summary>
	public static void OpenAndroidSettingsPage()
	{
		if( IsAndroid() )
		{
			Application.OpenURL( "package:" + GetPackageName() );
		}
	}

	/// <summary>
	/// The engine shows no activity indicator here, so there is none to stop.
	/// </summary>
	public static void StopActivityIndicator()
	{
	}

	public static T GetComponentInParentMy<T>( Transform _transform ) where T : Component
	{
		for( Transform t = _transform; t != null; t = t.parent )
		{
			T component = t.GetComponent<T>();
			if( component != null )
			{
				return component;
			}
		}
		return null;
	}

	// ---------------------------------------------------------------------------------------
	// Screen and GUI

	public static int GetScreenWidth()
	{
		return Screen.width;
	}

	public static int GetScreenHeight()
	{
		return Screen.height;
	}

	public static int GetScreenDPI()
	{
		return (int)Screen.dpi;
	}

	public static bool IsLandscape()
	{
		return Screen.width > Screen.height;
	}

	/// <summary>
	/// Reads the screen's size and orientation again, after a change.
	/// </summary>
	public static void InitByResolutionAndOrientation()
	{
		s_gui_offset_y = 0f;
	}

	public static void SetWideGui( bool _wide )
	{
		s_wide_gui = _wide;
	}

	/// <summary>
	/// Moves everything GuiRect places down by this many pixels (0 for none).
	/// </summary>
	public static void SetGuiOffsetY( float _offset_y )
	{
		s_gui_offset_y = _offset_y;
	}

	/// <summary>
	/// A rectangle of the 320x480 GUI layout on the screen. The layout keeps its proportions and is
	/// centred; in wide mode it takes the horizontal scale of the 854x480 frame instead.
	/// </summary>
	public static Rect GuiRect( float _x, float _y, float _w, float _h )
	{
		float scale_x;
		float scale_y;
		float x0;
		float y0;
		if( s_wide_gui )
		{
			scale_x = Screen.width / GuiWideWidth;
			scale_y = Screen.height / GuiHeight;
			x0 = ( Screen.width - GuiWidth * scale_x ) * 0.5f;
			y0 = 0f;
		}
		else
		{
			float scale = Mathf.Min( Screen.width / GuiWidth, Screen.height / GuiHeight );
			scale_x = scale;
			scale_y = scale;
			x0 = ( Screen.width - GuiWidth * scale ) * 0.5f;
			y0 = ( Screen.height - GuiHeight * scale ) * 0.5f;
		}
		return new Rect( x0 + _x * scale_x, y0 + _y * scale_y + s_gui_offset_y, _w * scale_x, _h * scale_y );
	}

	/// <summary>
	/// As GuiRect, but the y position is taken over the whole screen height (so a button at the
	/// bottom of the layout sits at the bottom of a tall screen).
	/// </summary>
	public static Rect GuiRectFullY( float _x, float _y, float _w, float _h )
	{
		Rect rect = GuiRect( _x, _y, _w, _h );
		rect.y = _y * Screen.height / GuiHeight + s_gui_offset_y;
		return rect;
	}

	/// <summary>
	/// A rectangle of the 854x480 wide frame stretched over the whole screen.
	/// </summary>
	public static Rect GuiRectWide( float _x, float _y, float _w, float _h )
	{
		float scale_x = Screen.width / GuiWideWidth;
		float scale_y = Screen.height / GuiHeight;
		return new Rect( _x * scale_x, _y * scale_y, _w * scale_x, _h * scale_y );
	}

	public static Rect GuiRectFull()
	{
		return new Rect( 0, 0, Screen.width, Screen.height );
	}

	// ---------------------------------------------------------------------------------------
	// Touch

	public static void InitTouch()
	{
		TouchInternalReset();
		s_last_tap_time = -1000f;
		// Until a finger steers, the touch stays where the player starts steering (player_controller).
		s_moving_touch_pos = new Vector2(GetScreenWidth() * 0.5f, GetScreenHeight() * 0.2f);
	}

	/// <summary>
	/// Forgets every finger: none steers or is locked until a new touch begins.
	/// </summary>
	public static void TouchInternalReset()
	{
		s_touch_finger_id = -1;
		s_locked_finger_id = -1;
		s_last_began_finger_id = -1;
		s_last_began_locked = false;
		s_touch_began = false;
		s_touch_began_from_weapon_button = false;
		s_touch_double_tap = false;
		s_touch_second_tap = false;
	}

	/// <summary>
	/// Reads this frame's touches: which finger steers, what began, ended, or was tapped twice.
	/// </summary>
	public static void UpdateTouches()
	{
		s_touch_began = false;
		s_touch_began_from_weapon_button = false;
		s_touch_double_tap = false;
		s_touch_second_tap = false;

		bool steering_found = false;
		bool locked_found = false;
		int count = Input.touchCount;
		for( int i = 0; i < count; i++ )
		{
			Touch touch = Input.GetTouch( i );
			int id = touch.fingerId;
			switch( touch.phase )
			{
				case TouchPhase.Began:
					s_last_began_finger_id = id;
					s_last_began_locked = id == s_locked_finger_id;
					if( s_last_began_locked )
					{
						break;
					}
					if( s_touch_finger_id == -1 || s_touch_finger_id == id )
					{
						s_touch_finger_id = id;
						s_began_touch_pos = touch.position;
						s_moving_touch_pos = touch.position;
						s_touch_began = true;
						if( Time.time - s_last_tap_time < DoubleTapTime )
						{
							s_touch_double_tap = true;
						}
						s_last_tap_time = Time.time;
					}
					else
					{
						s_touch_second_tap = true;
					}
					break;

				case TouchPhase.Moved:
					// A finger that pressed a weapon button and slides off it takes over steering.
					if( id == s_locked_finger_id && s_touch_finger_id == -1 )
					{
						s_locked_finger_id = -1;
						s_touch_finger_id = id;
						s_moving_touch_pos = touch.position;
						s_touch_began_from_weapon_button = true;
					}
					break;

				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					if( id == s_touch_finger_id )
					{
						s_touch_finger_id = -1;
					}
					if( id == s_locked_finger_id )
					{
						s_locked_finger_id = -1;
					}
					continue;
			}
			if( id == s_touch_finger_id )
			{
				steering_found = true;
			}
			if( id == s_locked_finger_id )
			{
				locked_found = true;
			}
		}

		// A finger that is gone without an end (the touches were reset) no longer counts.
		if( !steering_found )
		{
			s_touch_finger_id = -1;
		}
		if( !locked_found )
		{
			s_locked_finger_id = -1;
		}
		UpdateMovingTouch();
	}

	/// <summary>
	/// Takes the steering finger's position from this frame's touches.
	/// </summary>
	public static void UpdateMovingTouch()
	{
		if( s_touch_finger_id == -1 )
		{
			return;
		}
		int count = Input.touchCount;
		for( int i = 0; i < count; i++ )
		{
			Touch touch = Input.GetTouch( i );
			if( touch.fingerId == s_touch_finger_id )
			{
				s_moving_touch_pos = touch.position;
				return;
			}
		}
	}

	/// <summary>
	/// The finger that touched a weapon button (the one that began this frame, else the last one
	/// that began) stops steering and is locked until it lifts or slides off.
	/// </summary>
	public static void LockFingerId()
	{
		int id = s_last_began_finger_id;
		int count = Input.touchCount;
		for( int i = 0; i < count; i++ )
		{
			Touch touch = Input.GetTouch( i );
			if( touch.phase == TouchPhase.Began )
			{
				id = touch.fingerId;
				break;
			}
		}
		if( id == -1 )
		{
			return;
		}
		s_locked_finger_id = id;
		if( id == s_last_began_finger_id )
		{
			s_last_began_locked = true;
		}
		if( id == s_touch_finger_id )
		{
			s_touch_finger_id = -1;
			s_touch_began = false;
			s_touch_double_tap = false;
		}
	}

	/// <summary>
	/// The next touch cannot complete a double tap with the ones before.
	/// </summary>
	public static void ClearDoubleTapTimer()
	{
		s_last_tap_time = -1000f;
		s_touch_double_tap = false;
	}

	public static int GetTouchFingerId()
	{
		return s_touch_finger_id;
	}

	public static int GetLockedFingerId()
	{
		return s_locked_finger_id;
	}

	public static Vector2 GetMovingTouchPos()
	{
		return s_moving_touch_pos;
	}

	public static Vector2 GetBeganTouchPos()
	{
		return s_began_touch_pos;
	}

	public static bool GetTouchBegan()
	{
		return s_touch_began;
	}

	public static bool GetTouchBeganFromWeaponButton()
	{
		return s_touch_began_from_weapon_button;
	}

	/// <summary>
	/// Whether the touch that began last is on a weapon button.
	/// </summary>
	public static bool GetTouchLocked()
	{
		return s_last_began_locked;
	}

	public static bool GetTouchDoubleTap()
	{
		return s_touch_double_tap;
	}

	public static bool GetTouchSecondTap()
	{
		return s_touch_second_tap;
	}

	/// <summary>
	/// The device's tilt, turned to the screen's orientation (x to the right, y up the screen).
	/// False where the device has no accelerometer (desktops).
	/// </summary>
	public static bool GetAccelerationInput( ref Vector3 _acceleration )
	{
		if( IsStandalone() )
		{
			return false;
		}
		Vector3 acc = Input.acceleration;
		switch( Screen.orientation )
		{
			case ScreenOrientation.LandscapeLeft:
				_acceleration = new Vector3( -acc.y, acc.x, acc.z );
				break;
			case ScreenOrientation.LandscapeRight:
				_acceleration = new Vector3( acc.y, -acc.x, acc.z );
				break;
			case ScreenOrientation.PortraitUpsideDown:
				_acceleration = new Vector3( -acc.x, -acc.y, acc.z );
				break;
			default:
				_acceleration = acc;
				break;
		}
		return true;
	}

	// ---------------------------------------------------------------------------------------
	// The second touch pad of phones that have one (slid-out game pads)

	/// <summary>
	/// Looks for a second touch pad. The devices the engine runs on here have none.
	/// </summary>
	public static IEnumerator CheckSecondaryTouchPad()
	{
		s_secondary_touch_pad_visible = false;
		yield break;
	}

	public static bool IsSecondaryTouchPadVisible()
	{
		return s_secondary_touch_pad_visible;
	}

	/// <summary>
	/// The second pad's left-stick direction (x, z); false and nothing set without a pad.
	/// </summary>
	public static bool GetSecondaryTouchJoypadLeft( ref Vector3 _direction )
	{
		return s_secondary_touch_pad_visible;
	}

	private static float LongSide()
	{
		return Mathf.Max( Screen.width, Screen.height );
	}

	private static float ShortSide()
	{
		return Mathf.Max( 1, Mathf.Min( Screen.width, Screen.height ) );
	}
}
