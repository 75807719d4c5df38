// Stand-in for Unity: PlayerPrefs kept in a file under Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// value kept with its type: "i:" or "s:" in front
		static Dictionary<string, string> prefs;

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "prefs.json"); }
		}

		// drops the in-memory values; they are read again from the persistent folder
		internal static void Reload()
		{
			prefs = null;
		}

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (prefs == null)
				{
					prefs = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
						: new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		static void Set(string key, string typed)
		{
			Prefs[key] = typed;
			Save();
		}

		static string Get(string key, string type)
		{
			string v;
			if (Prefs.TryGetValue(key, out v) && v.StartsWith(type))
				return v.Substring(2);
			return null;
		}

		public static void SetInt(string key, int value)
		{
			Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture));
		}

		public static void SetString(string key, string value)
		{
			Set(key, "s:" + value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v = Get(key, "i:");
			return v == null ? defaultValue : int.Parse(v, CultureInfo.InvariantCulture);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string v = Get(key, "s:");
			return v == null ? defaultValue : v;
		}

		public static bool HasKey(string key)
		{
			return Prefs.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			if (Prefs.Remove(key))
				Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}
