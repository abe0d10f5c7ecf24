// Stand-ins for Unity's AudioClip (a named sound of a given length) and AudioSource (plays clips;
// no sound is made, every clip it plays is recorded in Played).
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; private set; }

		public static AudioClip Create(string name, float length) { return new AudioClip { name = name, length = length }; }
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return Create(name, (float)lengthSamples / frequency);
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public List<AudioClip> Played = new List<AudioClip>();
		bool playing;
		float playStart;

		// Playing from Play until Stop or the clip's end.
		public bool isPlaying { get { return playing && clip != null && Time.time - playStart < clip.length; } }

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			playStart = Time.time;
			Played.Add(clip);
		}
		public void Stop() { playing = false; }
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) Played.Add(clip); }
	}
}
