/*
 * Tells the horizontal axis, value 0, from the vertical axis, value 1.
 */
using System;

[Serializable]
public enum AxisType
{
    AT_HORIZONTAL,
    AT_VERTICAL
}
