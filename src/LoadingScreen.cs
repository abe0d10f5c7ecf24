using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads scenes; one instance is kept across loads.
/// </summary>
public class LoadingScreen : MonoBehaviour {

	public static LoadingScreen Instance;

	void Awake () {
		// A copy coming with a reloaded scene gives way to the kept one.
		if (Instance != null && Instance != this) {
			Destroy (gameObject);
			return;
		}
		Instance = this;
		DontDestroyOnLoad (gameObject);
	}

	public void Load (int sceneIndex) {
		SceneManager.LoadScene (sceneIndex);
	}

	public void Load (string sceneName) {
		SceneManager.LoadScene (sceneName);
	}
}
