/*
 * Selects a main-menu loading sequence; MMLT_NORMAL at 0 is the default.
 */
using System;

[Serializable]
public enum MainMenuLoadingType
{
    MMLT_NORMAL,
    MMLT_DONT_DESTROY_LOAD_THEN_TAP,
    MMLT_TAP_THEN_LOAD
}
