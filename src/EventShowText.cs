/*
 * Responds to the OnRunEvent message by asking the player controller singleton to show an info
 * text, unless disabled or set to none.
 */
using UnityEngine;

[System.Serializable]
public class EventShowText : MonoBehaviour
{
    public TextID show_info_text_id;

    public EventShowText()
    {
        show_info_text_id = TextID.TEXT_NONE;
    }

    public virtual void OnRunEvent()
    {
        if (!enabled) return;
        if (show_info_text_id != TextID.TEXT_NONE) player_controller.s_instance.ShowInfoText(show_info_text_id);
    }

    public virtual void Main() { }
}
