// Stand-in for CodeStage.AntiCheat.ObscuredTypes.ObscuredPrefs (anti-cheat plug-in; not rebuilt): prefs kept through UnityEngine.PlayerPrefs.
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
	public static class ObscuredPrefs
	{
		// The plug-in keeps its values under keys of its own, apart from plain PlayerPrefs entries of
		// the same name; the stand-in does that with a prefix (the values are not encrypted).
		const string KeyPrefix = "ObscuredPrefs.";

		static string StoredKey(string key)
		{
			return KeyPrefix + key;
		}

		public static void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(StoredKey(key), value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return PlayerPrefs.GetInt(StoredKey(key), defaultValue);
		}

		public static void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(StoredKey(key), value);
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return PlayerPrefs.GetFloat(StoredKey(key), defaultValue);
		}

		public static void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(StoredKey(key), value ? 1 : 0);
		}

		public static bool GetBool(string key, bool defaultValue = false)
		{
			return PlayerPrefs.GetInt(StoredKey(key), defaultValue ? 1 : 0) != 0;
		}

		public static bool HasKey(string key)
		{
			return PlayerPrefs.HasKey(StoredKey(key));
		}

		public static void DeleteKey(string key)
		{
			PlayerPrefs.DeleteKey(StoredKey(key));
		}

		// As the plug-in's DeleteAll: every PlayerPrefs entry goes.
		public static void DeleteAll()
		{
			PlayerPrefs.DeleteAll();
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}
	}
}
