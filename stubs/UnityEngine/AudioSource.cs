// Stand-in for the engine's AudioSource, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Keeps its settings and whether it plays; makes no sound. A clip that does not loop stops
	/// after its length in game time.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool mute;

		private bool playing;
		private bool paused;
		private float startTime;
		private float oneShotEnd;

		public bool isPlaying
		{
			get { return !paused && ((playing && clip != null && (loop || Time.time - startTime < clip.length)) || Time.time < oneShotEnd); }
		}

		public void Play()
		{
			playing = clip != null;
			paused = false;
			startTime = Time.time;
		}

		/// <summary>Plays the clip once over whatever plays, without changing clip.</summary>
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			if (clip != null)
			{
				oneShotEnd = Mathf.Max(oneShotEnd, Time.time + clip.length);
			}
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			oneShotEnd = 0f;
		}
	}
}
