/*
 * Decides whether a GameObject stays active by checking a filter type against runtime state such
 * as game mode, running event, screen shape, difficulty, ads and saved preferences. Awake
 * evaluates the component's own filter and disables the object when the outcome disagrees with its
 * action. The static build helpers consult only filter types listed in s_remove_from_build and
 * combine the result with the action, returning false when the object should be left out.
 * GetFilterResult(type, GameObject) holds every per-type rule; the other overloads call it and
 * pass no GameObject.
 */
using System;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

[Serializable]
public class ObjectActivationFilter : MonoBehaviour
{
    /// <summary>
    /// When set and globals.s_debug is on, Awake treats the filter as passed regardless of its
    /// type.
    /// </summary>
    public bool debug_test;
    public ObjectActivationFilterAction action = ObjectActivationFilterAction.Activate;
    /// <summary>
    /// Debug_Version has no case in the switch, so with these defaults the object is disabled in
    /// Awake unless debug_test applies.
    /// </summary>
    public ObjectActivationFilterType filter = ObjectActivationFilterType.Debug_Version;

    /// <summary>
    /// Only filter types in this list affect the build helpers; any other type makes them return
    /// true.
    /// </summary>
    [NonSerialized]
    public static ObjectActivationFilterType[] s_remove_from_build = new ObjectActivationFilterType[]
    {
        ObjectActivationFilterType.Version_Lite, ObjectActivationFilterType.Version_Full, ObjectActivationFilterType.Version_Freemium_IAP,
        ObjectActivationFilterType.Platform_iOS,
        ObjectActivationFilterType.Platform_Android, ObjectActivationFilterType.Platform_Mac, ObjectActivationFilterType.Platform_PC, ObjectActivationFilterType.Platform_Standalone,
        ObjectActivationFilterType.Market_Rennetix, ObjectActivationFilterType.Market_Google,
    };

    /// <summary>
    /// Runs once per enabled object and only ever deactivates, never activates. With Activate, a
    /// false outcome hides the object; with Deactivate, a true outcome hides it.
    /// </summary>
    public virtual void  Awake()
    {
        bool tmp_result = false;
        if (debug_test && globals.s_debug)
            tmp_result = true;
        // Passing gameObject selects the overload that lets Action_AdMob_UI_Camera_ViewportRect
        // adjust this object's camera.
        if (GetFilterResult(filter, gameObject))
            tmp_result = true;
        if (!tmp_result && action == ObjectActivationFilterAction.Activate)
            gameObject.SetActive(false);
        if (tmp_result && action == ObjectActivationFilterAction.Deactivate)
            gameObject.SetActive(false);
    }

    /// <summary>
    /// Looks only at a filter on _go itself. For example, Platform_iOS with Activate resolves to
    /// false through the switch default, so it returns false; with Deactivate it returns true.
    /// </summary>
    public static bool GetBuildFilterResult(GameObject _go)
    {
        ObjectActivationFilter oaf = _go.GetComponent(typeof(ObjectActivationFilter)) as ObjectActivationFilter;
        if (!oaf)
            return true;
        ObjectActivationFilterType filter_type = oaf.filter;
        for (int i = 0; i < s_remove_from_build.Length; ++i)
        {
            if (filter_type == s_remove_from_build[i])
                return GetFilterResult(filter_type, oaf.action);
        }
        return true;
    }

    /// <summary>
    /// Walks up to three filters, starting from the one found from _go's transform and then from
    /// each found filter's parent. The first one whose type is in s_remove_from_build decides;
    /// running out of parents or filters yields true.
    /// </summary>
    public static bool GetBuildFilterResultForDependency(GameObject _go)
    {
        ObjectActivationFilter oaf = PlatformUtils.GetComponentInParentMy<ObjectActivationFilter>(_go.transform) as ObjectActivationFilter;
        if (!oaf)
            return true;
        ObjectActivationFilterType filter_type = oaf.filter;
        for (int i = 0; i < s_remove_from_build.Length; ++i)
        {
            if (filter_type == s_remove_from_build[i])
                return GetFilterResult(filter_type, oaf.action);
        }
        if (!oaf.transform.parent)
            return true;
        oaf = PlatformUtils.GetComponentInParentMy<ObjectActivationFilter>(oaf.transform.parent) as ObjectActivationFilter;
        if (!oaf)
            return true;
        filter_type = oaf.filter;
        for (int i = 0; i < s_remove_from_build.Length; ++i)
        {
            if (filter_type == s_remove_from_build[i])
                return GetFilterResult(filter_type, oaf.action);
        }
        if (!oaf.transform.parent)
            return true;
        oaf = PlatformUtils.GetComponentInParentMy<ObjectActivationFilter>(oaf.transform.parent) as ObjectActivationFilter;
        if (!oaf)
            return true;
        filter_type = oaf.filter;
        for (int i = 0; i < s_remove_from_build.Length; ++i)
        {
            if (filter_type == s_remove_from_build[i])
                return GetFilterResult(filter_type, oaf.action);
        }
        return true;
    }

