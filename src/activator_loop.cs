/*
 * Repeatedly flips two groups of GameObjects in opposite phases, on a timer started in OnEnable
 * and cancelled in OnDisable. Each tick sets activate_objects to the current phase, inverts the
 * phase, then sets deactivate_objects to the new phase.
 */
using UnityEngine;

[System.Serializable]
public class activator_loop : MonoBehaviour
{
    public float time_interval;
    public float start_time;
    public GameObject[] activate_objects;
    public GameObject[] deactivate_objects;
    public bool destroyable_reset_material;
    private bool m_activation;

    public activator_loop()
    {
        time_interval = 1f;
        start_time = 1f;
        m_activation = true;
    }

    public virtual void ActivateObjects()
    {
        for (int i = 0; i < activate_objects.Length; i++)
        {
            // Objects that are being deactivated are first asked to reset their material when
            // destroyable_reset_material is set.
            if (destroyable_reset_material && !m_activation) activate_objects[i].SendMessage("ResetChangedDefaultMaterial", null, SendMessageOptions.DontRequireReceiver);
            activate_objects[i].SetActive(m_activation);
        }
        m_activation = !m_activation;
        for (int i = 0; i < deactivate_objects.Length; i++)
        {
            if (destroyable_reset_material && !m_activation) deactivate_objects[i].SendMessage("ResetChangedDefaultMaterial", null, SendMessageOptions.DontRequireReceiver);
            deactivate_objects[i].SetActive(m_activation);
        }
    }

    public virtual void OnDisable()
    {
        CancelInvoke();
    }

    public virtual void OnEnable()
    {
        // The first tick comes after start_time seconds, then one every time_interval seconds; the
        // phase persists across disable and enable.
        InvokeRepeating("ActivateObjects", start_time, time_interval);
    }

    public virtual void Main() { }
}
