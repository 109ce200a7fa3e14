/*
 * Wraps Unity immediate-mode GUI calls for buttons, labels and boxes, with text localization and
 * content-offset adjustments when the Chinese build flag is set, plus keyboard and gamepad focus
 * navigation on devices with keys. In each GUI pass, BeginKeys resets the button counter, every
 * keyed instance Button call takes the next index and draws its "_focused" style when that index
 * equals the focus index, and EndKeys moves and clamps the focus. All key reads share the static
 * s_locked flag, which LockKeys holds for two frames after any accepted press. Static helpers load
 * GUI textures through fallback folders, lazily build a white texture and style, and track the
 * screen aspect ratio.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class GUIMy : MonoBehaviour
{
    /// <summary>
    /// Position of the focused button in this pass's call order; EndKeys clamps it to
    /// 0..m_button_ix-1.
    /// </summary>
    private int m_focus_ix;
    /// <summary>
    /// Counts keyed Button calls in the current pass, so after the pass it equals the number of
    /// focusable buttons drawn; BeginKeys resets it to 0.
    /// </summary>
    private int m_button_ix;
    /// <summary>
    /// When true, focus moves with Left/Right (A/D on standalone) instead of Up/Down (W/S).
    /// </summary>
    private bool m_is_horizontal;

    /// <summary>
    /// Static, so one accepted press on any GUIMy instance blocks key handling on all of them until
    /// LockKeys clears it.
    /// </summary>
    [NonSerialized]
    public static bool s_locked;
    /// <summary>
    /// Aspect ratio divided by 16:9; for example 1920x1200 gives 1.6 / 1.7778 = 0.9.
    /// </summary>
    [NonSerialized]
    public static float s_wide_scale = 1f;
    [NonSerialized]
    public static float s_aspect_ratio = 1.77777779f;
    [NonSerialized]
    private static Texture s_cursor_texture;
    [NonSerialized]
    private static bool s_cursor_visible;
    [NonSerialized]
    public static Texture2D s_white_texture;
    [NonSerialized]
    public static GUIStyle s_white_gui_style;

    /// <summary>
    /// True on standalone or when the Xperia flag is set; gates focus navigation and the
    /// accept/cancel key fallbacks.
    /// </summary>
    public static bool HasKeys()
    {
        return ((!globals.s_sony_xperia) ? PlatformUtils.IsStandalone() : true);
    }

    /// <summary>
    /// The lock is static and outlives this object, so a LockKeys coroutine stopped before its last
    /// step would otherwise leave it set.
    /// </summary>
    public virtual void Awake()
    {
        s_locked = false;
    }

    public virtual bool Button(Rect _rect, string _text)
    {
        return Button(_rect, _text, "button");
    }

    /// <summary>
    /// Returns true on a click, or on the accept key while this button holds focus; a click also
    /// moves focus here. Because indices come from call order, buttons must be drawn in the same
    /// order every pass.
    /// </summary>
    public virtual bool Button(Rect _rect, string _text, string style_name)
    {
        bool result = false;
        if (HasKeys() && GUI.enabled && m_button_ix == m_focus_ix)
        {
            style_name = RuntimeServices.op_Addition(style_name, "_focused");
        }

        // GUIStyle(string) copies the named skin style, so the offset changes below apply to this
        // copy only.
        GUIStyle style = new GUIStyle(style_name);
        if (globals.s_chinese_version)
        {
            _text = TextsLibrary.LocalizeText(_text);
            // An odd-length label is shifted 16 px left: a 3-character label gets x = -16, a
            // 4-character label keeps its offset.
            if (_text.Length%2 != 0)
            {
                Vector2 offsetX = style.contentOffset;
                offsetX.x = -16f;
                style.contentOffset = offsetX;
            }

            // Matches "_small" anywhere in the name, so a "button_small_focused" style is also
            // moved 4 px down.
            if (PlatformUtils.IsLandscape() && style.name.IndexOf("_small") != -1)
            {
                Vector2 offsetY = style.contentOffset;
                offsetY.y = 4f;
                style.contentOffset = offsetY;
            }
        }

        // Only enabled buttons take an index, so disabled buttons are skipped by focus navigation.
        if (HasKeys() && GUI.enabled)
        {
            bool isFocused = m_button_ix == m_focus_ix;
            result = GUI.Button(_rect, _text, style);
            if (!result)
            {
                // GetAcceptKeyDown starts the lock, so later buttons in the same pass see s_locked
                // and cannot also accept the same press.
                result = ((!isFocused) ? false : GetAcceptKeyDown());
            }
            else
            {
                m_focus_ix = m_button_ix;
            }

            m_button_ix++;
        }
        else
        {
            result = GUI.Button(_rect, _text, style);
        }

        if (globals.s_chinese_version)
        {
            Vector2 offsetX = style.contentOffset;
            offsetX.x = 0f;
            style.contentOffset = offsetX;
            Vector2 offsetY = style.contentOffset;
            offsetY.y = 0f;
            style.contentOffset = offsetY;
        }

        return result;
    }

    /// <summary>
    /// Static variant where the caller decides focus; it takes no index and reads no keys, so only
    /// pointer clicks return true.
    /// </summary>
    public static bool Button(Rect _rect, string _text, string style_name, bool _focused)
    {
        bool result = false;
        if (GUI.enabled)
        {
            if (_focused)
            {
                style_name = RuntimeServices.op_Addition(style_name, "_focused");
            }
        }

        GUIStyle style = new GUIStyle(style_name);
        if (globals.s_chinese_version)
        {
            _text = TextsLibrary.LocalizeText(_text);
            if (_text.Length%2 != 0)
            {
                Vector2 offsetX = style.contentOffset;
                offsetX.x = -16f;
                style.contentOffset = offsetX;
            }

            if (PlatformUtils.IsLandscape() && style.name.IndexOf("_small") != -1)
            {
                Vector2 offsetY = style.contentOffset;
                offsetY.y = 4f;
                style.contentOffset = offsetY;
            }
        }

        result = GUI.Button(_rect, _text, style);
        if (globals.s_chinese_version)
        {
            Vector2 offsetX = style.contentOffset;
            offsetX.x = 0f;
            style.contentOffset = offsetX;
            Vector2 offsetY = style.contentOffset;
            offsetY.y = 0f;
            style.contentOffset = offsetY;
        }

        return result;
    }

    public virtual bool ButtonAccept(Rect _rect, string _text)
    {
        return ButtonAccept(_rect, _text, "button");
    }

    /// <summary>
    /// Unlike Button, the accept key triggers this regardless of focus whenever keys are available
    /// and the GUI is enabled.
    /// </summary>
    public virtual bool ButtonAccept(Rect _rect, string _text, string style_name)
    {
        if (globals.s_chinese_version)
        {
            _text = TextsLibrary.LocalizeText(_text);
        }

        if (HasKeys())
        {
            bool result = false;
            if (globals.s_sony_xperia)
            {
                // Chinese labels longer than 3 characters use a differently offset icon style;
                // only that style's normal background texture is used, as the button icon.
                GUIStyle iconStyle =
                    new GUIStyle((!globals.s_chinese_version)
                        ? "icon_zeus_accept"
                        : ((_text.Length > 3) ? "icon_zeus_accept_offset2" : "icon_zeus_accept_offset"));
                GUIStyle buttonStyle = new GUIStyle(style_name);
                if (globals.s_chinese_version)
                {
                    Vector2 offsetX = buttonStyle.contentOffset;
                    // Labels of up to 3 characters shift 16 px left, longer ones 32 px.
                    offsetX.x = ((_text.Length <= 3) ? (-16f) : (-32f));
                    buttonStyle.contentOffset = offsetX;
                    if (PlatformUtils.IsLandscape() && buttonStyle.name.IndexOf("_small") != -1)
                    {
                        Vector2 offsetY = buttonStyle.contentOffset;
                        offsetY.y = 4f;
                        buttonStyle.contentOffset = offsetY;
                    }
                }

                result = GUI.Button(_rect, new GUIContent(_text, iconStyle.normal.background), buttonStyle);
                if (globals.s_chinese_version)
                {
                    Vector2 offsetX = buttonStyle.contentOffset;
                    offsetX.x = 0f;
                    buttonStyle.contentOffset = offsetX;
                    Vector2 offsetY = buttonStyle.contentOffset;
                    offsetY.y = 0f;
                    buttonStyle.contentOffset = offsetY;
                }
            }
            else
            {
                result = GUI.Button(_rect, _text, new GUIStyle(style_name));
            }

            if (!result && GUI.enabled)
            {
                result = GetAcceptKeyDown();
            }

            return result;
        }

        // Without keys this is a plain button, though the text is still localized above.
        return GUI.Button(_rect, _text, new GUIStyle(style_name));
    }

    public virtual bool ButtonCancel(Rect _rect, string _text)
    {
        return ButtonCancel(_rect, _text, "button");
    }

    /// <summary>
    /// Same flow as ButtonAccept, with the cancel icon, a fixed 14 px left shift for Chinese text
    /// and the cancel key as the fallback.
    /// </summary>
    public virtual bool ButtonCancel(Rect _rect, string _text, string style_name)
    {
        if (globals.s_chinese_version)
        {
            _text = TextsLibrary.LocalizeText(_text);
        }

        if (HasKeys())
        {
            bool result = false;
            if (globals.s_sony_xperia)
            {
                GUIStyle buttonStyle = new GUIStyle(style_name);
                if (globals.s_chinese_version)
                {
                    Vector2 offsetX = buttonStyle.contentOffset;
                    offsetX.x = -14f;
                    buttonStyle.contentOffset = offsetX;
                    if (PlatformUtils.IsLandscape() && buttonStyle.name.IndexOf("_small") != -1)
                    {
                        Vector2 offsetY = buttonStyle.contentOffset;
                        offsetY.y = 4f;
                        buttonStyle.contentOffset = offsetY;
                    }
                }

                GUIStyle iconStyle =
                    new GUIStyle((!globals.s_chinese_version) ? "icon_zeus_cancel" : "icon_zeus_cancel_offset");
                result = GUI.Button(_rect, new GUIContent(_text, iconStyle.normal.background), buttonStyle);
                if (globals.s_chinese_version)
                {
                    Vector2 offsetX = buttonStyle.contentOffset;
                    offsetX.x = 0f;
                    buttonStyle.contentOffset = offsetX;
                    Vector2 offsetY = buttonStyle.contentOffset;
                    offsetY.y = 0f;
                    buttonStyle.contentOffset = offsetY;
                }
            }
            else
            {
                result = GUI.Button(_rect, _text, new GUIStyle(style_name));
            }

            if (!result && GUI.enabled)
            {
                result = GetCancelKeyDown();
            }

            return result;
        }

        return GUI.Button(_rect, _text, new GUIStyle(style_name));
    }

    /// <summary>
    /// Accepts joystick button 0, Return or Space; a hit starts the two-frame lock before returning
    /// true.
    /// </summary>
    public virtual bool GetAcceptKeyDown()
    {
        bool result;
        if (s_locked)
        {
            result = false;
        }
        else if (Input.GetKeyDown("joystick button 0") || Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space))
        {
            StartCoroutine(LockKeys());
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Cancel keys are joystick button 3 and Escape, with the same locking as the accept check.
    /// </summary>
    public virtual bool GetCancelKeyDown()
    {
        bool result;
        if (s_locked)
        {
            result = false;
        }
        else if (Input.GetKeyDown("joystick button 3") || Input.GetKeyDown(KeyCode.Escape))
        {
            StartCoroutine(LockKeys());
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Same lock-guarded check for an arbitrary key, so it also blocks and is blocked by accept and
    /// cancel presses.
    /// </summary>
    public virtual bool GetKeyDown(KeyCode _key_code)
    {
        bool result;
        if (s_locked)
        {
            result = false;
        }
        else if (Input.GetKeyDown(_key_code))
        {
            StartCoroutine(LockKeys());
            result = true;
        }
        else
        {
            result = false;
        }

        return result;
    }

    /// <summary>
    /// Call before the first Button of a pass; EndKeys must follow after the last one so the clamp
    /// uses the full count.
    /// </summary>
    public virtual void BeginKeys()
    {
        m_button_ix = 0;
    }

    /// <summary>
    /// Moves focus one step back or forward; if both directions are pressed in one frame, only the
    /// back step applies.
    /// </summary>
    public virtual void EndKeys()
    {
        if (!s_locked && HasKeys())
        {
            if (
                Input.GetKeyDown((!m_is_horizontal)
                    ? KeyCode.UpArrow
                    : KeyCode.LeftArrow) ||
                (PlatformUtils.IsStandalone() &&
                 Input.GetKeyDown((!m_is_horizontal)
                     ? KeyCode.W
                     : KeyCode.A)))
            {
                m_focus_ix--;
                StartCoroutine(LockKeys());
            }
            else if (
                Input.GetKeyDown((!m_is_horizontal)
                    ? KeyCode.DownArrow
                    : KeyCode.RightArrow) ||
                (PlatformUtils.IsStandalone() &&
                 Input.GetKeyDown((!m_is_horizontal)
                     ? KeyCode.S
                     : KeyCode.D)))
            {
                m_focus_ix++;
                StartCoroutine(LockKeys());
            }

            // Runs every pass, even without a key press, so focus stays valid when fewer buttons
            // are drawn. With 4 buttons the range is 0..3, and pressing forward at 3 gives 4,
            // which clamps back to 3 with no wrap-around.
            m_focus_ix = Mathf.Clamp(m_focus_ix, 0, m_button_ix - 1);
        }
    }

    /// <summary>
    /// Not clamped here; the next EndKeys brings an out-of-range value back into range.
    /// </summary>
    public virtual void InitFocus(int _focus_ix)
    {
        m_focus_ix = _focus_ix;
    }

    /// <summary>
    /// Sets the lock at once, so later checks in the same pass fail, then clears it after two
    /// yielded frames.
    /// </summary>
    private System.Collections.IEnumerator LockKeys()
    {
        s_locked = true;
        yield return null;
        yield return null;
        s_locked = false;
    }

    public virtual void SetHorizontal(bool _horizontal)
    {
        m_is_horizontal = _horizontal;
    }

    /// <summary>
    /// For the Chinese build, newlines become spaces before the text is looked up, so the
    /// localization key is the single-line text.
    /// </summary>
    public static void Label(Rect _rect, string _text)
    {
        if (globals.s_chinese_version)
        {
            _text = _text.Replace("\n", " ");
            _text = TextsLibrary.LocalizeText(_text);
        }

        GUI.Label(_rect, _text);
    }

    public static void Label(Rect _rect, string _text, GUIStyle _gui_style)
    {
        if (globals.s_chinese_version)
        {
            _text = _text.Replace("\n", " ");
            _text = TextsLibrary.LocalizeText(_text);
        }

        GUI.Label(_rect, _text, _gui_style);
    }

    /// <summary>
    /// Unlike Label, keeps newlines when localizing.
    /// </summary>
    public static void Box(Rect _rect, string _text, GUIStyle _gui_style)
    {
        if (globals.s_chinese_version)
        {
            _text = TextsLibrary.LocalizeText(_text);
        }

        GUI.Box(_rect, _text, _gui_style);
    }

    /// <summary>
    /// Draws four 5 px border strips inside the rect. For x 10..110 and y 20..70: left x 10..15,
    /// right x 105..110 (both full height), then top y 20..25 and bottom y 65..70 (both full
    /// width), so the corners are drawn twice.
    /// </summary>
    public static void Rectangle(Rect _rect)
    {
        Rect strip = _rect;
        strip.xMax = _rect.xMin + 5f;
        GUI.Box(strip, string.Empty, new GUIStyle("rect_left"));
        strip.xMin = _rect.xMax - 5f;
        strip.xMax = _rect.xMax;
        GUI.Box(strip, string.Empty, new GUIStyle("rect_right"));
        strip.xMin = _rect.xMin;
        strip.yMax = _rect.yMin + 5f;
        GUI.Box(strip, string.Empty, new GUIStyle("rect_top"));
        strip.yMin = _rect.yMax - 5f;
        strip.yMax = _rect.yMax;
        GUI.Box(strip, string.Empty, new GUIStyle("rect_bottom"));
    }

    /// <summary>
    /// Tints the white style through GUI.color and restores the previous color afterwards, so later
    /// GUI calls are unaffected.
    /// </summary>
    public static void BoxColored(Rect _rect, Color _color)
    {
        Color color = GUI.color;
        GUI.color = _color;
        GUI.Box(_rect, string.Empty, GetWhiteGUIStyle());
        GUI.color = color;
    }

    /// <summary>
    /// Button without focus or key handling; for the Chinese build it applies only the landscape
    /// "_small" vertical offset, never the odd-length horizontal shift.
    /// </summary>
    public static bool ButtonStatic(Rect _rect, string _text, string style_name)
    {
        GUIStyle style = new GUIStyle(style_name);
        bool result;
        if (globals.s_chinese_version)
        {
            _text = _text.Replace("\n", " ");
            _text = TextsLibrary.LocalizeText(_text);
            if (PlatformUtils.IsLandscape() && style.name.IndexOf("_small") != -1)
            {
                Vector2 offsetY = style.contentOffset;
                offsetY.y = 4f;
                style.contentOffset = offsetY;
            }
        }

        result = GUI.Button(_rect, _text, style);
        if (globals.s_chinese_version)
        {
            Vector2 offsetY = style.contentOffset;
            offsetY.y = 0f;
            style.contentOffset = offsetY;
        }

        return result;
    }

    /// <summary>
    /// In landscape on standalone the lookup order is _GuiMac/&lt;lang&gt;/, _GuiMac/,
    /// _GuiWide/&lt;lang&gt;/, _GuiWide/, then _Gui/; Xperia uses _GuiXperiaPlay instead of
    /// _GuiMac. In portrait only _Gui/ is tried. Returns null if nothing loads.
    /// </summary>
    public static Texture LoadGUITexture(string _texture_name)
    {
        Texture texture = null;
        if (PlatformUtils.IsLandscape())
        {
            string langFolder = ((!globals.s_chinese_version) ? "_ENG/" : "_CHN/");
            if (PlatformUtils.IsStandalone())
            {
                texture =
                    LoadTextureFromResources(
                        RuntimeServices.op_Addition(RuntimeServices.op_Addition("_GuiMac/", langFolder), _texture_name));
                if (!texture)
                {
                    texture = LoadTextureFromResources(RuntimeServices.op_Addition("_GuiMac/", _texture_name));
                }
            }
            else if (globals.s_sony_xperia)
            {
                texture =
                    LoadTextureFromResources(
                        RuntimeServices.op_Addition(
                            RuntimeServices.op_Addition("_GuiXperiaPlay/", langFolder),
                            _texture_name));
                if (!texture)
                {
                    texture = LoadTextureFromResources(RuntimeServices.op_Addition("_GuiXperiaPlay/", _texture_name));
                }
            }

            if (!texture)
            {
                texture =
                    LoadTextureFromResources(
                        RuntimeServices.op_Addition(RuntimeServices.op_Addition("_GuiWide/", langFolder), _texture_name));
            }

            if (!texture)
            {
                texture = LoadTextureFromResources(RuntimeServices.op_Addition("_GuiWide/", _texture_name));
            }
        }

        if (!texture)
        {
            texture = LoadTextureFromResources(RuntimeServices.op_Addition("_Gui/", _texture_name));
        }

        return texture;
    }

    /// <summary>
    /// First tries a Texture2D at the path, then a TextAsset at the path plus ".jpg" whose bytes
    /// are decoded by LoadImage, which resizes the 1x1 placeholder. The fallback creates a new
    /// texture on every call.
    /// </summary>
    public static Texture2D LoadTextureFromResources(string _path)
    {
        Texture2D texture2D = null;
        TextAsset textAsset = null;
        texture2D = (Texture2D)Resources.Load(_path, typeof(Texture2D));
        if (!texture2D)
        {
            textAsset = (TextAsset)Resources.Load(RuntimeServices.op_Addition(_path, ".jpg"), typeof(TextAsset));
            if (textAsset)
            {
                texture2D = new Texture2D(1, 1, TextureFormat.RGB24, false);
                texture2D.LoadImage(textAsset.bytes);
            }
        }

        return texture2D;
    }

    public static void RenderCursor()
    {
    }

    /// <summary>
    /// On standalone, the HUD cursor is shown or hidden while the system cursor is hidden in both
    /// cases.
    /// </summary>
    public static void ShowCursor()
    {
        if (PlatformUtils.IsStandalone())
        {
            GuiHud.ShowCursor();
            HideSystemCursor();
        }
    }

    public static void HideCursor()
    {
        if (PlatformUtils.IsStandalone())
        {
            GuiHud.HideCursor();
            HideSystemCursor();
        }
    }

    public static void HideSystemCursor()
    {
        if (PlatformUtils.IsStandalone())
        {
            Screen.showCursor = false;
        }
    }

    /// <summary>
    /// For example, 1024x768 gives an aspect of 1.3333 and a wide scale of 0.75.
    /// </summary>
    public static void UpdateByScreenResolution()
    {
        s_aspect_ratio = (float) PlatformUtils.GetScreenWidth()/PlatformUtils.GetScreenHeight();
        s_wide_scale = s_aspect_ratio/1.77777779f;
    }

    /// <summary>
    /// Built once and then reused; its background is the shared white texture.
    /// </summary>
    public static GUIStyle GetWhiteGUIStyle()
    {
        if (RuntimeServices.EqualityOperator(s_white_gui_style, null))
        {
            s_white_gui_style = new GUIStyle();
            s_white_gui_style.normal.background = GetWhiteTexture();
        }

        return s_white_gui_style;
    }

    /// <summary>
    /// A 16x16 opaque white texture (256 = 16*16 pixels). Apply(false, true) uploads without
    /// mipmaps and marks it no longer readable, and the implicit bool check rebuilds it if Unity
    /// has destroyed it.
    /// </summary>
    public static Texture2D GetWhiteTexture()
    {
        if (!s_white_texture)
        {
            s_white_texture = new Texture2D(16, 16, TextureFormat.ARGB32, false, false);
            Color32[] pixels = new Color32[256];
            Color32 color = new Color32(byte.MaxValue, byte.MaxValue, byte.MaxValue, byte.MaxValue);
            for (int i = 0; i < 256; i++)
            {
                pixels[i] = color;
            }

            s_white_texture.SetPixels32(pixels);
            s_white_texture.Apply(false, true);
            s_white_texture.wrapMode = TextureWrapMode.Clamp;
        }

        return s_white_texture;
    }

    public virtual void Main()
    {
    }
}
