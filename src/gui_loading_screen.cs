using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The loading screen that Missions.LoadMissionByID opens: it clears what the menu or the last
/// level left in the statics, then loads the scene of the prepared mission (Missions.s_mission_id,
/// s_mission_part) while showing the mission's loading picture. Its music goes on into the level
/// until the plane selection fades it out (gui_pause_menu).
/// </summary>
[Serializable]
public class gui_loading_screen : MonoBehaviour
{
	/// <summary>
	/// Loading music; kept across the load.
	/// </summary>
	public GameObject music;
	/// <summary>
	/// Shown when the mission has no loading picture of its own.
	/// </summary>
	public Texture default_texture;

	[NonSerialized]
	public static GameObject s_music_go;

	private Texture m_texture;
	private AsyncOperation m_async;

	public virtual void Awake()
	{
		globals.s_inside_loading_level = true;
		globals.s_level_loading_time = Time.realtimeSinceStartup;
		Time.timeScale = 1;

		// Music of an earlier load that was not faded out yet.
		if (s_music_go && s_music_go != music)
			Destroy(s_music_go);
		s_music_go = null;
		if (music)
		{
			music.transform.parent = null;
			DontDestroyOnLoad(music);
			s_music_go = music;
			AudioSource music_audio = music.audio;
			if (music_audio)
			{
				music_audio.ignoreListenerVolume = true;
				music_audio.volume *= gui_settings.GetMusicVolume();
				if (!music_audio.isPlaying)
					music_audio.Play();
			}
		}

		MissionInfo mission_info = Missions.GetMissionInfo(Missions.s_mission_id);
		if (mission_info != null && !string.IsNullOrEmpty(mission_info.loading_screen_name) && mission_info.loading_screen_name.Trim() != string.Empty)
			m_texture = GUIMy.LoadGUITexture(mission_info.loading_screen_name);
		if (!m_texture)
			m_texture = default_texture;
	}

	public virtual IEnumerator Start()
	{
		// Nothing of the menu or the last level is alive any more.
		GuiEmptyScene.ClearLevelStaticData();
		Resources.UnloadUnusedAssets();
		GC.Collect();
		// One frame with the screen up before the load starts.
		yield return null;

		m_async = Application.LoadLevelAsync(GetMissionSceneName());
		yield return m_async;
	}

	/// <summary>
	/// The part's own scene if there is one, else the mission's scene, as Missions.LoadMissionByID
	/// chose.
	/// </summary>
	public static string GetMissionSceneName()
	{
		MissionInfo mission_info = Missions.GetMissionInfo(Missions.s_mission_id);
		string scene_name = mission_info.scene_filename_part + "_Part_" + Missions.s_mission_part;
		if (!Application.CanStreamedLevelBeLoaded(scene_name))
			scene_name = mission_info.scene_filename;
		return scene_name;
	}

	public virtual void OnGUI()
	{
		GUIMy.BoxColored(new Rect(0, 0, Screen.width, Screen.height), Color.black);
		if (m_texture)
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), m_texture, ScaleMode.ScaleAndCrop, false);
		globals.ShadowText(PlatformUtils.GuiRect(50, 400, 220, 50), "Loading", new Color(1, 1, 1, 1));
	}
}
