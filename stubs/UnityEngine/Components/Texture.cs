// Stand-in for UnityEngine.Texture, Texture2D, RenderTexture and RenderBuffer (engine not rebuilt; nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		protected int m_width;
		protected int m_height;

		public virtual int width { get { return m_width; } set { m_width = value; } }
		public virtual int height { get { return m_height; } set { m_height = value; } }
		public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
		public TextureWrapMode wrapMode { get; set; } = TextureWrapMode.Repeat;
		public float mipMapBias { get; set; }
	}

	public class Texture2D : Texture
	{
		Color32[] m_pixels;
		byte[] m_image;

		public TextureFormat format { get; private set; }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height, format, mipmap, false)
		{
		}

		/// <summary>
		/// The mipmap and linear arguments are ignored here; Unity builds mip levels and picks
		/// linear or sRGB sampling from them.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format, bool mipmap, bool linear)
		{
			m_width = width;
			m_height = height;
			this.format = format;
			m_pixels = new Color32[width * height];
		}

		public void SetPixels32(Color32[] colors)
		{
			// Any array length is kept here; Unity rejects an array shorter than width times
			// height.
			m_pixels = (Color32[])colors.Clone();
		}

		/// <summary>
		/// This is empty here; Unity uploads the pixels to the graphics device and, with
		/// makeNoLongerReadable, frees the readable copy.
		/// </summary>
		public void Apply(bool updateMipmaps, bool makeNoLongerReadable)
		{
		}

		// Keeps the bytes and, as the engine does, takes the size from a PNG or JPEG header;
		// returns false for data that is neither.
		public bool LoadImage(byte[] data)
		{
			int w, h;
			if (data == null || !ReadImageSize(data, out w, out h))
				return false;
			m_image = (byte[])data.Clone();
			m_width = w;
			m_height = h;
			// The pixels stay all zero here, rather than holding the decoded image as they do in
			// Unity.
			m_pixels = new Color32[w * h];
			return true;
		}

		static bool ReadImageSize(byte[] d, out int w, out int h)
		{
			w = h = 0;
			if (d.Length >= 24 && d[0] == 0x89 && d[1] == 'P' && d[2] == 'N' && d[3] == 'G')
			{
				w = (d[16] << 24) | (d[17] << 16) | (d[18] << 8) | d[19];
				h = (d[20] << 24) | (d[21] << 16) | (d[22] << 8) | d[23];
				return w > 0 && h > 0;
			}
			if (d.Length < 4 || d[0] != 0xFF || d[1] != 0xD8)
				return false;
			int i = 2;
			while (i + 9 < d.Length)
			{
				if (d[i] != 0xFF)
					return false;
				int marker = d[i + 1];
				int len = (d[i + 2] << 8) | d[i + 3];
				// Start-of-frame markers carry height then width.
				if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
				{
					h = (d[i + 5] << 8) | d[i + 6];
					w = (d[i + 7] << 8) | d[i + 8];
					return w > 0 && h > 0;
				}
				i += 2 + len;
			}
			return false;
		}
	}

	public struct RenderBuffer
	{
		internal RenderTexture m_texture;
		internal bool m_depth;
	}

	public class RenderTexture : Texture
	{
		static readonly List<RenderTexture> s_pool = new List<RenderTexture>();

		public int depth { get; set; }
		public RenderTextureFormat format { get; set; }

		public static RenderTexture active { get; set; }

		public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
		{
		}

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
		{
			m_width = width;
			m_height = height;
			this.depth = depth;
			this.format = format;
		}

		internal static void ResetState()
		{
			s_pool.Clear();
			active = null;
		}

		public RenderBuffer colorBuffer { get { return new RenderBuffer { m_texture = this }; } }
		public RenderBuffer depthBuffer { get { return new RenderBuffer { m_texture = this, m_depth = true }; } }

		public void DiscardContents()
		{
		}

		// A released texture of the same size, depth and format is handed out again, as the engine does.
		public static RenderTexture GetTemporary(int width, int height, int depthBuffer = 0, RenderTextureFormat format = RenderTextureFormat.Default)
		{
			for (int i = 0; i < s_pool.Count; i++)
			{
				RenderTexture rt = s_pool[i];
				if (rt && rt.width == width && rt.height == height && rt.depth == depthBuffer && rt.format == format)
				{
					s_pool.RemoveAt(i);
					return rt;
				}
			}
			return new RenderTexture(width, height, depthBuffer, format);
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp && !s_pool.Contains(temp))
				s_pool.Add(temp);
		}
	}
}
