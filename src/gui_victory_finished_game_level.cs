/*
 * Shows a slideshow of end-of-game screens that cross-fades to the next texture after each 4.2
 * second wait, then offers buttons that return to the main menu or reload the checkpoint at the
 * saved difficulty. Awake turns player preferences and platform checks into flags, swaps in
 * landscape textures, and starts ChangeTextureIxCR when there is more than one texture. The
 * coroutine and OnGUI share m_texture_ix, m_prev_texture_ix and m_fade_in: the coroutine advances
 * the index and lowers the fade, and OnGUI draws both slides with matching alphas. Buttons only
 * set m_load_main_menu or m_load_next_level, and the level load happens on a later OnGUI pass.
 */
using System;
using System.Collections;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class gui_victory_finished_game_level : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture[] screen_textures;
	/// <summary>
	/// Static, so it keeps its value across scene loads; gui_victory_level sets it to false before
	/// loading this scene, and when true this screen skips the unlock notice and shows only the
	/// Rate and Back buttons.
	/// </summary>
	[System.NonSerialized]
	public static bool s_from_main_menu;

	/// <summary>
	/// Index of the slide drawn on top; ChangeTextureIxCR advances it and OnGUI reads it.
	/// </summary>
	private int m_texture_ix;
	/// <summary>
	/// Stays -1 until the first change, so OnGUI draws no outgoing slide for the first screen.
	/// </summary>
	private int m_prev_texture_ix = -1;
	private bool m_load_main_menu;
	private bool m_load_next_level;
	/// <summary>
	/// Alpha of the outgoing slide; it drops from 1 to 0 at 2 per second, so each cross-fade lasts
	/// about half a second.
	/// </summary>
	private float m_fade_in = 1.0f;
	private GUIMy m_gui_my;
	/// <summary>
	/// True hides the rating button; Awake sets it when the app was already rated, there is no
	/// network or the platform is standalone.
	/// </summary>
	private bool m_rate_this_app_done = false;
	/// <summary>
	/// False shows the one-time survival unlock notice; the finished_game_was_shown preference
	/// keeps it true on later visits.
	/// </summary>
	private bool m_was_shown = false;

	virtual public void Awake()
	{
		globals.LevelLoaded();
		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;

		Time.timeScale = 1;
		float music_volume = 1.0f;
		if (PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");

		if (PlayerPrefs.HasKey("rate_this_app_done") ||
			Application.internetReachability == NetworkReachability.NotReachable ||
			PlatformUtils.IsStandalone()
			)
			m_rate_this_app_done = true;

		// Starting from the demo flag means the unlock notice never appears in the demo build.
		m_was_shown = globals.s_apple_demo;
		if (PlayerPrefs.HasKey("finished_game_was_shown"))
			m_was_shown = true;

		// Each texture is replaced by the one GUIMy.LoadGUITexture returns for the same name, and
		// the original is kept when nothing comes back; assets that are no longer referenced are
		// then unloaded.
		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			for (int i = 0; i < screen_textures.Length; i++)
			{
				Texture tex_lscape = GUIMy.LoadGUITexture(screen_textures[i].name);
				if (tex_lscape)
					screen_textures[i] = tex_lscape;
			}
			Resources.UnloadUnusedAssets();
		}

		GameObject go_music = GameObject.Find("Music");
		AudioSource comp_audio = go_music ? go_music.audio : null;
		if (comp_audio)
		{
			comp_audio.ignoreListenerVolume = true;
			// The track's own volume is scaled rather than overwritten; for example 0.8 with a
			// saved setting of 0.5 gives 0.4.
			comp_audio.volume *= music_volume;
			comp_audio.minDistance = 20000;	// keep max in um, max volume for min distance
			comp_audio.maxDistance = 20000;
		}

		// With a single texture no coroutine runs, so the slide never changes.
		if (screen_textures.Length > 1)
		{
			if (globals.s_credits_in_mainmenu && s_from_main_menu)	// dont show first screen with BTnH
				m_texture_ix++;
			StartCoroutine_Auto(ChangeTextureIxCR());
		}

		GUIMy.ShowCursor();
		if (PlatformUtils.IsLandscape())
		{
			PlatformUtils.SetWideGui(true);
			
			// Initial focus is set only when the rating button will be drawn.
			if (!m_rate_this_app_done)
				m_gui_my.InitFocus(1);
		}
	}
	
	/// <summary>
	/// Runs until the object is destroyed. After each wait it moves to the next slide and wraps to
	/// 0, or to 1 when the first screen is skipped, then counts m_fade_in down. With 3 textures and
	/// no skip the order is 0, 1, 2, 0.
	/// </summary>
	virtual public IEnumerator ChangeTextureIxCR()
	{
		while (true)
		{
			yield return new WaitForSeconds(4.2f);

			m_prev_texture_ix = m_texture_ix;
			m_texture_ix++;
			if (m_texture_ix >= screen_textures.Length)
			{
				if (globals.s_credits_in_mainmenu && s_from_main_menu)	// dont show first screen with BTnH
					m_texture_ix = 1;
				else
					m_texture_ix = 0;
			}
			
			m_fade_in = 1.0f;
			while (m_fade_in > 0)
			{
				m_fade_in -= 2.0f * Time.deltaTime;
				yield return null;
			}
			// The last decrement can leave the value below zero, so it is clamped.
			m_fade_in = 0;
		}
	}

	virtual public void OnGUI()
	{
		GUI.skin = mySkin;

		// HACK_PS3 without this line label is always rendered with alpha 0.5 if rendered after texture
		GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");	
		
		// The outgoing slide is drawn first at alpha m_fade_in and the new one over it at 1 -
		// m_fade_in, which gives the cross-fade. In portrait, slides 0 and 1 are stretched and the
		// rest are scaled and cropped.
		if (m_prev_texture_ix != -1)
		{
			GUI.color = new Color(1,1,1,m_fade_in);
			if (PlatformUtils.IsLandscape())
			{
				GUIMy.Rectangle(PlatformUtils.GuiRectWide(-4, -3, 860, 486));
				GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), screen_textures[m_prev_texture_ix], ScaleMode.StretchToFill, false);  // 480x272 fit 854/480
			}
			else
				GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_prev_texture_ix], m_prev_texture_ix <= 1 ? ScaleMode.StretchToFill : ScaleMode.ScaleAndCrop, false);
			GUI.color = new Color(1,1,1,1 - m_fade_in);
		}
		
		if (PlatformUtils.IsLandscape())
		{
			GUIMy.Rectangle(PlatformUtils.GuiRectWide(-4, -3, 860, 486));
			GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), screen_textures[m_texture_ix], ScaleMode.StretchToFill, false);  // 480x272 fit 854/480
		}
		else
			GUI.DrawTexture(PlatformUtils.GuiRectFull(), screen_textures[m_texture_ix], m_texture_ix <= 1 ? ScaleMode.StretchToFill : ScaleMode.ScaleAndCrop, false);

		GUI.color = new Color(1,1,1,1);

		// Clicking only sets the flag, so the load runs on the next OnGUI call.
		if (m_load_main_menu)
		{
			if (!s_from_main_menu)	// was here from victory screen
				gui_main_menu.s_game_over = true;
			globals.LoadLevelMy(1, false);
		}
		else if (m_load_next_level)
		{
			// Difficulty comes from the preference keyed by "difficulty" plus the game-mode
			// suffix, with a default of 0, and it is set before the checkpoint reloads.
			globals.s_difficulty = PlayerPrefs.GetInt("difficulty" + globals.GetGMSufix(), 0);
			globals.LoadCheckpointAndLevel();
		}
		else if (!m_was_shown && !s_from_main_menu)
		{
			GUI.Box(PlatformUtils.GuiRect(17, 137, 286, 206), string.Empty, new GUIStyle("box_2_dark"));	// double to get darker
			GUI.Box(PlatformUtils.GuiRect(17, 137, 286, 206), string.Empty, new GUIStyle("box_2_dark"));
			GUI.Label(PlatformUtils.GuiRect(50, 150, 220, 70), "Survival mode\nunlocked");
			// The OK button or the cancel key dismisses the notice and saves it, so the notice
			// does not appear again.
			if (m_gui_my.ButtonAccept(PlatformUtils.GuiRect(100, 270, 120, 50), "OK") || m_gui_my.GetCancelKeyDown())
			{
				PlayerPrefs.SetInt("finished_game_was_shown", 1);
				m_was_shown = true;
			}
			GUIMy.RenderCursor();
		}
		else
		{
			// From the main menu only Rate and Back are offered. Otherwise the choices are Rate,
			// Continue on higher difficulty and Return to Main Menu.
			if ((globals.s_credits_in_mainmenu || globals.s_apple_demo) && s_from_main_menu)
			{
				m_gui_my.BeginKeys();
				// From the main menu, the rating button also needs s_mission_unlocked_ix to be
				// above 4.
				if (!m_rate_this_app_done && !globals.s_apple_demo && gui_main_menu.s_mission_unlocked_ix > 4)	// at least first episode 
					if (m_gui_my.Button(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(60, 395, 200, 40) : PlatformUtils.GuiRectFullY(60, 395, 200, 40), "Rate this app", "button_small"))
						RateThisApp();
				if (m_gui_my.Button(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(60, 435, 200, 40) : PlatformUtils.GuiRectFullY(60, 435, 200, 40), "Back", "button_small"))
					m_load_main_menu = true;
				m_gui_my.EndKeys();
			}
			else
			{
				m_gui_my.BeginKeys();
				if (!m_rate_this_app_done && !globals.s_apple_demo)
					if (m_gui_my.Button(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(-40, 370, 400, 40) : PlatformUtils.GuiRectFullY(10, 370, 300, 40), "Rate this app", "button_small"))
						RateThisApp();
				if (m_gui_my.Button(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(-40, 405, 400, 40) : PlatformUtils.GuiRectFullY(10, 405, 300, 40), "Continue on higher difficulty", "button_small"))
					m_load_next_level = true;
				if (m_gui_my.Button(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(-40, 440, 400, 40) : PlatformUtils.GuiRectFullY(10, 440, 300, 40), "Return to Main Menu", "button_small"))
					m_load_main_menu = true;
				m_gui_my.EndKeys();
			}
			GUIMy.RenderCursor();
		}
	}
	
	/// <summary>
	/// Rating is marked done both in memory and in preferences, so the button goes away at once and
	/// on later visits. The store page then opens, with the link chosen by whether the device is an
	/// iPad.
	/// </summary>
	virtual public void RateThisApp()
	{
		m_rate_this_app_done = true;
		PlayerPrefs.SetInt("rate_this_app_done", 1);
		if (PlatformUtils.IsiPad())
			Application.OpenURL("http://itunes.apple.com/us/app/example-app/id000000000?mt=8");
		else
			Application.OpenURL("http://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?id=000000000&onlyLatestVersion=false&type=Purple+Software");
	}
}
