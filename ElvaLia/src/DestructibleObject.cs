using System;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Module object the player can destroy or avoid. Listeners (score, combos, achievements) hear
	/// of it through the static OnDied and OnAvoided events.
	/// </summary>
	public class DestructibleObject : ModuleObject
	{
		public static event Action<DestructibleObject> OnDied = null;
		public static event Action<DestructibleObject> OnAvoided = null;

		public ParticleSystem DestructionParticle = null;
		public AudioClip DestructionSFX = null;
		public Transform DestructionParticleContainer = null;
		public Transform AttackPosition = null;

		public float ScorePerAvoided = 0;
		public float ScorePerDefeated = 0;

		/// <summary>
		/// While locked the object keeps its current state: detectors do not start new actions.
		/// </summary>
		public bool IsStateLocked = false;

		protected override void Awake()
		{
			base.Awake();

			if (AttackPosition == null)
			{
				AttackPosition = transform;
			}

			if (DestructionParticleContainer == null)
			{
				DestructionParticleContainer = AttackPosition;
			}
		}

		/// <summary>
		/// A plain destructible breaks at the first hit: listeners are told, effects are played
		/// and the object is removed.
		/// </summary>
		public virtual void GetHurt(int attack, bool applyPushIfPossible = true)
		{
			NotifyDied();
			DestroyObject();
			Destroy(gameObject);
		}

		public virtual void NotifyAvoided()
		{
			if (OnAvoided != null)
			{
				OnAvoided(this);
			}
		}

		public virtual void NotifyDied()
		{
			if (OnDied != null)
			{
				OnDied(this);
			}
		}

		/// <summary>
		/// Plays the destruction effects; the GameObject itself is left to the caller.
		/// </summary>
		public virtual void DestroyObject()
		{
			if (DestructionParticle != null)
			{
				DestructionParticle.transform.position = DestructionParticleContainer.position;
				DestructionParticle.gameObject.SetActive(true);
				DestructionParticle.Play();
			}

			if (DestructionSFX != null)
			{
				Singleton<GameManager>.Instance.SoundManager.PlaySound(DestructionSFX);
			}
		}

		public void LockState(bool locked)
		{
			IsStateLocked = locked;
		}
	}
}
