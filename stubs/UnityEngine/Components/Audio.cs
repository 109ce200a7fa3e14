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

		// For Resources.Load: the length is read from a WAV or Ogg Vorbis file's headers (other
		// files give a clip of no length). No sound is decoded.
		internal static AudioClip StandInLoad(string file)
		{
			byte[] d = System.IO.File.ReadAllBytes(file);
			int channels = 0, frequency = 0;
			long samples = 0;
			if (d.Length >= 12 && Ascii(d, 0, "RIFF") && Ascii(d, 8, "WAVE"))
			{
				int bits = 16;
				for (int i = 12; i + 8 <= d.Length; )
				{
					int size = System.BitConverter.ToInt32(d, i + 4);
					if (Ascii(d, i, "fmt ") && i + 24 <= d.Length)
					{
						channels = System.BitConverter.ToInt16(d, i + 10);
						frequency = System.BitConverter.ToInt32(d, i + 12);
						bits = System.BitConverter.ToInt16(d, i + 22);
					}
					else if (Ascii(d, i, "data") && channels > 0 && bits > 0)
						samples = size / (channels * (bits / 8));
					i += 8 + size + (size & 1);
				}
			}
			else if (d.Length >= 40 && Ascii(d, 0, "OggS") && Ascii(d, 29, "vorbis"))
			{
				channels = d[39];
				frequency = System.BitConverter.ToInt32(d, 40);
				// The last page's granule position is the stream's sample count.
				for (int i = d.Length - 14; i >= 0; i--)
				{
					if (Ascii(d, i, "OggS"))
					{
						samples = System.BitConverter.ToInt64(d, i + 6);
						break;
					}
				}
			}
			return Create(System.IO.Path.GetFileNameWithoutExtension(file), (int)samples, channels, frequency, false, false);
		}

		static bool Ascii(byte[] d, int at, string text)
		{
			if (at < 0 || at + text.Length > d.Length)
				return false;
			for (int i = 0; i < text.Length; i++)
			{
				if (d[at + i] != text[i])
					return false;
			}
			return true;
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
			if (!enabled || !gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Can not play a disabled audio source");
				return;
			}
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
