// Stand-in for UnityEngine.SceneManagement.SceneManager: scene loads by name or build index. Scenes have no content
// here: a load destroys the roots not kept by DontDestroyOnLoad, makes the new scene active and raises sceneLoaded,
// where the host builds what the scene needs: components added then get the serializer's defaults, as a scene's own
// do. Loads complete at the start of the next frame, as in Unity.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		internal class SceneInfo
		{
			public string name;
			public int buildIndex;
			public bool loaded;
		}

		// Stand-in member: the build settings' scene list (index = build index). Empty by default; loading by name
		// works without it, and a scene not in it has build index -1.
		public static List<string> buildScenes = new List<string>();

		internal const int DontDestroyOnLoadHandle = -1;
		// Set while sceneLoaded runs: what is added then is the scene's content (GameObject.AddComponent).
		internal static bool s_Building;
		internal static readonly Dictionary<int, SceneInfo> s_Scenes = new Dictionary<int, SceneInfo>();
		internal static int s_ActiveHandle;
		static int s_NextHandle;

		public static event System.Action<Scene, LoadSceneMode> sceneLoaded;

		static SceneManager()
		{
			Reset();
		}

		// Back to the one unnamed scene that is open before the first load.
		internal static void Reset()
		{
			s_Scenes.Clear();
			SceneInfo first = new SceneInfo();
			first.name = string.Empty;
			first.buildIndex = -1;
			first.loaded = true;
			s_NextHandle = 1;
			s_ActiveHandle = s_NextHandle++;
			s_Scenes[s_ActiveHandle] = first;
		}

		public static Scene GetActiveScene()
		{
			return new Scene(s_ActiveHandle);
		}

		public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			LoadSceneAsync(sceneName, mode);
		}

		public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			LoadSceneAsync(sceneBuildIndex, mode);
		}

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
		{
			return Queue(sceneName, buildScenes.IndexOf(sceneName), mode);
		}

		public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode = LoadSceneMode.Single)
		{
			if (sceneBuildIndex < 0 || sceneBuildIndex >= buildScenes.Count)
			{
				Debug.LogError("Scene with build index: " + sceneBuildIndex + " couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			return Queue(buildScenes[sceneBuildIndex], sceneBuildIndex, mode);
		}

		static AsyncOperation Queue(string sceneName, int buildIndex, LoadSceneMode mode)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Work = () => Load(sceneName, buildIndex, mode);
			op.Queue();
			return op;
		}

		static void Load(string sceneName, int buildIndex, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (GameObject root in EngineLoop.Roots())
				{
					if (root.m_SceneHandle != DontDestroyOnLoadHandle && Object.IsAlive(root))
					{
						EngineLoop.DestroyNow(root);
					}
				}
				foreach (int handle in new List<int>(s_Scenes.Keys))
				{
					s_Scenes.Remove(handle);
				}
			}
			SceneInfo info = new SceneInfo();
			info.name = sceneName;
			info.buildIndex = buildIndex;
			info.loaded = true;
			int newHandle = s_NextHandle++;
			s_Scenes[newHandle] = info;
			if (mode == LoadSceneMode.Single)
			{
				s_ActiveHandle = newHandle;
			}
			if (sceneLoaded != null)
			{
				s_Building = true;
				try
				{
					sceneLoaded(new Scene(newHandle), mode);
				}
				catch (System.Exception e)
				{
					Debug.LogException(e);
				}
				s_Building = false;
			}
		}
	}
}
