/*
 * Draws up to 100 coronas as particles of a single emitter, fed by CoronaActivator through the
 * static s_instance. AddCorona and RemoveCorona keep the first m_corona_cnt entries of a
 * preallocated array packed. After each change, PrepareParticles rebuilds every particle and the
 * result is written back to the emitter. A corona's position is captured when it is added and is
 * not refreshed afterwards.
 */
using System;
using UnityEngine;

[Serializable]
public class CoronaParticler : MonoBehaviour
{
    public Color[] corona_colors;
    public float[] corona_sizes;

    private CoronaData[] m_corona_data;
    private ParticleRenderer m_particle_renderer;
    private Particle[] m_particles;
    private ParticleEmitter m_particle_emitter;
    private Transform m_particle_transform;
    private int m_corona_cnt;
    
    [NonSerialized]
    public static CoronaParticler s_instance;

    public static void ClearStaticData()
    {
        s_instance = (CoronaParticler)null;
    }

    public virtual void Awake()
    {
        CoronaParticler.s_instance = this;
        m_particle_emitter = this.particleEmitter;
        m_particle_transform = this.transform;
        // Fixed capacity. AddCorona ignores requests once 100 coronas are registered.
        m_corona_data = new CoronaData[100];
        for (int i = 0; i < 100; i++) {
            m_corona_data[i] = new CoronaData();
        }
        m_corona_cnt = 0;
    }
    
    public virtual void PrepareParticles()
    {
        this.m_particle_emitter.ClearParticles();
        if (this.m_corona_cnt == 0) {
            return;
        }
        // Emits exactly one particle per corona, then reads the array back to fill it in. With a
        // count of 0 the emitter is only cleared and m_particles keeps its old array.
        this.m_particle_emitter.Emit(this.m_corona_cnt);
        this.m_particles = this.m_particle_emitter.particles;
        for (int i = 0; i < this.m_corona_cnt; i++) {
            this.m_particles[i].position = this.m_corona_data[i].m_position;
            this.m_particles[i].energy = 0.5F;
            // The corona's type indexes both corona_sizes and corona_colors.
            this.m_particles[i].size = corona_sizes[m_corona_data[i].m_type];
            this.m_particles[i].color = corona_colors[m_corona_data[i].m_type];
        }
    }
    
    public virtual void AddCorona(Transform _transform, Renderer _renderer, int _type)
    {
        if (m_corona_cnt < 100) {
            this.m_corona_data[this.m_corona_cnt].m_transform = _transform;
            this.m_corona_data[this.m_corona_cnt].m_type = _type;
            // Midpoint of the renderer's bounds center and the pivot. For example, pivot (0,0,0)
            // and bounds center (0,4,0) give (0,2,0).
            this.m_corona_data[this.m_corona_cnt].m_position = (_renderer.bounds.center + _transform.position) * 0.5F;
            this.m_corona_cnt++;
            this.PrepareParticles();
            // PrepareParticles only fills the array read from the emitter, so it has to be
            // assigned back for the changes to show.
            this.m_particle_emitter.particles = this.m_particles;
        }
    }
    
    public virtual void RemoveCorona(Transform _transform)
    {
        // Only the first matching entry is removed; an unknown transform changes nothing. The last
        // entry moves into the freed slot. For example, with 3 coronas, removing index 0 copies
        // index 2 into slot 0 and the count drops to 2.
        for (int i = 0; i < this.m_corona_cnt; i++) {
            if ((UnityEngine.Object)this.m_corona_data[i].m_transform == (UnityEngine.Object)_transform) {
                m_corona_cnt--;
                if (i != m_corona_cnt) {
                    this.m_corona_data[i].m_transform = this.m_corona_data[this.m_corona_cnt].m_transform;
                    this.m_corona_data[i].m_type = this.m_corona_data[this.m_corona_cnt].m_type;
                    this.m_corona_data[i].m_position = this.m_corona_data[this.m_corona_cnt].m_position;
                }
                this.PrepareParticles();
                // At a count of 0, PrepareParticles has already cleared the emitter, so there is
                // nothing to write back.
                if (this.m_corona_cnt != 0) { 
                    this.m_particle_emitter.particles = this.m_particles;
                }
                break;
            }
        }
    }
    
    public virtual void Main()
    {
    }
}
