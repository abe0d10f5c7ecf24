using UnityEngine;

/// <summary>
/// Holds the sound clips an AudioSource's owner plays by index.
/// </summary>
public class SoundClips : MonoBehaviour {
	public AudioClip[] sounds;
}
