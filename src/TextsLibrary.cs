/*
 * Provides localized strings, looked up by their English text, and a small static table of UI
 * texts. Awake keeps the first instance alive across scene loads and destroys later copies. Start
 * then runs only on that kept instance and overwrites entries of the static s_texts for the
 * Chinese build or particular platforms. LocalizeText goes through the instance only in the
 * Chinese build; otherwise it returns its argument unchanged.
 */
using UnityEngine;

[System.Serializable]
public class TextData
{
    public string english_text;
    public string trans_text;   // This is only used in authoring
    /// <summary>
    /// The string LocalizeTextMy returns when english_text matches the requested key.
    /// </summary>
    public string coded_text;
}

[System.Serializable]
public class TextsLibrary :  MonoBehaviour
{
    public TextAsset text_asset;
    public TextData[] text_data_list;

    [System.NonSerialized]
    private static GameObject s_undestroyable_instance = null;
    [System.NonSerialized]
    public static TextsLibrary s_instance = null;   

    [System.NonSerialized]
    static public string[] s_texts = new string[] {
		string.Empty,
		"Checkpoint",
        "Double Tap to Drop a Bomb",
        "Destroy bridges and buildings\nfor extra Money",
        "Tap to start",
        "Move airplane with finger",
        "Tap 'Super Cannon' button",
        "Tap 'Tail Gunner' button",
        "What a nightmare.\nBetter luck in real fight."
    };

    public virtual void Awake()
    {
        // If this object is the one already registered, it takes the else branch and simply
        // registers again.
        if (s_undestroyable_instance && s_undestroyable_instance != gameObject)
        {
            Destroy(gameObject); // Kill this script if we're not the only one
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            s_undestroyable_instance = gameObject;      
            s_instance = this;
        }
    }
    public virtual void Start()
    {
        if (s_instance == this)
        {
            if (globals.s_chinese_version)
                s_texts[1] = LocalizeTextMy("Checkpoint");

            if (globals.s_sony_xperia)
                s_texts[2] = "Press  LB  or  RB  to Drop a Bomb";
            // This check runs after the Xperia one, so on a standalone build its text wins if both
            // flags hold.
            if (PlatformUtils.IsStandalone())
                s_texts[2] = "Press Space or Left Mouse Button\nto Drop a Bomb"; // The game is now playable with the mouse on a standalone (desktop) build.
        }
    }

    static public string LocalizeText(string _english_text)
    {
        // With no live instance, or outside the Chinese build, the English text is returned as is.
        return (globals.s_chinese_version && s_instance) ?
            s_instance.LocalizeTextMy(_english_text) : _english_text;
    }

    public virtual string LocalizeTextMy(string _english_text)
    {
        // This is a linear scan where the first matching entry wins. With no match the result is
        // string.Empty, not the English text.
        for (int ix = 0; ix < text_data_list.Length; ++ix)
        {
            if (text_data_list[ix].english_text == _english_text) // Checking for key match, not value match
                return (text_data_list[ix].coded_text);
        }

        return (string.Empty);
    }
}
