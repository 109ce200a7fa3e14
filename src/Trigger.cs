/*
 * Turns one chosen Unity event or message into a broadcast of OnRunEvent to the components on the
 * same GameObject, such as EventShowText. Each entry method runs only when trigger_message names
 * it and the current game mode is allowed. RunEvents then checks both enabled flags and the
 * remaining count. OnTriggerEnable and OnTriggerDisable toggle a script-level switch that is
 * separate from the component's own enabled state.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Trigger : MonoBehaviour
{
    /// <summary>
    /// Remaining firings: -1 is never decremented, so it fires without limit, and 0 blocks any
    /// further runs.
    /// </summary>
    public int trigger_count;
    public bool trigger_after_count;
    public TriggerMessage trigger_message;
    public bool arcade;
    public bool survival;
    protected bool m_triggered;
    protected bool m_script_enabled;

    public Trigger()
    {
        trigger_count = 1;
        trigger_message = TriggerMessage.TM_OnTriggerEnterMy;
        arcade = true;
        m_script_enabled = true;
    }

    public virtual void Awake()
    {
        // For TM_OnSpawnedDestroyed, this trigger is registered with a sibling attack_spline, if
        // one is present.
        if (trigger_message == TriggerMessage.TM_OnSpawnedDestroyed)
        {
            attack_spline spline = GetComponent(typeof(attack_spline)) as attack_spline;
            if (spline) spline.SetOnSpawnedDestroyedTrigger(this);
        }
    }

    public virtual void OnTriggerEnterMy()
    {
        if (trigger_message == TriggerMessage.TM_OnTriggerEnterMy && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnDestroyMy()
    {
        if (trigger_message == TriggerMessage.TM_OnDestroyMy && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnPathDestroy()
    {
        if (trigger_message == TriggerMessage.TM_OnPathDestroy && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnSpawn()
    {
        if (trigger_message == TriggerMessage.TM_OnSpawn && IsValidForGameMode()) RunEvents();
    }

    public virtual bool IsValidForGameMode()
    {
        int ret;
        // Only survive and arcade modes are filtered by their flags; any other game mode passes.
        if (globals.s_game_mode == (int)eGameMode.GM_SURVIVE && !survival) ret = 0;
        else if (globals.s_game_mode == (int)eGameMode.GM_ARCADE && !arcade) ret = 0;
        else ret = 1;
        return ret != 0;
    }

    public virtual bool RunEvents()
    {
        int ret;
        if (!enabled || !m_script_enabled) ret = 0;
        else if (trigger_count == 0) ret = 0;
        else
        {
            if (trigger_count != -1) trigger_count--;
            // With trigger_after_count set and trigger_count 3, the first two calls leave 2 and 1
            // and return false; the third call reaches 0 and fires.
            if (trigger_after_count && trigger_count > 0) ret = 0;
            else
            {
                m_triggered = true;
                // DontRequireReceiver lets the object have no OnRunEvent handler without raising
                // an error.
                SendMessage("OnRunEvent", null, SendMessageOptions.DontRequireReceiver);
                ret = 1;
            }
        }
        return ret != 0;
    }

    public virtual void OnEnable()
    {
        if (trigger_message == TriggerMessage.TM_OnEnable && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnRunTrigger()
    {
        if (trigger_message == TriggerMessage.TM_OnRunTrigger && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnSpawnedDestroyed()
    {
        if (trigger_message == TriggerMessage.TM_OnSpawnedDestroyed && IsValidForGameMode()) RunEvents();
    }

    public virtual void OnTriggerEnable()
    {
        m_script_enabled = true;
    }

    public virtual void OnTriggerDisable()
    {
        m_script_enabled = false;
    }

    public virtual void Main() { }
}
