using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// The sounds of an enemy: one or more clips per enemy state, one picked at random when the
	/// enemy enters that state.
	/// </summary>
	public class Ben10EnemySounds : MonoBehaviour
	{
		/// <summary>
		/// The clips of one enemy state.
		/// </summary>
		[Serializable]
		public class StateSounds
		{
			public EnemyStatesEnum State;
			public List<AudioClip> Clips = new List<AudioClip>();
		}

		public List<StateSounds> StatesSFX = new List<StateSounds>();

		/// <summary>
		/// Plays a clip of that state; a state with no clips is silent.
		/// </summary>
		public void PlaySFXForState(EnemyStatesEnum state)
		{
			StateSounds sounds = StatesSFX.Find(s => s != null && s.State == state);

			if (sounds != null && sounds.Clips != null && sounds.Clips.Count > 0)
			{
				AudioClip clip = sounds.Clips[UnityEngine.Random.Range(0, sounds.Clips.Count)];

				if (clip != null)
				{
					Singleton<GameManager>.Instance.SoundManager.PlaySound(clip);
				}
			}
		}
	}
}
