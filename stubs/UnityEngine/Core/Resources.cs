// Stand-in for UnityEngine.Resources and TextAsset (engine not rebuilt): assets from the STANDIN_RESOURCES folder; a missing one is null.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public sealed class Resources
	{
		static readonly string[] s_text_extensions = { ".txt", ".bytes", ".json", ".xml", ".html", ".htm", ".csv", ".yaml", ".fnt" };
		static readonly string[] s_image_extensions = { ".png", ".jpg", ".jpeg" };
		static readonly Dictionary<(string, Type), Object> s_loaded = new Dictionary<(string, Type), Object>();

		Resources()
		{
		}

		internal static void Reset()
		{
			s_loaded.Clear();
		}

		// The path is relative to the folder and has no extension, as in the engine: "a/b" finds
		// "a/b.txt" or "a/b.png". Text-like files give a TextAsset; images give a Texture2D; a
		// type with a static StandInLoad(string file) makes its own; other engine types a blank one.
		public static Object Load(string path, Type systemTypeInstance)
		{
			string root = StandInSettings.ResourcesDir;
			if (string.IsNullOrEmpty(path) || string.IsNullOrEmpty(root) || systemTypeInstance == null)
			{
				return null;
			}
			Object cached;
			if (s_loaded.TryGetValue((path, systemTypeInstance), out cached) && cached)
			{
				return cached;
			}
			string dir = Path.Combine(root, Path.GetDirectoryName(path) ?? "");
			string stem = Path.GetFileName(path);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			foreach (string file in Directory.GetFiles(dir))
			{
				if (Path.GetFileNameWithoutExtension(file) != stem)
				{
					continue;
				}
				Object asset = Make(file, systemTypeInstance);
				if (asset)
				{
					asset.name = stem;
					s_loaded[(path, systemTypeInstance)] = asset;
					return asset;
				}
			}
			return null;
		}

		static Object Make(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			if (Array.IndexOf(s_text_extensions, ext) >= 0 && type.IsAssignableFrom(typeof(TextAsset)))
			{
				return new TextAsset(File.ReadAllBytes(file));
			}
			MethodInfo own = type.GetMethod("StandInLoad", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { typeof(string) }, null);
			if (own != null)
			{
				return own.Invoke(null, new object[] { file }) as Object;
			}
			Type texture = typeof(Object).Assembly.GetType("UnityEngine.Texture2D");
			if (Array.IndexOf(s_image_extensions, ext) >= 0 && texture != null && type.IsAssignableFrom(texture))
			{
				Object tex = (Object)Activator.CreateInstance(texture, 1, 1);
				MethodInfo load = texture.GetMethod("LoadImage", new Type[] { typeof(byte[]) });
				if (load != null)
				{
					load.Invoke(tex, new object[] { File.ReadAllBytes(file) });
				}
				return tex;
			}
			if (type != typeof(Object) && !type.IsAbstract && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject)
				&& Array.IndexOf(s_text_extensions, ext) < 0 && type.GetConstructor(Type.EmptyTypes) != null)
			{
				return (Object)Activator.CreateInstance(type);
			}
			return null;
		}

		public static Object[] FindObjectsOfTypeAll(Type type)
		{
			return Engine.FindObjects(type, true);
		}

		// Nothing is held beyond what the game references; done at once.
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.m_done = true;
			return op;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes ?? new byte[0];
		}

		public string text
		{
			get
			{
				bool bom = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF;
				return bom ? System.Text.Encoding.UTF8.GetString(m_bytes, 3, m_bytes.Length - 3) : System.Text.Encoding.UTF8.GetString(m_bytes);
			}
		}
		public byte[] bytes { get { return m_bytes; } }

		public override string ToString()
		{
			return text;
		}
	}
}
