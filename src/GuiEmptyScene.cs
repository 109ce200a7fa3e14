using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Leaves the current level or menu through an empty scene: once nothing of the old scene is
/// alive, the game's static data is cleared and the unused assets are freed, and then the wanted
/// level is loaded. A black screen covers the wait.
/// </summary>
[Serializable]
public class GuiEmptyScene : MonoBehaviour
{
	/// <summary>
	/// The empty scene; it holds nothing. The start registers it under this name.
	/// </summary>
	[NonSerialized]
	public static string s_empty_scene_name = "Empty_Scene";

	[NonSerialized]
	private static GuiEmptyScene s_instance;

	private string m_level_name;
	private int m_level_ix = -1;

	public static void LoadEmptySceneThenLevel(string _level_name)
	{
		Begin(_level_name, -1);
	}

	/// <summary>
	/// The same by build index.
	/// </summary>
	public static void LoadEmptySceneThenLevel(int _level_ix)
	{
		Begin(null, _level_ix);
	}

	private static void Begin(string _level_name, int _level_ix)
	{
		// One trip at a time; a second request while one is running is dropped.
		if (s_instance)
			return;
		globals.s_inside_loading_level = true;
		globals.s_level_loading_time = Time.realtimeSinceStartup;
		GameObject go = new GameObject("GuiEmptyScene");
		DontDestroyOnLoad(go);
		s_instance = (GuiEmptyScene)go.AddComponent(typeof(GuiEmptyScene));
		s_instance.m_level_name = _level_name;
		s_instance.m_level_ix = _level_ix;
		Application.LoadLevel(s_empty_scene_name);
	}

	public virtual IEnumerator Start()
	{
		// Waits until the empty scene is in (a few frames at most).
		for (int i = 0; i < 10 && (Application.isLoadingLevel || Application.loadedLevelName != s_empty_scene_name); i++)
			yield return null;

		// Loading music that no plane selection faded out does not follow into the next scene.
		if (gui_loading_screen.s_music_go)
			Destroy(gui_loading_screen.s_music_go);
		gui_loading_screen.s_music_go = null;
		ClearLevelStaticData();
		Resources.UnloadUnusedAssets();
		GC.Collect();
		yield return null;

		if (m_level_ix >= 0)
			Application.LoadLevel(m_level_ix);
		else
			Application.LoadLevel(m_level_name);
		// Keeps covering the screen until the level has replaced the empty scene; a level without
		// globals ends the load here.
		for (int i = 0; i < 10 && Application.isLoadingLevel; i++)
			yield return null;
		yield return null;
		globals.LevelLoaded();
		Destroy(gameObject);
	}

	public virtual void OnDestroy()
	{
		if (s_instance == this)
			s_instance = null;
	}

	public virtual void OnGUI()
	{
		GUIMy.BoxColored(new Rect(0, 0, Screen.width, Screen.height), Color.black);
	}

	/// <summary>
	/// Clears every static that points into a level or the menu, so the next one starts clean.
	/// Call it when neither the old scene nor the new one is alive (the empty scene, the loading
	/// screen).
	/// </summary>
	public static void ClearLevelStaticData()
	{
		BulletsManager.DeactivateBulletsOnLevelExit();

		// menu
		GuiMainMenu.ClearStaticData();
		GuiEvents.ClearStaticData();
		GuiAchievements.ClearStaticData();

		// level
		AnimationSceneRoot.ClearStaticData();
		QualityManager.ClearStaticData();
		WindZonesManager.ClearStaticData();
		CoronaParticler.ClearStaticData();
		DecalSet.ClearStaticData();
		EnemyManager.ClearStaticData();
		ai_controller_spline.ClearStaticData();
		BonusManager.ClearStaticData();
		GameplaySurvival.ClearStaticData();
		destroyable.ClearStaticData();
		DestroyableSimple.ClearStaticData();
		ExplosionBase.ClearStaticData();
		ParticleManager.ClearStaticData();

		// persistent player data and its sets
		GuiHud.ClearStaticData();
		PlayerSpecialWeapon.ClearStaticData();
		TailGunnerController.ClearStaticData();
		BulletSet.ClearStaticData();
		BulletsManager.ClearStaticData();
		WeaponSetList.ClearStaticData();
		ExplosionSetList.ClearStaticData();
		SoundManagerLanvora.ClearStaticData();
	}
}