    /// <summary>
    /// Merges a filter outcome with an action into a keep flag. Activate keeps when the filter
    /// passes, Deactivate keeps when it fails, and every other combination gives false. No
    /// GameObject is passed, so the camera case never changes a camera here.
    /// </summary>
    public static bool GetFilterResult(ObjectActivationFilterType _filter, ObjectActivationFilterAction _action)
    {
        bool result = GetFilterResult(_filter);
        if (result && _action == ObjectActivationFilterAction.Activate)
            return true;
        if (!result && _action == ObjectActivationFilterAction.Deactivate)
            return true;
        return false;
    }

    public static bool GetFilterResult(ObjectActivationFilterType _filter)
    {
        return GetFilterResult(_filter, null);
    }

    /// <summary>
    /// Unlisted types, including those only named in s_remove_from_build other than Version_Full
    /// and Platform_Android, fall to default and return false.
    /// </summary>
    public static bool GetFilterResult(ObjectActivationFilterType _filter, GameObject _game_object)
    {
        bool result = false;
        switch (_filter)
        {
            case ObjectActivationFilterType.Debug_Tester_Active:
                if (PlayerControllerTester.s_instance)
                    result = true;
                break;
            case ObjectActivationFilterType.GameMode_Arcade:
                if (globals.IsArcade())
                    result = true;
                break;
            case ObjectActivationFilterType.GameMode_Survival:
                if (globals.IsSurvival())
                    result = true;
                break;
            case ObjectActivationFilterType.Tutorial_Game:
                if (globals.s_tutorial)
                    result = true;
                break;
            case ObjectActivationFilterType.Event_Any:
                if (Achievements.s_event_playing != null)
                    result = true;
                break;
            case ObjectActivationFilterType.Event_No_Boss:
                if (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_BOSS))
                    result = true;
                break;
            case ObjectActivationFilterType.Event_Boss_Only:
                if (Achievements.HasPlayingEventFlag(EventFlag.EF_BOSS_ONLY))
                    result = true;
                break;
            // Passes under the same condition as Event_Any.
            case ObjectActivationFilterType.Event_Challange:
                if (Achievements.s_event_playing != null)
                    result = true;
                break;
            case ObjectActivationFilterType.Event_Ground_Enemy:
                if (Achievements.s_event_playing != null)
                {
                    if (Achievements.s_event_playing.enemy_type == eEnemyType.GROUND_ENEMY)
                        result = true;
                }
                break;
            case ObjectActivationFilterType.Event_Distance:
                if (Achievements.s_event_playing != null)
                {
                    if (Achievements.s_event_playing.enemy_type == eEnemyType.DISTANCE)
                        result = true;
                }
                break;
            case ObjectActivationFilterType.Event_No_Anim:
                if (Achievements.HasPlayingEventFlag(EventFlag.EF_NO_ANIM))
                    result = true;
                break;
            case ObjectActivationFilterType.Event_Variant_1:
                if (Achievements.HasPlayingEventFlag(EventFlag.EF_VARIANT_1))
                    result = true;
                break;
            case ObjectActivationFilterType.Screen_Portrait:
                if (!PlatformUtils.IsLandscape())
                    result = true;
                break;
            case ObjectActivationFilterType.Screen_Landscape:
                if (PlatformUtils.IsLandscape())
                    result = true;
                break;
            // The width > 0 check prevents division by zero. The thresholds nest, so a 1080x2340
            // screen (ratio about 2.167) passes all three screen-ratio cases, while 1080x1920
            // (about 1.778) passes only this one.
            case ObjectActivationFilterType.Screen_9_16:
                if (Screen.width > 0 && (1.0f * Screen.height / Screen.width) > 1.5999f)
                    result = true;
                break;
            case ObjectActivationFilterType.Screen_9_18:
                if (Screen.width > 0 && (1.0f * Screen.height / Screen.width) > 1.9999f)
                    result = true;
                break;
            case ObjectActivationFilterType.Screen_90_195:
                if (Screen.width > 0 && (1.0f * Screen.height / Screen.width) > 2.15f)
                    result = true;
                break;
            case ObjectActivationFilterType.Diff_Easy:
                // Values other than 0, 1 and 2 match no difficulty case.
                if (globals.s_difficulty == 0)
                    result = true;
                break;
            case ObjectActivationFilterType.Diff_Medium:
                if (globals.s_difficulty == 1)
                    result = true;
                break;
            case ObjectActivationFilterType.Diff_Hard:
                if (globals.s_difficulty == 2)
                    result = true;
                break;
            // These two pass unconditionally, so in the build helpers they resolve by action
            // alone.
            case ObjectActivationFilterType.Version_Full:
                result = true;
                break;
            case ObjectActivationFilterType.Platform_Android:
                result = true;
                break;
            case ObjectActivationFilterType.Platform_Android_TV:
                result = globals.s_android_tv;
                break;
            case ObjectActivationFilterType.Has_Facebook:
                result = VelvoNia.GlobalEx.HasFacebook();
                break;
            case ObjectActivationFilterType.Has_GameCenter:
                result = VelvoNia.GlobalEx.HasGameCenter();
                break;
            case ObjectActivationFilterType.Has_Orientation_Switch:
                result = PlatformUtils.IsPortraitLandscapeChangeAllowed();
                break;
            // With ads this is true. Without ads it is true only for width/height at most 0.666,
            // for example 1080x1920 gives 0.5625, or when the height is zero.
            case ObjectActivationFilterType.Has_AdMob_Banner:
                bool ads_visible = globals.HasAds();
                if (!ads_visible)
                {
                    if (Screen.height > 0)
                        ads_visible = (1.0f * Screen.width / Screen.height > 0.666f);
                    ads_visible = !ads_visible;
                }
                result = ads_visible;
                break;
            // Always reports true. As a side effect, when there are no ads and width/height
            // exceeds 0.666, it sets the camera rect height to 1 while keeping x, y and width.
            // This only happens when a GameObject with a camera is supplied.
            case ObjectActivationFilterType.Action_AdMob_UI_Camera_ViewportRect:
                result = true;
                if (!globals.HasAds())
                {
                    if (Screen.height > 0 && !(1.0f * Screen.width / Screen.height <= 0.666f))
                    {
                        if (_game_object != null && _game_object.camera != null)
                        {
                            float new_height = 1.0f;
                            _game_object.camera.rect = new Rect { x = _game_object.camera.rect.x, y = _game_object.camera.rect.y, width = _game_object.camera.rect.width, height = new_height };
                        }
                    }
                }
                break;
            // Never passes once rate_this_app_done is nonzero.
            case ObjectActivationFilterType.Rate_This_App:
                if (ObscuredPrefs.GetInt("rate_this_app_done", 0) == 0)
                {
                    // The stored count is incremented on every evaluation, not only when the
                    // result is true.
                    int rate_dialog_cnt = ObscuredPrefs.GetInt("rate_this_app_shown_cnt", 0);
                    ++rate_dialog_cnt;
                    if (rate_dialog_cnt >= PlayerInventory.s_rate_this_app_delay_cnt)
                    {
                        // Passes first at the delay count and then every repeat count after it.
                        // With delay 3 and repeat 5 it passes at counts 3, 8, 13 and so on. A
                        // repeat of 1 or less passes on every count from the delay onward and
                        // avoids a modulo by zero.
                        if (PlayerInventory.s_rate_this_app_repeat_cnt <= 1 || (rate_dialog_cnt - PlayerInventory.s_rate_this_app_delay_cnt) % PlayerInventory.s_rate_this_app_repeat_cnt == 0)
                            result = true;
                    }
                    // Offline, a passing check is cancelled and the count is not saved, so the
                    // same count comes up again next time. In every other case the new count is
                    // saved.
                    if (result && Application.internetReachability == NetworkReachability.NotReachable)
                        result = false;
                    else
                        ObscuredPrefs.SetInt("rate_this_app_shown_cnt", rate_dialog_cnt);
                }
                break;

            default:
                break;
        }
        return result;
    }
}
