/*
 * Sets every listed wheel collider's motor torque to wheel_torque once at Start; changes made to
 * the field later have no effect.
 */
using UnityEngine;

[System.Serializable]
public class Vehicle : MonoBehaviour
{
    public WheelCollider[] wheel_colliders;
    public float wheel_torque = 5.0f;

    public virtual void Start()
    {
        for (int ix = 0; ix < wheel_colliders.Length; ++ix)
            wheel_colliders[ix].motorTorque = wheel_torque;
    }
}
