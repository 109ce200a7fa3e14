// Stand-in for UnityEngine.PlayerPrefs (engine not rebuilt): ints, floats and strings kept in a file in the data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public sealed class PlayerPrefs
	{
		static readonly Dictionary<string, object> s_values = new Dictionary<string, object>();
		static bool s_loaded;

		PlayerPrefs()
		{
		}

		static string FilePath { get { return Path.Combine(StandInSettings.DataDir, "playerprefs.txt"); } }

		// Drops what was not saved and reads the file again.
		internal static void Reload()
		{
			s_values.Clear();
			s_loaded = false;
			Load();
		}

		static void Load()
		{
			if (s_loaded)
			{
				return;
			}
			s_loaded = true;
			string path = FilePath;
			if (!File.Exists(path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string key = Unescape(parts[1]);
				string value = Unescape(parts[2]);
				int i;
				float f;
				if (parts[0] == "i" && int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
				{
					s_values[key] = i;
				}
				else if (parts[0] == "f" && float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
				{
					s_values[key] = f;
				}
				else if (parts[0] == "s")
				{
					s_values[key] = value;
				}
			}
		}

		/// <summary>
		/// Nothing in this class writes the file except this method, so values set since the last
		/// call are lost when the process ends; Unity also writes preferences by itself when the
		/// application quits.
		/// </summary>
		public static void Save()
		{
			Load();
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> kv in s_values)
			{
				string kind = kv.Value is int ? "i" : kv.Value is float ? "f" : "s";
				string value = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(kind).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			string path = FilePath;
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
			string tmp = path + ".tmp";
			File.WriteAllText(tmp, sb.ToString(), new UTF8Encoding(false));
			File.Move(tmp, path, true);
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder(s.Length);
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else
				{
					sb.Append(c);
				}
			}
			return sb.ToString();
		}

		public static void SetInt(string key, int value)
		{
			Load();
			s_values[key] = value;
		}

		public static void SetFloat(string key, float value)
		{
			Load();
			s_values[key] = value;
		}

		public static void SetString(string key, string value)
		{
			Load();
			s_values[key] = value ?? "";
		}

		// A key stored with another type reads as the default, as in the engine.
		public static int GetInt(string key, int defaultValue)
		{
			Load();
			object v;
			return s_values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static float GetFloat(string key, float defaultValue)
		{
			Load();
			object v;
			return s_values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }

		public static string GetString(string key, string defaultValue)
		{
			Load();
			object v;
			return s_values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static bool HasKey(string key)
		{
			Load();
			return s_values.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Load();
			s_values.Remove(key);
		}

		public static void DeleteAll()
		{
			Load();
			s_values.Clear();
		}
	}
}
