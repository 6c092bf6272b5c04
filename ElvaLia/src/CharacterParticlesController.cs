using System.Collections.Generic;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// The effects of a character (footprints, trails, skill particles), each described by a
	/// CharacterParticleConfig and asked for by its name.
	/// </summary>
	public class CharacterParticlesController : MonoBehaviour
	{
		#region Public Variables

		/// <summary>
		/// The character's effects; when left empty, the configs on this object and its children.
		/// </summary>
		public List<CharacterParticleConfig> Particles = new List<CharacterParticleConfig>();

		#endregion

		#region Unity Functions

		protected virtual void Awake()
		{
			if (Particles.Count == 0)
			{
				Particles.AddRange(GetComponentsInChildren<CharacterParticleConfig>(true));
			}
		}

		#endregion

		#region Public Functions

		/// <summary>
		/// The config of the effect with that name, null when the character has none.
		/// </summary>
		public CharacterParticleConfig GetParticleConfig(string particleName)
		{
			foreach (CharacterParticleConfig config in Particles)
			{
				if (config != null && config.Name == particleName)
				{
					return config;
				}
			}

			return null;
		}

		/// <summary>
		/// Shows and plays the effect with that name; returns its particle system, null when the
		/// character has no such effect or the effect has no particle system.
		/// </summary>
		public ParticleSystem PlayParticle(string particleName)
		{
			CharacterParticleConfig config = GetParticleConfig(particleName);

			return config != null ? config.Play() : null;
		}

		#endregion
	}
}
