// Stand-in for Unity's SceneManager: the build's scene list (project data in ProjectSettings/EditorBuildSettings.txt),
// and LoadScene, which at the end of the frame destroys every object not kept by DontDestroyOnLoad and
// makes the named scene the loaded one; the host builds that scene's objects on Engine.SceneLoaded.
using System;
using System.IO;

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static string[] scenes;
		internal static string loadedSceneName = "";

		public static string[] BuildScenes
		{
			get
			{
				return scenes ?? (scenes = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "EditorBuildSettings.txt")));
			}
		}

		public static void LoadScene(string sceneName)
		{
			if (Array.IndexOf(BuildScenes, sceneName) < 0) throw new ArgumentException("Scene '" + sceneName + "' is not in the build");
			Engine.pendingScene = sceneName;
		}
		public static void LoadScene(int sceneBuildIndex) { LoadScene(BuildScenes[sceneBuildIndex]); }
	}
}
