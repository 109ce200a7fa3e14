using System;
using UnityEngine;

/// <summary>
/// The main menu's tutorial: after the first mission has been started, the next visits of the menu
/// walk the player through tutorial_steps, one hint each. A step's hint shows while its page
/// (step_pages, GMP_NONE for any page) is the active one; the step is done when the player moves
/// on to another page. The step reached is saved, so the walk
/// goes on where it stopped; after the last step the tutorial is not shown again.
/// </summary>
[Serializable]
public class GuiTutorial : MonoBehaviour
{
	public GameObject[] tutorial_steps = null;
	public eGuiMenuPageType[] step_pages = null;

	private const string SHOW_KEY = "gui_tutorial_show";
	private const string STEP_KEY = "gui_tutorial_step";

	[NonSerialized]
	private static bool s_show = false;
	[NonSerialized]
	private static int s_step = 0;

	// The step whose hint is up, -1 for none.
	private int m_shown_step = -1;

	public static void LoadState()
	{
		s_show = PlayerPrefs.GetInt(SHOW_KEY, 0) == 1;
		s_step = PlayerPrefs.GetInt(STEP_KEY, 0);
	}

	/// <summary>
	/// Asks for the tutorial on the next menu visits, from its first step.
	/// </summary>
	public static void SaveShowNextTime()
	{
		s_show = true;
		s_step = 0;
		PlayerPrefs.SetInt(SHOW_KEY, 1);
		PlayerPrefs.SetInt(STEP_KEY, 0);
	}

	private static void SaveState()
	{
		PlayerPrefs.SetInt(SHOW_KEY, s_show ? 1 : 0);
		PlayerPrefs.SetInt(STEP_KEY, s_step);
	}

	/// <summary>
	/// True while a hint is up.
	/// </summary>
	public virtual bool IsTutorialActive()
	{
		return m_shown_step != -1 && gameObject.activeInHierarchy;
	}

	public virtual void Awake()
	{
		HideAllSteps();
	}

	public virtual void Update()
	{
		int step = -1;
		if (s_show && tutorial_steps != null && s_step < tutorial_steps.Length && !GuiBillingDialog.IsActive())
		{
			eGuiMenuPageType page = (step_pages != null && s_step < step_pages.Length) ? step_pages[s_step] : eGuiMenuPageType.GMP_NONE;
			if (page == eGuiMenuPageType.GMP_NONE || page == GuiMenuPage.s_active_page_type)
				step = s_step;
		}

		if (step == m_shown_step)
			return;
		// The hint went away because the player left its page: that step is done.
		if (m_shown_step != -1 && m_shown_step == s_step && s_show && !GuiBillingDialog.IsActive())
		{
			NextStep();
			step = -1;
		}
		ShowStep(step);
	}

	private void NextStep()
	{
		s_step++;
		if (tutorial_steps == null || s_step >= tutorial_steps.Length)
			s_show = false;
		SaveState();
	}

	private void ShowStep(int _step)
	{
		HideAllSteps();
		m_shown_step = _step;
		if (_step != -1 && tutorial_steps[_step])
			tutorial_steps[_step].SetActive(true);
	}

	private void HideAllSteps()
	{
		if (tutorial_steps == null)
			return;
		for (int i = 0; i < tutorial_steps.Length; i++)
			if (tutorial_steps[i])
				tutorial_steps[i].SetActive(false);
	}
}
