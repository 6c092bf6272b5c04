/*
 * Switches level music when launched. It registers a looping SoundEffect built from MusicClip with
 * the sound manager, then plays it by clip name with 2f passed for both timing arguments; a null
 * clip does nothing.
 */
using UnityEngine;

namespace Eltanix {
	public class ChangeLevelMusicTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        public AudioClip MusicClip;

        #endregion

        #region BASE METHODS

        public override void LaunchTrigger()
		{
            if (MusicClip != null)
            {
                // Registration comes before PlayMusic, which looks the music up by the clip's
                // name.
                SoundEffect _Music = new SoundEffect(MusicClip);
                _Music.loop = true;
                ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).RegisterSound(_Music, true);
                ((Ben10SoundManager)Ben10GameManager.Instance.SoundManager).PlayMusic(MusicClip.name, false, 2f, 2f);
            }
        }

        #endregion
    }
}
