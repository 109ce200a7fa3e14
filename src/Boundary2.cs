/*
 * Holds a minimum and a maximum Vector2 as one serializable value.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Boundary2
{
	public Vector2 min;
	public Vector2 max;
};
