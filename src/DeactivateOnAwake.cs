/*
 * On Awake, deactivates its GameObject when deactivate is set (the default) and, if use_start_pos
 * is set, moves it to start_pos. The move comes after deactivation, so it still applies to the
 * inactive object.
 */
using System;
using UnityEngine;

[Serializable]
public class DeactivateOnAwake : MonoBehaviour
{
    public bool use_start_pos;
    public Vector3 start_pos;
    public bool deactivate;

    public DeactivateOnAwake()
    {
        this.start_pos = Vector3.zero;
        this.deactivate = true;
    }
    
    public virtual void Awake()
    {
        if (this.deactivate)
            gameObject.SetActive(false);
        if (this.use_start_pos)
            transform.position = this.start_pos;
    }
    
    public virtual void Main()
    {
    }
}
