/*
 * Runs the end-of-game scene, which is either a victory screen or scrolling credits that return to
 * the main menu. Start resets input, pause and time scale. It then shows the victory root if
 * s_show_victory_screen is set and otherwise starts StartCredits; the flag is cleared so it
 * applies to one load only. Update ignores input for ten frames at the start and after each press.
 * A press on the victory screen starts the credits; anywhere else it loads the main menu.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GuiCredits : MonoBehaviour
{
	public float		wait_time = 30.0f;
	public GameObject	fade_in;
	public GameObject	fade_out;
	public AudioSource	music;
	[NonSerialized]
	public static bool	s_show_victory_screen;
	public float		seek_time;

	public GameObject	victory_ui_root;

	private int			m_frames_cnt = 10;

	// Use this for initialization
	public void Start()
	{
		InputMy.ClearState();
		PlatformUtils.StopActivityIndicator();

		EventScreenFade.s_enabled = true;
		Time.timeScale = 1;
		player_controller.s_paused = false;

		if (s_show_victory_screen && victory_ui_root != null)
		{
			victory_ui_root.SetActive(true);

			if (music && music.clip)
			{
				music.time = seek_time;
				music.Play ();
			}
		}
		else
			StartCoroutine(StartCredits());

		s_show_victory_screen = false;
	}

	public IEnumerator StartCredits()
	{
		if (victory_ui_root)
			victory_ui_root.SetActive(false);

		if (music && music.clip)
		{
			music.time = seek_time;
			music.Play();
		}

		gameObject.SendMessage("StartMovement", null, SendMessageOptions.DontRequireReceiver);
		if (fade_in)
			fade_in.SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
		// Fade-out starts 2.5 s before the end: with wait_time 30, the fade begins at 27.5 s and
		// the menu loads at 30 s.
		yield return new WaitForSeconds(wait_time - 2.5f);
		if (fade_out)
			fade_out.SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(2.5f);
		player_controller.s_paused = true;

		Missions.LoadMainMenu();
	}

	// Update is called once per frame
	public void Update()
	{
		if (m_frames_cnt > 0)
			--m_frames_cnt;
		else
		{
			InputMy.UpdateState();
			if (InputMy.GetPauseControllerButton() || InputMy.GetAcceptKey() || InputMy.GetCancelKey())
			{
				m_frames_cnt = 10;
				if (victory_ui_root != null && victory_ui_root.active)
					StartCoroutine(StartCredits());
				else
					Missions.LoadMainMenu();
			}
		}
	}

	public void OnClickHomeButton()
	{
		Missions.LoadMainMenu();
	}

	public void OnCloseVictoryScreen()
	{
		StartCoroutine(StartCredits());
	}
	
	public void OnBuyFullVersion()
	{
	}
}
