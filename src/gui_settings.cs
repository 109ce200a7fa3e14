using System;
using UnityEngine;

/// <summary>
/// Player settings (music and sound volume, controls, button layout, graphics) kept in the prefs,
/// and the music track that is playing. Sits beside the pause menu, which draws its settings page
/// through GUIPlayerSettings.
/// </summary>
[Serializable]
public class gui_settings : MonoBehaviour
{
	/// <summary>
	/// Backdrop of the pause screens; a plain white texture when none is set.
	/// </summary>
	public Texture2D white_texture;

	[NonSerialized]
	public static gui_settings s_instance;

	[NonSerialized]
	public static bool s_bomb_btn_visible = true;
	[NonSerialized]
	public static bool s_mouse_use_system = false;
	/// <summary>
	/// Index of the HUD's buttons layout (eButtonLayout).
	/// </summary>
	[NonSerialized]
	public static int s_buttons_layout = 0;
	/// <summary>
	/// 0 low (no shadows), 1 high.
	/// </summary>
	[NonSerialized]
	public static int s_graphic_quality = 1;
	[NonSerialized]
	public static float s_joypad_sensitivity = 1.0f;
	[NonSerialized]
	public static float s_keyboard_sensitivity = 1.0f;
	[NonSerialized]
	public static float s_mouse_sensitivity = 1.0f;
	[NonSerialized]
	public static float s_relative_sensitivity = 1.0f;

	[NonSerialized]
	private static bool s_loaded = false;
	[NonSerialized]
	private static float s_music_volume = 1.0f;
	[NonSerialized]
	private static float s_sound_volume = 1.0f;
	/// <summary>
	/// Tilt settings handed to player_controller; 0.35 and -0.5 are its own defaults.
	/// </summary>
	[NonSerialized]
	private static float s_controlls_sensitivity = 0.35f;
	[NonSerialized]
	private static float s_controlls_zero_pos = -0.5f;

	[NonSerialized]
	private static AudioSource s_music = null;
	/// <summary>
	/// The track's own volume before the music volume setting scales it.
	/// </summary>
	[NonSerialized]
	private static float s_original_music_volume = 1.0f;

	private static readonly eControllsType[] s_controlls_types = { eControllsType.CTRL_TOUCH, eControllsType.CTRL_RELATIVE, eControllsType.CTRL_TILT, eControllsType.CTRL_JOYPAD };
	private static readonly string[] s_controlls_names = { "Touch", "Relative", "Tilt", "Joypad" };

