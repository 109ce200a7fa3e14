/*
 * Shows the mission-complete screen: a background, the mission name, mode and difficulty, this
 * run's score, kill percentage and coins next to the last highest scores, and a Continue button.
 * Awake sets the music volume from preferences, picks an enemy texture array by s_stast_type_name,
 * swaps in a landscape background and reads the saved total score. The s_last_highest_* statics
 * fill the comparison column and are overwritten only by Start in debug mode. Continue, or any
 * iCade button, sets m_load_next_level. On the next OnGUI pass the screen then either reloads the
 * checkpoint or, when s_show_full_version_info is true, loads the last scene in the build.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class gui_victory_level : MonoBehaviour
{
	public GUISkin mySkin;
	public Texture gui_victory_texture;
	public Texture new_icon_texture;

	public Color color_last_total_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color color_mission_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color color_kill_percentage = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color color_highest_score = new Color(1.0f, 1.0f, 1.0f, 1.0f);

	public Texture[] enemy_textures;
	public Texture[] enemy_textures_siberia;
	public Texture[] enemy_textures_egypt;
	public Texture[] enemy_textures_sea;
	public Texture[] enemy_textures_normandy;
	[System.NonSerialized]
	public static bool s_show_full_version_info = false;
	[System.NonSerialized]
	public static int s_last_highest_total_score = 0;
	[System.NonSerialized]
	public static int s_last_highest_mission_score = 0;
	[System.NonSerialized]
	public static int s_last_highest_kill_percentage = 0;
	/// <summary>
	/// Awake compares this against four names to choose the enemy texture array; any other value
	/// falls back to enemy_textures.
	/// </summary>
	[System.NonSerialized]
	public static string s_stast_type_name = "normandia";
	
	private bool m_load_next_level;
	private Texture[] m_enemy_textures;
	private GUIMy m_gui_my;
	private int m_total_score;
	/// <summary>
	/// Column layout in 320-wide GUI units: left values start at x 155 and are 70 wide, and the
	/// right column runs from 255 to the 320 edge, so it is 65 wide.
	/// </summary>
	[System.NonSerialized]
	public static int m_score_1_col_x = (int)155;
	[System.NonSerialized]
	public static int m_score_1_col_w = (int)70;
	[System.NonSerialized]
	public static int m_score_2_col_x = (int)255;

	virtual public void Awake()
	{
		globals.LevelLoaded();

		m_gui_my = gameObject.AddComponent(typeof(GUIMy)) as GUIMy;
		
		float music_volume = 1.0f;
		if (PlayerPrefs.HasKey("music_volume"))
			music_volume = PlayerPrefs.GetFloat("music_volume");
		GameObject go_music = GameObject.Find("Music");
		AudioSource comp_audio = go_music ? go_music.audio : null;
		if (comp_audio)
		{
			comp_audio.ignoreListenerVolume = true;
			// Music volume is set to the saved value, or 1 when none is stored.
			comp_audio.volume = music_volume;
			comp_audio.minDistance = 20000;	// keep max in um, max volume for min distance
			comp_audio.maxDistance = 20000;
		}

		if (s_stast_type_name == "siberia")
			m_enemy_textures = enemy_textures_siberia;
		else if (s_stast_type_name == "sea")
			m_enemy_textures = enemy_textures_sea;
		else if (s_stast_type_name == "egypt")
			m_enemy_textures = enemy_textures_egypt;
		else if (s_stast_type_name == "normandia")
			m_enemy_textures = enemy_textures_normandy;
		else
			m_enemy_textures = enemy_textures;
		
		// The background is reloaded by name through GUIMy.LoadGUITexture, and the inspector
		// texture stays when nothing is returned.
		if (globals.s_chinese_version || PlatformUtils.IsLandscape())
		{
			Texture tex_lscape = GUIMy.LoadGUITexture(gui_victory_texture.name);
			if (tex_lscape)
				gui_victory_texture = tex_lscape;
		}

		// Reads the preference under the key from globals.GetTotalScoreID, with 0 when it is not
		// set.
		m_total_score = PlayerPrefs.GetInt(globals.GetTotalScoreID(), 0);
		
		GUIMy.ShowCursor();
		
		if (PlatformUtils.IsLandscape())
			PlatformUtils.SetWideGui(true);
		
		// iCade state is reset before OnGUI starts polling it for a Continue press.
		iCadeBinding.ClearState();
	}
	
	virtual public void Start()
	{
		// Debug mode writes fixed numbers, for example a total of 23000 against a last highest of
		// 20000, so the layout can be checked.
		if (globals.s_debug)
		{
			m_total_score = 23000;
			s_last_highest_total_score = 20000;
			s_last_highest_mission_score = 12000;
			s_last_highest_kill_percentage = 10;
		}
	}

	virtual public void OnGUI()
	{
		GUI.skin = mySkin;
		// The load is checked first, so the pass after Continue only loads and draws nothing.
		if (m_load_next_level && !s_show_full_version_info)
		{
			// In the Chinese build, the background is dropped and unused assets are unloaded
			// before the load.
			if (globals.s_chinese_version)
			{
				gui_victory_texture = null;
				Resources.UnloadUnusedAssets();
			}
			
			// Hack in case finished_game was load from game over and we didnt change time scale in victory
			Time.timeScale = 1;

			globals.LoadCheckpointAndLevel();
		}
		else if (s_show_full_version_info && m_load_next_level)
		{
			// The finished-game screen is told it was reached from victory, so it shows the unlock
			// notice and the continue buttons.
			gui_victory_finished_game_level.s_from_main_menu = false;
			// levelCount - 1 is the index of the last scene in the build.
			globals.LoadLevelMy(Application.levelCount - 1, false);
		}
		else
		{
			// HACK_PS3 without this line label is always rendered with alpha 0.5 if rendered after texture
			GUI.Label(PlatformUtils.GuiRect(160, 240, 20, 20), " ");	
			
			// Skipped when the texture is null, as it is after the Chinese build releases it.
			if (gui_victory_texture)
				if (PlatformUtils.IsLandscape())
					GUI.DrawTexture(PlatformUtils.GuiRectWide(0, 0, 854, 480), gui_victory_texture, ScaleMode.StretchToFill, false);  // 480x272 fit 854/480
				else
					GUI.DrawTexture(PlatformUtils.GuiRectFull(), gui_victory_texture, ScaleMode.StretchToFill, false);
			
			// Read once per pass and used for both the value text and the new-record icon.
			int kill_percentage = Stats.GetLevelStats().GetKillPercentage();
			
			// black background based on score width
			GUIMy.BoxColored(PlatformUtils.GuiRect(m_score_2_col_x, 55, 320 - m_score_2_col_x, 100), color_highest_score);
			// Full-width strips at y 95 and 135 tint two score rows with the inspector colors.
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 95, 320, 20), color_mission_score);
			GUIMy.BoxColored(PlatformUtils.GuiRect(0, 135, 320, 20), color_kill_percentage);

			// Info
			globals.EmbosedText(PlatformUtils.GuiRect(0, 5, 320, 40), "Mission Completed", new Color(0.2f, 0.1f, 0.05f, 1), true);
			globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 30, 320, 30), globals.GetMissionName(), new Color(0, 0, 0, 1), false);
			// Game mode 0 is labeled Arcade, and any other value Survival.
			globals.EmbosedTextSmall(PlatformUtils.GuiRect(0, 50, 320, 30), (globals.s_game_mode != 0 ? "Survival" : "Arcade") + " - " + globals.GetDifficultyText(), new Color(0.2f, 0.1f, 0.05f, 1), false);
			
			// this mission stats
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 90, m_score_1_col_x, 30), !globals.s_endless_score_visible ? "Total Score:" : "Score:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 110, m_score_1_col_x, 30), "Mission Score:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(-10, 130, m_score_1_col_x + 10, 30), "Kill Percentage:", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT);
			// The Chinese build puts a space between the dollar sign and the colon.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(0, 150, m_score_1_col_x, 30), !globals.s_chinese_version ? "$:" : "$ :", new Color(1, 0.8f, 0, 1), eTextAlign.TA_RIGHT, false);
			
			// Shows the saved total, or globals.s_player_score when s_endless_score_visible is
			// set, to match the Total Score or Score label.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 90, m_score_1_col_w, 30), !globals.s_endless_score_visible ? m_total_score.ToString() : (globals.s_player_score).ToString(), new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 130, 70, 30), kill_percentage.ToString() + " %", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false);
			// Coins from PlayerInventory are drawn in the same gold as the $ label.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_1_col_x, 150, m_score_1_col_w, 30), PlayerInventory.GetCoins().ToString(), new Color(1, 0.8f, 0, 1), eTextAlign.TA_RIGHT, false);

			// all time stats
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x - 10 , 50, 320 - m_score_2_col_x + 20, 50), "Last\nHighest\nScore", new Color(2, 2, 2, 1), eTextAlign.TA_CENTER, false, 0.75f);
			// The right column uses 0.75 text scale and is right-aligned 5 units in from the edge.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x, 90, 320 - m_score_2_col_x - 5, 30), s_last_highest_total_score.ToString(), new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false, 0.75f);
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x, 110, 320 - m_score_2_col_x - 5, 30), s_last_highest_mission_score.ToString(), new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false, 0.75f);
			// A kill percentage above the last best then gets the icon at x 155 + 70 + 5 = 230.
			globals.ShadowTextSmall(PlatformUtils.GuiRect(m_score_2_col_x, 130, 320 - m_score_2_col_x - 5, 30), (s_last_highest_kill_percentage).ToString() + " %", new Color(2, 2, 2, 1), eTextAlign.TA_RIGHT, false, 0.75f);
				// star/icon	
			if (kill_percentage > s_last_highest_kill_percentage)
				GUI.DrawTexture(PlatformUtils.GuiRect(m_score_1_col_x + m_score_1_col_w + 5, 135, 20, 20), new_icon_texture);
			
			// iCade state is refreshed only when the controls type is 3.
			if (player_controller.s_controlls_type == 3)
				iCadeBinding.updateState();
		
			// continue
			if (m_gui_my.ButtonAccept(PlatformUtils.IsLandscape() ? PlatformUtils.GuiRect(40, 430, 240, 40) : PlatformUtils.GuiRectFullY(40, 430, 240, 40), "Continue") || iCadeBinding.IsDownAnyButton())
				m_load_next_level = true;
			
			GUIMy.RenderCursor();
		}
	}
}
