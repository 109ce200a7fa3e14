/*
 * Names gamepad buttons, pairing each face-button letter with its shape, numbered 0 to 13.
 */
using System;

[Serializable]
public enum GamePadKeyType
{
    Y_TRIANGLE,
    X_SQUARE,
    A_CROSS,
    B_CIRCLE,
    DPAD_LEFT,
    DPAD_RIGHT,
    DPAD_UP,
    DPAD_DOWN,
    TRIGGER_L1,
    TRIGGER_R1,
    TRIGGER_L2,
    TRIGGER_R2,
    PAUSE_1,
    PAUSE_2
}
