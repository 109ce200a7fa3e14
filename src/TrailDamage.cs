/*
 * Keeps a ring buffer of recent positions sampled from linked_transform and damages whatever the
 * trail between them crosses. Each LateUpdate first stores a new sample if the sample timer has
 * run out. It then shifts every sample by emit_speed if that is nonzero, and raycasts along each
 * segment from the oldest sample to the newest against the lightning layer mask. Every hit gets
 * OnDamage and, if set, a particle effect at the collider's position.
 */
using UnityEngine;

[System.Serializable]
public class TrailDamage : MonoBehaviour
{
    private Vector3[] m_positions_list;
    private int m_positions_ix;
    private float m_trail_timer;
    private int m_positions_cnt;

    public Transform linked_transform;
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public float trail_time = 1.0f;
	public float trail_sample_time = 0.1f;

    public Vector3 emit_speed = Vector3.zero;

    public virtual void Start()
    {
        // For example, trail_time 2 and trail_sample_time 0.5 give 4 slots. A sample time longer
        // than trail_time gives 0, and LateUpdate then returns at once.
        m_positions_cnt = (int)(trail_time / trail_sample_time);
        if (m_positions_cnt != 0)
            m_positions_list = new Vector3[m_positions_cnt];

        // Every slot starts at the current position, so the first segments have zero length and
        // are skipped by the 1-unit check.
        for ( int ix = 0; ix < m_positions_cnt; ++ix)
            m_positions_list[ix] = linked_transform.position;

    }

    public virtual void LateUpdate()
    {
        if (m_positions_cnt == 0)
            return;

        m_trail_timer -= Time.deltaTime;
        // m_trail_timer starts at 0, so the first LateUpdate stores a sample at once.
        if (m_trail_timer <= 0)
        {
            m_trail_timer = trail_sample_time;
            m_positions_list[m_positions_ix] = linked_transform.position;
            ++m_positions_ix;
            // After the write, m_positions_ix points at the oldest sample, which is where the
            // segment walk starts.
            if (m_positions_ix >= m_positions_cnt)
                m_positions_ix = 0;
        }

        RaycastHit hit = new RaycastHit();
        Vector3 dir = new Vector3();
        if (emit_speed != Vector3.zero)
        {
            for (int ix = 0; ix < m_positions_cnt; ++ix)
            {
                m_positions_list[ix] = m_positions_list[ix] + emit_speed * Time.deltaTime;
            }

        }
        // There are cnt-1 segments, oldest first. With 4 slots and m_positions_ix 1 they are 1→2,
        // 2→3 and 3→0, so the pair from the newest sample back to the oldest is left out.
        for ( int ix = 0; ix < m_positions_cnt - 1; ++ix)
        {
            int eix = ix + m_positions_ix;
            if (eix >= m_positions_cnt)
                eix -= m_positions_cnt;

            int eixp = eix + 1;
            if (eixp >= m_positions_cnt)
                eixp = 0;

            dir = (m_positions_list[eixp] - m_positions_list[eix]);
            // Segments shorter than 1 unit are skipped, which also avoids normalizing a zero
            // vector.
            if (dir.sqrMagnitude < 1.0)
                continue;

            if (Physics.Raycast(m_positions_list[eix], dir.normalized,
                        out hit, dir.magnitude,
                        PlayerSpecialWeaponLightning.s_lighting_layer_mask))
            {
                if (particle_explosion)
                {
                    Vector3 position = hit.collider.transform.position;
                    GameObject emitter = (GameObject)Instantiate(particle_explosion, position, Quaternion.identity);

                    // this assures that the emittor is emitting the flame
                    emitter.particleEmitter.emit = true;
                }

                // Damage is per second, scaled by frame time. Each segment that hits counts
                // separately, so a collider crossed by several segments is damaged several times
                // in one frame.
                hit.collider.gameObject.SendMessage("OnDamage", damage * Time.deltaTime,
                                                    SendMessageOptions.DontRequireReceiver);
             }
        }
    }
}
