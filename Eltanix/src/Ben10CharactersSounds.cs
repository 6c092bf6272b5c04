using System;
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// The sounds of a character: one or more clips per player state, callouts (positive and
	/// negative voice lines) and the skill's voice line. Where several clips fit, one is picked at
	/// random.
	/// </summary>
	public class Ben10CharactersSounds : MonoBehaviour
	{
		/// <summary>
		/// The clips of one player state.
		/// </summary>
		[Serializable]
		public class StateSounds
		{
			public Ben10PlayerStateEnum State;
			public List<AudioClip> Clips = new List<AudioClip>();
		}

		#region Public Variables

		public List<StateSounds> StatesSFX = new List<StateSounds>();
		public List<AudioClip> PositiveCalloutsSFX = new List<AudioClip>();
		public List<AudioClip> NegativeCalloutsSFX = new List<AudioClip>();
		public List<AudioClip> SkillSFX = new List<AudioClip>();

		#endregion

		#region Public Functions

		/// <summary>
		/// Plays a clip of that state; a state with no clips is silent.
		/// </summary>
		public void PlaySFXForState(Ben10PlayerStateEnum state)
		{
			StateSounds sounds = StatesSFX.Find(s => s != null && s.State == state);

			if (sounds != null)
			{
				PlayRandom(sounds.Clips);
			}
		}

		public void PlayCalloutSFX(bool isPositiveSFX)
		{
			PlayRandom(isPositiveSFX ? PositiveCalloutsSFX : NegativeCalloutsSFX);
		}

		public void PlaySkillSFX()
		{
			PlayRandom(SkillSFX);
		}

		#endregion

		#region Protected Functions

		protected void PlayRandom(List<AudioClip> clips)
		{
			if (clips != null && clips.Count > 0)
			{
				AudioClip clip = clips[UnityEngine.Random.Range(0, clips.Count)];

				if (clip != null)
				{
					Singleton<GameManager>.Instance.SoundManager.PlaySound(clip);
				}
			}
		}

		#endregion
	}
}
