// Stand-in for UnityEngine.ParticleEmitter, Particle and ParticleSystem (engine not rebuilt; particles are counted, moved and aged, nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float energy;
		public float startEnergy;
		public float size;
		public float rotation;
		public float angularVelocity;
		public Color color;
	}

	// The legacy emitter: Emit creates particles at the object with the min/max ranges; in the frame
	// loop they move by their velocity and lose energy, and die at zero.
	public class ParticleEmitter : Component
	{
		readonly List<Particle> m_particles = new List<Particle>();
		float m_emit_debt;

		public bool enabled { get; set; } = true;
		public bool emit { get; set; } = true;
		public bool useWorldSpace { get; set; } = true;
		public float minSize { get; set; } = 0.1f;
		public float maxSize { get; set; } = 0.1f;
		public float minEnergy { get; set; } = 3f;
		public float maxEnergy { get; set; } = 3f;
		public float minEmission { get; set; } = 50f;
		public float maxEmission { get; set; } = 50f;
		public Vector3 localVelocity { get; set; }
		public Vector3 worldVelocity { get; set; }

		public int particleCount { get { return m_particles.Count; } }

		// Set drops the particles whose energy is zero or less, as the engine does.
		public Particle[] particles
		{
			get { return m_particles.ToArray(); }
			set
			{
				m_particles.Clear();
				foreach (Particle p in value)
				{
					if (p.energy > 0f)
						m_particles.Add(p);
				}
			}
		}

		public void ClearParticles()
		{
			m_particles.Clear();
		}

		// A random count between minEmission and maxEmission.
		public void Emit()
		{
			Emit(Mathf.RoundToInt(Random.Range(minEmission, maxEmission)));
		}

		public void Emit(int count)
		{
			Vector3 velocity = worldVelocity + transform.TransformDirection(localVelocity);
			if (!useWorldSpace)
				velocity = transform.InverseTransformDirection(velocity);
			Vector3 position = useWorldSpace ? transform.position : Vector3.zero;
			for (int i = 0; i < count; i++)
			{
				float energy = Random.Range(minEnergy, maxEnergy);
				m_particles.Add(new Particle
				{
					position = position,
					velocity = velocity,
					energy = energy,
					startEnergy = energy,
					size = Random.Range(minSize, maxSize),
					color = new Color(1f, 1f, 1f, 1f)
				});
			}
		}

		void Update()
		{
			if (!enabled)
				return;
			float dt = Time.deltaTime;
			for (int i = m_particles.Count - 1; i >= 0; i--)
			{
				Particle p = m_particles[i];
				p.energy -= dt;
				if (p.energy <= 0f)
				{
					m_particles.RemoveAt(i);
					continue;
				}
				p.position += p.velocity * dt;
				p.rotation += p.angularVelocity * dt;
				m_particles[i] = p;
			}
			if (!emit)
			{
				m_emit_debt = 0f;
				return;
			}
			// Continuous emission at a rate between minEmission and maxEmission per second.
			m_emit_debt += Random.Range(minEmission, maxEmission) * dt;
			int n = (int)m_emit_debt;
			if (n > 0)
			{
				m_emit_debt -= n;
				Emit(n);
			}
		}
	}

	// The newer particle system: while playing and emitting it adds emissionRate particles a second,
	// each living startLifetime seconds.
	public sealed class ParticleSystem : Component
	{
		readonly List<float> m_ages = new List<float>();
		float m_emit_debt;
		float m_play_time;
		bool m_playing;

		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;
		public float startLifetime { get; set; } = 5f;
		public float duration { get; set; } = 5f;
		public bool loop { get; set; } = true;
		public bool playOnAwake { get; set; } = true;

		public int particleCount { get { return m_ages.Count; } }

		public void Play()
		{
			if (!m_playing)
				m_play_time = 0f;
			m_playing = true;
		}

		public void Clear()
		{
			m_ages.Clear();
			m_emit_debt = 0f;
		}

		public void Emit(int count)
		{
			for (int i = 0; i < count; i++)
				m_ages.Add(0f);
		}

		void Awake()
		{
			if (playOnAwake)
				Play();
		}

		void Update()
		{
			float dt = Time.deltaTime;
			for (int i = m_ages.Count - 1; i >= 0; i--)
			{
				m_ages[i] += dt;
				if (m_ages[i] >= startLifetime)
					m_ages.RemoveAt(i);
			}
			if (!m_playing)
				return;
			m_play_time += dt;
			if (!loop && m_play_time > duration)
			{
				m_playing = m_ages.Count != 0;
				return;
			}
			if (!enableEmission)
				return;
			m_emit_debt += emissionRate * dt;
			int n = (int)m_emit_debt;
			m_emit_debt -= n;
			Emit(n);
		}
	}
}
