// Stand-in for UnityEngine.AudioSource, AudioClip and AudioListener (engine not rebuilt; no sound is made, a source plays for its clip's length).
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		AudioClip()
		{
		}

		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }

		public float length { get { return frequency > 0 ? (float)samples / frequency : 0f; } }

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool _3D, bool stream)
		{
			AudioClip clip = new AudioClip();
			clip.name = name;
			clip.samples = lengthSamples;
			clip.channels = channels;
			clip.frequency = frequency;
			return clip;
		}
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
	}

	public sealed class AudioSource : Behaviour
	{
		bool m_playing;
		bool m_paused;
		float m_time;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public bool ignoreListenerVolume { get; set; }
		public bool bypassEffects { get; set; }
		public bool bypassListenerEffects { get; set; }
		public bool bypassReverbZones { get; set; }
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public AudioRolloffMode rolloffMode { get; set; } = AudioRolloffMode.Logarithmic;

		public bool isPlaying { get { return m_playing; } }

		public float time
		{
			get { return m_time; }
			set { m_time = clip ? Mathf.Clamp(value, 0f, clip.length) : 0f; }
		}

		// Starts the clip from its beginning, or from where Pause left it.
		public void Play()
		{
			if (!clip)
				return;
			if (!m_paused)
				m_time = 0f;
			m_paused = false;
			m_playing = true;
		}

		public void Pause()
		{
			if (!m_playing)
				return;
			m_playing = false;
			m_paused = true;
		}

		public void Stop()
		{
			m_playing = false;
			m_paused = false;
			m_time = 0f;
		}

		void OnEnable()
		{
			if (playOnAwake)
				Play();
		}

		void OnDisable()
		{
			Stop();
		}

		// Sound runs on real time, at the source's pitch; at the clip's end it loops or stops.
		void Update()
		{
			if (!m_playing)
				return;
			if (!clip)
			{
				Stop();
				return;
			}
			m_time += Time.unscaledDeltaTime * Mathf.Abs(pitch);
			float len = clip.length;
			if (m_time < len)
				return;
			if (loop && len > 0f)
				m_time = Mathf.Repeat(m_time, len);
			else
				Stop();
		}
	}
}
