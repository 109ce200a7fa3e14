/*
 * Sets local Euler angles to speed times elapsed time, so each axis turns at its own degrees per
 * second.
 */
using System;
using UnityEngine;

[Serializable]
public class SimpleRotate : MonoBehaviour
{
    public Vector3 speed;

    public SimpleRotate()
    {
        speed = new Vector3(20.0f, 15.0f, 5.0f);
    }

    public void Update()
    {
        transform.localEulerAngles = speed * Time.time;
    }
}
