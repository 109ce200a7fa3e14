/*
 * Names the input an axis reads from: keyboard, joystick, directional pad or second joystick.
 */
using System;

[Serializable]
public enum AxisSource
{
    AS_KEYBOARD,
    AS_JOYSTICK,
    AS_DPAD,
    AS_JOYSTICK2
}