	public virtual void Awake()
	{
		s_instance = this;
		if (!white_texture)
			white_texture = GUIMy.GetWhiteTexture();
		LoadSettings();
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	/// <summary>
	/// Reads the stored settings again and hands them to the player and the audio.
	/// </summary>
	public virtual void AwakeInit()
	{
		s_loaded = false;
		ApplySoundVolume();
	}

	/// <summary>
	/// Reads the stored settings once (on first use, so they hold even while no instance has woken)
	/// and hands the controls to the player.
	/// </summary>
	private static void LoadSettings()
	{
		if (s_loaded)
			return;
		s_loaded = true;
		s_music_volume = Mathf.Clamp01(PlayerPrefs.GetFloat("music_volume", 1.0f));
		s_sound_volume = Mathf.Clamp01(PlayerPrefs.GetFloat("sound_volume", 1.0f));
		s_bomb_btn_visible = PlayerPrefs.GetInt("bomb_btn_visible", 1) != 0;
		s_buttons_layout = PlayerPrefs.GetInt("buttons_layout", 0);
		s_graphic_quality = PlayerPrefs.GetInt("graphic_quality", 1);
		s_controlls_sensitivity = PlayerPrefs.GetFloat("controlls_sensitivity", 0.35f);
		s_controlls_zero_pos = PlayerPrefs.GetFloat("controlls_zero_pos", -0.5f);
		if (PlayerPrefs.HasKey("controlls_type"))
			player_controller.SetControllsType(PlayerPrefs.GetInt("controlls_type"));
		player_controller.SetControllsZeroPos(s_controlls_zero_pos);
		player_controller.SetControllsSensitivity(s_controlls_sensitivity);
	}

	private static void SaveSettings()
	{
		PlayerPrefs.SetFloat("music_volume", s_music_volume);
		PlayerPrefs.SetFloat("sound_volume", s_sound_volume);
		PlayerPrefs.SetInt("bomb_btn_visible", s_bomb_btn_visible ? 1 : 0);
		PlayerPrefs.SetInt("buttons_layout", s_buttons_layout);
		PlayerPrefs.SetInt("graphic_quality", s_graphic_quality);
		PlayerPrefs.SetFloat("controlls_sensitivity", s_controlls_sensitivity);
		PlayerPrefs.SetFloat("controlls_zero_pos", s_controlls_zero_pos);
		PlayerPrefs.SetInt("controlls_type", player_controller.s_controlls_type);
		PlayerPrefs.Save();
	}

	#region music and sound

	/// <summary>
	/// Sounds follow the sound volume through the listener; the music track ignores the listener
	/// and gets its own volume times the music volume.
	/// </summary>
	public static void ApplySoundVolume()
	{
		LoadSettings();
		AudioListener.volume = s_sound_volume;
		if (s_music)
			s_music.volume = s_music_volume * s_original_music_volume;
	}

	public static AudioSource GetMusic()
	{
		return s_music;
	}

	/// <summary>
	/// Makes the track the one the settings and the music events act on; its volume is left as it
	/// is (the caller stores the original volume next).
	/// </summary>
	public static void SetMusic(AudioSource _music)
	{
		s_music = _music;
	}

	/// <summary>
	/// Seeks the track; a time past the clip's end wraps round, a negative one starts it.
	/// </summary>
	public static void SetMusicTime(float _time)
	{
		if (!s_music || !s_music.clip || s_music.clip.length <= 0)
			return;
		s_music.time = Mathf.Repeat(Mathf.Max(0, _time), s_music.clip.length);
	}

	/// <summary>
	/// Puts the track where the level has got to (camera distance from the start over the camera
	/// speed, wrapped by the clip length), then plays it at the set volumes.
	/// </summary>
	public static void ResyncMusic()
	{
		if (!s_music)
			return;
		if (s_music.clip && s_music.clip.length > 0 && camera_movement.s_camera_transform && camera_movement.s_speed > 0)
			s_music.time = Mathf.Max(0.0f, (camera_movement.s_camera_transform.position.z - player_controller.cam_start_position.z) / camera_movement.s_speed % s_music.clip.length);
		s_music.Play();
		ApplySoundVolume();
	}

	/// <summary>
	/// The music volume setting, 0 to 1.
	/// </summary>
	public static float GetMusicVolume()
	{
		LoadSettings();
		return s_music_volume;
	}

	/// <summary>
	/// Sets the volume of the playing track as a share of its own volume, for fades; the setting
	/// stays as it is.
	/// </summary>
	public static void SetMusicVolume(float _volume)
	{
		if (s_music)
			s_music.volume = _volume * s_original_music_volume;
	}

	public static float GetOriginalMusicVolume()
	{
		return s_original_music_volume;
	}

	public static void SetOriginalMusicVolume(float _volume)
	{
		s_original_music_volume = _volume;
	}

	#endregion

	#region settings page

	/// <summary>
	/// The settings page of the pause menu, drawn from its OnGUI. Changes are applied and stored at
	/// once; Back returns to the pause menu (OnLeaveSettings).
	/// </summary>
	public virtual void GUIPlayerSettings()
	{
		LoadSettings();
		GUI.Box(PlatformUtils.GuiRect(0, 77, 320, 326), string.Empty, new GUIStyle("box_2_dark"));
		globals.ShadowText(PlatformUtils.GuiRect(50, 80, 220, 50), "Settings", new Color(1, 1, 1, 1));

		bool changed = false;
		float music_volume = SettingsSlider(130, "Music", s_music_volume, 0, 1);
		if (music_volume != s_music_volume)
		{
			s_music_volume = music_volume;
			changed = true;
		}
		float sound_volume = SettingsSlider(170, "Sound", s_sound_volume, 0, 1);
		if (sound_volume != s_sound_volume)
		{
			s_sound_volume = sound_volume;
			changed = true;
		}
		float sensitivity = SettingsSlider(210, "Sensitivity", s_controlls_sensitivity, 0.1f, 0.6f);
		if (sensitivity != s_controlls_sensitivity)
		{
			s_controlls_sensitivity = sensitivity;
			player_controller.SetControllsSensitivity(s_controlls_sensitivity);
			changed = true;
		}

		bool bomb_btn_visible = GUI.Toggle(PlatformUtils.GuiRect(20, 250, 280, 30), s_bomb_btn_visible, "Bomb button");
		if (bomb_btn_visible != s_bomb_btn_visible)
		{
			s_bomb_btn_visible = bomb_btn_visible;
			changed = true;
		}

		int controlls_ix = Array.IndexOf(s_controlls_types, (eControllsType)player_controller.s_controlls_type);
		if (GUI.Button(PlatformUtils.GuiRect(20, 290, 135, 40), "Controls: " + (controlls_ix == -1 ? "Other" : s_controlls_names[controlls_ix]), new GUIStyle("button_small")))
		{
			controlls_ix = (controlls_ix + 1) % s_controlls_types.Length;
			player_controller.SetControllsType((int)s_controlls_types[controlls_ix]);
			changed = true;
		}
		if (GUI.Button(PlatformUtils.GuiRect(165, 290, 135, 40), "Buttons: " + (s_buttons_layout + 1), new GUIStyle("button_small")))
		{
			s_buttons_layout = (s_buttons_layout + 1) % 3;
			if (GuiHud.s_instance)
				GuiHud.s_instance.UpdateButtonsLayout();
			changed = true;
		}
		if (GUI.Button(PlatformUtils.GuiRect(20, 335, 135, 40), s_graphic_quality > 0 ? "Graphics: High" : "Graphics: Low", new GUIStyle("button_small")))
		{
			s_graphic_quality = s_graphic_quality > 0 ? 0 : 1;
			changed = true;
		}

		if (changed)
		{
			ApplySoundVolume();
			SaveSettings();
		}

		if (GUI.Button(PlatformUtils.GuiRect(165, 335, 135, 40), "Back", new GUIStyle("button_small")))
			gameObject.SendMessage("OnLeaveSettings", null, SendMessageOptions.DontRequireReceiver);
	}

	private float SettingsSlider(int _y, string _label, float _value, float _min, float _max)
	{
		GUIMy.Label(PlatformUtils.GuiRect(20, _y, 110, 30), _label);
		return GUI.HorizontalSlider(PlatformUtils.GuiRect(130, _y + 10, 170, 30), _value, _min, _max);
	}

	#endregion
}
