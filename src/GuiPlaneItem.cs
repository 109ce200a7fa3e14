/*
 * Stores a player plane type, PPT_NONE until set; it has no behaviour.
 */
using System;
using UnityEngine;

[Serializable]
public class GuiPlaneItem : MonoBehaviour
{
	public PlayerPlaneType plane_type;

	public GuiPlaneItem()
	{
		plane_type = PlayerPlaneType.PPT_NONE;
	}

	public virtual void Start()
	{
	}

	public virtual void Main()
	{
	}
}
