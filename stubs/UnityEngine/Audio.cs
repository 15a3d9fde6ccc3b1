// Stand-in for the Unity engine: sound (AudioClip, AudioSource, AudioListener); what starts playing is printed as a line.
using System;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	// No clip lengths: Play keeps isPlaying true until Stop or Pause; a one-shot has length 0, so it ends at once.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool playOnAwake = true;
		public float dopplerLevel = 1f;
		public bool isPlaying { get; private set; }

		public void Play()
		{
			if (clip == null || !isActiveAndEnabled) {
				return;
			}
			isPlaying = true;
			Console.WriteLine("[sound] play " + clip.name);
		}
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip == null || !isActiveAndEnabled) {
				return;
			}
			Console.WriteLine("[sound] one-shot " + clip.name);
		}
	}

	public static class AudioListener
	{
		public static float volume = 1f;
		public static bool pause;
	}
}
