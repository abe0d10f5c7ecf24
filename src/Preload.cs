using UnityEngine;

/// <summary>
/// Starts loading scene index 1 as soon as this object starts.
/// </summary>
public class Preload : MonoBehaviour {

	// Use this for initialization
    void Start()
    {
        LoadingScreen.Instance.Load(1);
    }
	// Update is called once per frame
	void Update () {
	
	}
}
