/*
 * Both hooks are empty, so the component has no effect.
 */
using UnityEngine;

public class GUICameras : MonoBehaviour
{
    public void Init()
    {
    }

    void Awake()
    {
    }
}
