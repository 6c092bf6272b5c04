using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// The game's sound manager: the settings' music and sound switches mute or unmute the music
	/// and the effects, and no music or effect is played while its switch is off.
	/// </summary>
	public class Ben10SoundManager : SoundManager
	{
		public override void PlayMusic(string soundName, bool restart, float fadeOutTime, float fadeInTime)
		{
			if (Ben10GameManager.Instance.Settings.MusicEnabled)
			{
				base.PlayMusic(soundName, restart, fadeOutTime, fadeInTime);
			}
		}

		public override void PlaySound(AudioClip clip)
		{
			if (Ben10GameManager.Instance.Settings.SoundEnabled)
			{
				base.PlaySound(clip);
			}
		}

		/// <summary>
		/// Music on or off; a muted music keeps playing silently, so it comes back in place.
		/// </summary>
		public virtual void SetMusicVolume(bool enabled)
		{
			Init();
			MusicSource.mute = !enabled;
		}

		/// <summary>
		/// Sound effects on or off.
		/// </summary>
		public virtual void SetSFXVolume(bool enabled)
		{
			Init();
			SFXSource.mute = !enabled;
		}
	}
}
