// Stand-in for Unity: AudioSource keeps its playing state against unscaled time; no sound is made.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;
		bool paused;
		float startedAt;
		float pausedElapsed;
		float oneShotEnd = -1f;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }

		float Elapsed
		{
			get { return paused ? pausedElapsed : Time.unscaledTime - startedAt; }
		}

		float Length
		{
			get { return clip == null ? 0f : clip.length; }
		}

		// a clip not looping plays until its length has passed
		bool Sounding
		{
			get { return playing && clip != null && (loop ? Length > 0f : Elapsed < Length); }
		}

		public bool isPlaying
		{
			get { return (Sounding && !paused) || Time.unscaledTime < oneShotEnd; }
		}

		// playback position in seconds; back to 0 once the clip has ended
		public float time
		{
			get
			{
				if (!Sounding)
					return 0f;
				return loop ? Elapsed % Length : Elapsed;
			}
		}

		public void Play()
		{
			if (clip == null)
				return;
			playing = true;
			paused = false;
			startedAt = Time.unscaledTime;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			oneShotEnd = -1f;
		}

		public void Pause()
		{
			if (playing && !paused)
			{
				pausedElapsed = Elapsed;
				paused = true;
			}
		}

		public void UnPause()
		{
			if (paused)
			{
				startedAt = Time.unscaledTime - pausedElapsed;
				paused = false;
			}
		}

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip != null && Time.unscaledTime + clip.length > oneShotEnd)
				oneShotEnd = Time.unscaledTime + clip.length;
		}
	}
}
