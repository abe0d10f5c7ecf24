// Stand-in for Unity's Application: the save folder the host sets, the loaded scene, the build's scene count, URLs opened.
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Application
	{
		public static string persistentDataPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "persistentData");
		public static readonly List<string> OpenedURLs = new List<string>();

		public static string loadedLevelName { get { return SceneManager.loadedSceneName; } }
		public static int levelCount { get { return SceneManager.BuildScenes.Length; } }

		public static void OpenURL(string url)
		{
			Debug.Log("OpenURL " + url);
			OpenedURLs.Add(url);
		}
	}
}
