// Stand-in for the engine's ParticleSystem, only the members this project calls.
namespace UnityEngine
{
	/// <summary>
	/// Keeps the playing state and draws nothing. It plays from creation, as a system set to play on
	/// awake does; a looping system lives until it is stopped or its emission is turned off, another
	/// one for its duration.
	/// </summary>
	public class ParticleSystem : Component
	{
		/// <summary>The emission module: a view on its system, as in the engine.</summary>
		public struct EmissionModule
		{
			private readonly ParticleSystem system;

			internal EmissionModule(ParticleSystem system)
			{
				this.system = system;
			}

			public bool enabled
			{
				get { return system.emissionEnabled; }
				set { system.emissionEnabled = value; }
			}
		}

		public bool loop = true;
		public float duration = 5f;

		private bool playing = true;
		private bool emissionEnabled = true;
		private float startTime = Time.time;

		public EmissionModule emission { get { return new EmissionModule(this); } }

		public bool isPlaying
		{
			get { return playing && gameObject.activeInHierarchy && (loop || Time.time - startTime < duration); }
		}

		public void Play(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = true;
				system.startTime = Time.time;
			}
		}

		public void Stop(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				system.playing = false;
			}
		}

		public void Clear(bool withChildren = true)
		{
			// No particles are simulated, so there are none to remove; the playing state stays.
		}

		public bool IsAlive(bool withChildren = true)
		{
			foreach (ParticleSystem system in Systems(withChildren))
			{
				if (system.isPlaying && system.emissionEnabled)
				{
					return true;
				}
			}
			return false;
		}

		private ParticleSystem[] Systems(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new ParticleSystem[] { this };
		}
	}
}
