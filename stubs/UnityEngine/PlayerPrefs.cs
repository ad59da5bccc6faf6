// Stand-in for UnityEngine.PlayerPrefs: typed keys kept in PlayerPrefs.json in Application.persistentDataPath.
// Every change is written to the file at once, so the values survive a restart even without Save or a clean quit.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		class Store
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Store s_Store;
		static string s_LoadedFrom;

		// The store of the current data folder (tests may point GAME_DATA_PATH elsewhere between runs).
		static Store Current()
		{
			string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
			// Unity keeps preferences in one place that does not follow persistentDataPath; here a
			// changed folder drops the cached store and reads that folder's file, or starts empty
			// when it has none.
			if (s_Store == null || s_LoadedFrom != file)
			{
				s_LoadedFrom = file;
				s_Store = File.Exists(file) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(file)) : new Store();
			}
			return s_Store;
		}

		static void Write()
		{
			File.WriteAllText(s_LoadedFrom, JsonSerializer.Serialize(s_Store));
		}

		static void Remove(Store s, string key)
		{
			s.ints.Remove(key);
			s.floats.Remove(key);
			s.strings.Remove(key);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			int value;
			return Current().ints.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static float GetFloat(string key, float defaultValue = 0f)
		{
			float value;
			return Current().floats.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			string value;
			return Current().strings.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Store s = Current();
			Remove(s, key);
			s.ints[key] = value;
			Write();
		}

		public static void SetFloat(string key, float value)
		{
			Store s = Current();
			Remove(s, key);
			s.floats[key] = value;
			Write();
		}

		public static void SetString(string key, string value)
		{
			Store s = Current();
			Remove(s, key);
			s.strings[key] = value;
			Write();
		}

		public static bool HasKey(string key)
		{
			Store s = Current();
			return s.ints.ContainsKey(key) || s.floats.ContainsKey(key) || s.strings.ContainsKey(key);
		}

		public static void DeleteKey(string key)
		{
			Remove(Current(), key);
			Write();
		}

		public static void DeleteAll()
		{
			Store s = Current();
			s.ints.Clear();
			s.floats.Clear();
			s.strings.Clear();
			Write();
		}

		public static void Save()
		{
			Current();
			Write();
		}
	}
}
