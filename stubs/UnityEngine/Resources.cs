// Stand-in for UnityEngine.Resources: loads from the Resources folder (GAME_RESOURCES_PATH, else "Resources" beside the
// build output); paths are case-insensitive and have no extension, as in Unity.
// - GameObject (and a component type, which gives that component of it): <path>.prefab.json, read by PrefabReader
//   into a template kept outside the scene.
// - TextAsset: <path> with .txt .xml .json .bytes .csv .flam .html .htm .yaml or .fnt.
// - Any other asset type (Sprite, Texture2D, AudioClip, Font, Material, AudioMixerGroup, ...): the art is not shipped,
//   so it is a blank placeholder of that type, named after the file (the last part of the path).
// - LoadAll of an art type is a sliced sheet of blanks named <file>_0, <file>_1, ...: as many as the number in
//   <path>.sheet.txt if that file exists, else 64.
// - Untyped Load: the prefab, else the text asset; null when no file provides either, as Unity gives for a missing asset.
// The same path and type give the same object on every load.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] s_TextExtensions = { ".txt", ".xml", ".json", ".bytes", ".csv", ".flam", ".html", ".htm", ".yaml", ".fnt" };
		const int DefaultSheetSize = 64;

		static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();
		static readonly Dictionary<string, Object[]> s_Sheets = new Dictionary<string, Object[]>();
		internal static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();
		// Lower-case relative file path (with '/') -> full path, for the folder indexed last.
		static Dictionary<string, string> s_Files;
		static string s_IndexedRoot;

		static string Root
		{
			get
			{
				string root = Environment.GetEnvironmentVariable("GAME_RESOURCES_PATH");
				return string.IsNullOrEmpty(root) ? Path.Combine(AppContext.BaseDirectory, "Resources") : root;
			}
		}

		internal static string FindFile(string relativePath)
		{
			string root = Root;
			if (s_Files == null || s_IndexedRoot != root)
			{
				s_IndexedRoot = root;
				s_Files = new Dictionary<string, string>();
				if (Directory.Exists(root))
				{
					foreach (string file in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
					{
						string key = Path.GetRelativePath(root, file).Replace('\\', '/').ToLowerInvariant();
						s_Files[key] = file;
					}
				}
			}
			string found;
			return s_Files.TryGetValue(relativePath.Replace('\\', '/').ToLowerInvariant(), out found) ? found : null;
		}

		static string FileName(string path)
		{
			int slash = path.LastIndexOf('/');
			return slash < 0 ? path : path.Substring(slash + 1);
		}

		static bool IsArt(Type type)
		{
			return typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject)
				&& type != typeof(TextAsset) && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract;
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			string key = systemTypeInstance.FullName + "|" + path.ToLowerInvariant();
			Object loaded;
			if (s_Loaded.TryGetValue(key, out loaded))
			{
				return loaded;
			}
			if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject))
			{
				loaded = LoadPrefab(path);
				if (ReferenceEquals(loaded, null) && systemTypeInstance == typeof(Object))
				{
					loaded = LoadText(path);
				}
			}
			else if (typeof(Component).IsAssignableFrom(systemTypeInstance))
			{
				GameObject prefab = LoadPrefab(path);
				loaded = ReferenceEquals(prefab, null) ? null : prefab.GetComponent(systemTypeInstance);
			}
			else if (systemTypeInstance == typeof(TextAsset))
			{
				loaded = LoadText(path);
			}
			else if (IsArt(systemTypeInstance))
			{
				loaded = Blank(systemTypeInstance, FileName(path));
			}
			if (!ReferenceEquals(loaded, null))
			{
				s_Loaded[key] = loaded;
			}
			return loaded;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			if (!IsArt(typeof(T)))
			{
				T single = Load<T>(path);
				return ReferenceEquals(single, null) ? new T[0] : new T[] { single };
			}
			string key = typeof(T).FullName + "|" + path.ToLowerInvariant();
			Object[] sheet;
			if (!s_Sheets.TryGetValue(key, out sheet))
			{
				int count = DefaultSheetSize;
				string sizeFile = FindFile(path + ".sheet.txt");
				if (sizeFile != null)
				{
					count = int.Parse(File.ReadAllText(sizeFile).Trim());
				}
				sheet = new Object[count];
				for (int i = 0; i < count; i++)
				{
					sheet[i] = Blank(typeof(T), FileName(path) + "_" + i);
				}
				s_Sheets[key] = sheet;
			}
			T[] result = new T[sheet.Length];
			Array.Copy(sheet, result, sheet.Length);
			return result;
		}

		// Loaded at once; the request reports done at the next frame start.
		public static ResourceRequest LoadAsync<T>(string path) where T : Object
		{
			ResourceRequest request = new ResourceRequest();
			request.m_Asset = Load(path, typeof(T));
			request.Queue();
			return request;
		}

		static Object Blank(Type type, string name)
		{
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = name;
			return blank;
		}

		static TextAsset LoadText(string path)
		{
			foreach (string extension in s_TextExtensions)
			{
				string file = FindFile(path + extension);
				if (file != null)
				{
					TextAsset asset = new TextAsset(File.ReadAllBytes(file));
					asset.name = FileName(path);
					return asset;
				}
			}
			return null;
		}

		static GameObject LoadPrefab(string path)
		{
			string key = path.ToLowerInvariant();
			GameObject prefab;
			if (s_Prefabs.TryGetValue(key, out prefab))
			{
				return prefab;
			}
			string file = FindFile(path + ".prefab.json");
			if (file == null)
			{
				return null;
			}
			return PrefabReader.Read(file, key);
		}

		internal static void Reset()
		{
			s_Loaded.Clear();
			s_Sheets.Clear();
			s_Prefabs.Clear();
			s_Files = null;
		}
	}
}
