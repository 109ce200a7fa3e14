/*
 * Chooses whether filtered objects are deactivated, value 0, or activated, value 1.
 */
using System;

[Serializable]
public enum ObjectActivationFilterAction
{
    Deactivate,
    Activate
}
