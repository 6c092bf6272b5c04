using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// The game's sound manager: the settings' music and sound switches mute or unmute the music
	/// and the effects.
	/// </summary>
	public class Ben10SoundManager : SoundManager
	{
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
