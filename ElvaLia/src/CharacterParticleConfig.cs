using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// One effect of a character: its name, the prefab to show and where to show it. The prefab
	/// is instantiated the first time the effect is asked for and the instance is reused after.
	/// </summary>
	public class CharacterParticleConfig : MonoBehaviour
	{
		#region Public Variables

		public string Name = string.Empty;
		public GameObject Prefab = null;

		/// <summary>
		/// Parent of the instance; this object when not set.
		/// </summary>
		public Transform Container = null;

		#endregion

		#region Protected Variables

		protected GameObject Instance;

		#endregion

		#region Public Functions

		/// <summary>
		/// The effect's instance, created under the container at its origin on the first call.
		/// </summary>
		public GameObject GetInstance()
		{
			if (Instance == null && Prefab != null)
			{
				Transform parent = Container != null ? Container : transform;

				Instance = Instantiate(Prefab, parent.position, parent.rotation, parent);
			}

			return Instance;
		}

		/// <summary>
		/// Shows the instance and plays its particle system from the start; returns that system.
		/// </summary>
		public virtual ParticleSystem Play()
		{
			GameObject instance = GetInstance();

			if (instance == null)
			{
				return null;
			}

			instance.SetActive(true);
			ParticleSystem particle = instance.GetComponent<ParticleSystem>();

			if (particle != null)
			{
				particle.Stop(true);
				particle.Play(true);
			}

			return particle;
		}

		#endregion
	}
}
