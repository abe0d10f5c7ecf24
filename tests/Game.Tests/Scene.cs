using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
	/// <summary>Builds what a test's scene holds: a fresh engine, an empty save folder, and objects made the way the scene holds them.</summary>
	public static class Scene
	{
		public static string Fresh(string sceneName = "powergen")
		{
			Engine.Reset(sceneName);
			PlayerPrefs.DeleteAll();
			string dir = Path.Combine(Path.GetTempPath(), "game-tests", Path.GetRandomFileName());
			Directory.CreateDirectory(dir);
			Application.persistentDataPath = dir;
			return dir;
		}

		public static GameObject Object(string name, string tag = "Untagged", Transform parent = null)
		{
			GameObject go = new GameObject(name) { tag = tag };
			if (parent != null) go.transform.SetParent(parent, false);
			return go;
		}
	}
}
