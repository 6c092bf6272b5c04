using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace ElvaLia
{
	/// <summary>
	/// Plays the game's sounds: one-shot effects on SFXSource and one music at a time on
	/// MusicSource. Music is played by the name of a registered SoundEffect, crossing over from the
	/// current one with a fade out and a fade in (in real time, so it also runs while paused).
	/// </summary>
	public class SoundManager : MonoBehaviour
	{
		#region Public Variables

		public AudioSource MusicSource;
		public AudioSource SFXSource;

		/// <summary>
		/// Volume the music fades in to.
		/// </summary>
		public float MusicVolume = 1f;

		#endregion

		#region Protected Variables

		protected Dictionary<string, SoundEffect> Sounds = new Dictionary<string, SoundEffect>();
		protected Coroutine MusicFade;

		#endregion

		#region Public Functions

		/// <summary>
		/// Makes sure both audio sources exist on this object.
		/// </summary>
		public virtual void Init()
		{
			if (MusicSource == null)
			{
				MusicSource = gameObject.AddComponent<AudioSource>();
			}

			if (SFXSource == null)
			{
				SFXSource = gameObject.AddComponent<AudioSource>();
			}
		}

		/// <summary>
		/// Registers a sound by its clip name; an existing one with that name is replaced only with
		/// overwrite.
		/// </summary>
		public virtual void RegisterSound(SoundEffect sound, bool overwrite)
		{
			if (sound != null && sound.clip != null && (overwrite || !Sounds.ContainsKey(sound.clip.name)))
			{
				Sounds[sound.clip.name] = sound;
			}
		}

		public virtual void PlaySound(AudioClip clip)
		{
			if (clip != null)
			{
				Init();
				SFXSource.PlayOneShot(clip);
			}
		}

		/// <summary>
		/// Plays the registered music with that name: the current music fades out over
		/// fadeOutTime, then the new one fades in over fadeInTime. The music already playing is
		/// started again only with restart.
		/// </summary>
		public virtual void PlayMusic(string soundName, bool restart, float fadeOutTime, float fadeInTime)
		{
			SoundEffect music;

			if (!Sounds.TryGetValue(soundName, out music))
			{
				Debug.LogWarning("SoundManager: no sound registered as " + soundName);
				return;
			}

			Init();

			if (!restart && MusicSource.clip == music.clip && MusicSource.isPlaying)
			{
				return;
			}

			Debug.Log("[SoundManager] Music " + soundName);
			ChangeMusic(FadeMusic(music, fadeOutTime, fadeInTime));
		}

		/// <summary>
		/// Fades the music out over fadeOutTime, then stops it.
		/// </summary>
		public virtual void StopMusic(float fadeOutTime)
		{
			Init();
			ChangeMusic(FadeMusic(null, fadeOutTime, 0f));
		}

		#endregion

		#region Protected Functions

		protected void ChangeMusic(IEnumerator fade)
		{
			if (MusicFade != null)
			{
				StopCoroutine(MusicFade);
			}

			MusicFade = StartCoroutine(fade);
		}

		/// <summary>
		/// Fades the current music out, then, when music is given, starts it and fades it in.
		/// </summary>
		protected IEnumerator FadeMusic(SoundEffect music, float fadeOutTime, float fadeInTime)
		{
			if (MusicSource.isPlaying)
			{
				float startVolume = MusicSource.volume;

				for (float time = 0f; time < fadeOutTime; time += Time.unscaledDeltaTime)
				{
					MusicSource.volume = Mathf.Lerp(startVolume, 0f, time / fadeOutTime);
					yield return null;
				}
			}

			MusicSource.Stop();

			if (music != null)
			{
				MusicSource.clip = music.clip;
				MusicSource.loop = music.loop;
				MusicSource.volume = 0f;
				MusicSource.Play();

				for (float time = 0f; time < fadeInTime; time += Time.unscaledDeltaTime)
				{
					MusicSource.volume = Mathf.Lerp(0f, MusicVolume, time / fadeInTime);
					yield return null;
				}

				MusicSource.volume = MusicVolume;
			}

			MusicFade = null;
		}

		#endregion
	}
}
