/*
 * Samples linked_transform into a ring buffer, like a flame trail, and mirrors the samples into a
 * LineRenderer on the same object. Each LateUpdate may store a new sample when the sample timer
 * runs out. It then moves every sample along world z by forward_speed and writes the samples to
 * the renderer from oldest to newest. It also raycasts each segment against the lightning layer
 * mask. Hits get OnDamage scaled by frame time and, if set, a particle effect at the collider's
 * position.
 */
using UnityEngine;

[System.Serializable]
public class TrailFlameDamage : MonoBehaviour
{
    private Vector3[] m_positions_list;
    private int m_positions_ix;
    private float m_trail_timer;
    private int m_positions_cnt;
    private LineRenderer m_line_renderer;

    public Transform linked_transform;
	public GameObject particle_explosion;
	public ExplosionBase explosion_hit;
	public float damage;
	public float trail_time = 1.0f;
	public float trail_sample_time = 0.1f;

	public float forward_speed = 1.0f;	// speed at which points move away from the launch point towards the player

    public virtual void Start()
    {
        // A LineRenderer must be on this object, because Start and LateUpdate use it without
        // checking.
        m_line_renderer = (LineRenderer)GetComponent(typeof(LineRenderer));

        // For example, trail_time 2 and trail_sample_time 0.5 give 4 samples. A result of 0 makes
        // LateUpdate return at once.
        m_positions_cnt = (int)(trail_time / trail_sample_time);
        if (m_positions_cnt != 0)
        {
            m_positions_list = new Vector3[m_positions_cnt];

            // The vertex count is set once and matches the sample count, so every LateUpdate
            // writes every vertex.
            m_line_renderer.SetVertexCount(m_positions_cnt);
        }

        for ( int ix = 0; ix < m_positions_cnt; ++ix)
        {
            m_positions_list[ix] = linked_transform.position;

            // Starting all samples and vertices at one point gives zero-length segments, which the
            // 1-unit check skips.
            m_line_renderer.SetPosition(ix, linked_transform.position);
        }
    }

    public virtual void LateUpdate()
    {
        if (m_positions_cnt == 0)
            return;

        m_trail_timer -= Time.deltaTime;
        if (m_trail_timer <= 0)
        {
            m_trail_timer = trail_sample_time;
            // After the write, m_positions_ix points at the oldest sample.
            m_positions_list[m_positions_ix] = linked_transform.position;
            ++m_positions_ix;
            if (m_positions_ix >= m_positions_cnt)
                m_positions_ix = 0;
        }

        RaycastHit hit = new RaycastHit();
        Vector3 dir = new Vector3();

		// Only z changes, so the whole trail drifts along world z at forward_speed units per
		// second, while x and y keep their sampled values.
		for ( int ix = 0; ix < m_positions_cnt; ++ix)
			m_positions_list[ix].z = m_positions_list[ix].z +
				         forward_speed * Time.deltaTime;

		for ( int ix = 0; ix < m_positions_cnt; ++ix)
        {
            int eix = ix + m_positions_ix;
            if (eix >= m_positions_cnt)
                eix -= m_positions_cnt;

            int eixp = eix + 1;
            if (eixp >= m_positions_cnt)
                eixp = 0;

            // Renderer vertex ix gets the ix-th oldest sample. With 4 slots and m_positions_ix 1,
            // vertices 0 to 3 take slots 1, 2, 3 and 0.
            m_line_renderer.SetPosition(ix, m_positions_list[eix]);

            dir = (m_positions_list[eixp] - m_positions_list[eix]);
            // The newest sample ends the trail, so it starts no segment. Segments under 1 unit are
            // skipped, which also avoids normalizing a zero vector.
            if (ix == m_positions_cnt - 1 || dir.sqrMagnitude < 1.0)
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

                // Damage is per second, scaled by frame time, and each segment that hits counts
                // separately.
                hit.collider.gameObject.SendMessage("OnDamage", damage * Time.deltaTime,
                                                    SendMessageOptions.DontRequireReceiver);
             }
        }
    }
}
