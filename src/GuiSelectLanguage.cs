using System;
using UnityEngine;

/// <summary>
/// The language page (GMP_LANGUAGE_SELECTION): switches the game's texts between English and
/// Chinese, the two languages of TextsLibrary (globals.s_chinese_version), and keeps the choice.
/// The main menu refreshes its pages when it is shown again after a change (s_language_changed).
/// </summary>
[Serializable]
public class GuiSelectLanguage : MonoBehaviour
{
	[NonSerialized]
	public static bool s_language_changed = false;

	public UIToggle english_toggle = null;
	public UIToggle chinese_toggle = null;

	private const string LANGUAGE_KEY = "language_chinese";

	public virtual void Awake()
	{
		LoadLanguage();
	}

	/// <summary>
	/// Applies the saved choice; without one the language stays as it is.
	/// </summary>
	public static void LoadLanguage()
	{
		if (PlayerPrefs.HasKey(LANGUAGE_KEY))
			ApplyLanguage(PlayerPrefs.GetInt(LANGUAGE_KEY, 0) == 1);
	}

	public virtual void OnMenuPageActivated()
	{
		UpdateGui();
	}

	public virtual void UpdateGui()
	{
		if (english_toggle)
			english_toggle.value = !globals.s_chinese_version;
		if (chinese_toggle)
			chinese_toggle.value = globals.s_chinese_version;
	}

	public virtual void OnSelectEnglish()
	{
		SelectLanguage(false);
	}

	public virtual void OnSelectChinese()
	{
		SelectLanguage(true);
	}

	public virtual void SelectLanguage(bool _chinese)
	{
		if (_chinese != globals.s_chinese_version)
		{
			ApplyLanguage(_chinese);
			s_language_changed = true;
			// NGUI labels with a key take the new texts at once.
			if (GuiMainMenu.s_instance)
				GuiMainMenu.s_instance.gameObject.BroadcastMessage("OnLocalize", null, SendMessageOptions.DontRequireReceiver);
		}
		PlayerPrefs.SetInt(LANGUAGE_KEY, _chinese ? 1 : 0);
		UpdateGui();
	}

	private static void ApplyLanguage(bool _chinese)
	{
		globals.s_chinese_version = _chinese;
		// TextsLibrary translates its checkpoint text once at start; it follows the switch here.
		if (TextsLibrary.s_texts != null && TextsLibrary.s_texts.Length > 1)
			TextsLibrary.s_texts[1] = (_chinese && TextsLibrary.s_instance) ? TextsLibrary.s_instance.LocalizeTextMy("Checkpoint") : "Checkpoint";
	}
}
