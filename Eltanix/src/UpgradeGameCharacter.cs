using UnityEngine;
using ElvaLia;
using System.Collections;

namespace Eltanix
{
	/// <summary>
	/// Upgrade game character.
	/// </summary>

	public class UpgradeGameCharacter : Ben10GameCharacter
	{
		/// <summary>
		/// The object to transform identifier.
		/// </summary>
		public string ObjectToTransformId;
		/// <summary>
		/// The liquid form.
		/// </summary>
		public Transform LiquidForm;
		/// <summary>
		/// The human form.
		/// </summary>
		public Transform HumanForm;

		/// <summary>
		/// Transformation particle.
		/// </summary>
		public ParticleSystem TransformParticle;

		/// <summary>
		/// The default scale of the liquid form.
		/// </summary>
		protected Vector3 defaultLiquidScale;

		/// <summary>
		/// initializes the character.
		/// </summary>
		public override void Init ()
		{
			base.Init ();

			if (LiquidForm != null) {
				// Captured once so HumanTransform can undo any scale passed to LiquidTransform.
				defaultLiquidScale = LiquidForm.localScale;
			}
		}
		
		/// <summary>
		/// Base gate handling is not called; touching a gate only brings back the human form.
		/// </summary>
		public override void CollisionWithGate (GateModuleObject gate)
		{
			//go back to human form
			HumanTransform ();
		}

		/// <summary>
		/// Sets the object to transform.
		/// </summary>
		/// <param name="ObjectToTransform">Object to transform.</param>
		public virtual void SetObjectToTransform (Ben10UpgradeTransformableObject ObjectToTransform)
		{
			ObjectToTransformId = ObjectToTransform.UpgradeTransformationId;
		}

		/// <summary>
		/// Instantiates the tansform particle.
		/// </summary>
		public void InstantiateTansformParticle(ParticleSystem particle, bool unparent = false)
		{
			if (particle != null) {
				//instantiate liquid transform particle
				ParticleSystem tranformParticle = (ParticleSystem)Instantiate (particle);
				// Copies the emitter's world position but assigns its local scale, before any
				// parenting.
				tranformParticle.transform.position = ParticleEmitter.position;
				tranformParticle.transform.localScale = ParticleEmitter.localScale;
				// When left parented, the particle moves with the character and is removed with
				// it.
				if (!unparent) {
					tranformParticle.transform.SetParent (this.transform);
				}
				tranformParticle.Play ();
			}
		}

		/// <summary>
		/// Waits the delay and transforms to liquid form.
		/// </summary>
		/// <returns>The transform coroutine.</returns>
		/// <param name="delay">Delay.</param>
		private IEnumerator LiquidTransformCoroutine (float delay)
		{			
			// The delay runs before the liquid form is shown, but the scale set in LiquidTransform
			// applies at once.
			yield return new WaitForSeconds (delay);
			
			if (LiquidForm != null) {
				//instantiate transform particle
				InstantiateTansformParticle (TransformParticle, false);
				
				LiquidForm.gameObject.SetActive (true);
				// HumanForm has no null check here, unlike in HumanTransform.
				HumanForm.gameObject.SetActive (false);
			}
		}
		
		/// <summary>
		/// Transforms to liquid form.
		/// </summary>
		public virtual void LiquidTransform (float delay = 0, Vector3 scale = default(Vector3))
		{
			if (LiquidForm != null) {
				// Vector3.zero, the default, means keep the current scale.
				if (scale != Vector3.zero) {
					LiquidForm.localScale = scale;
				}
				
				StartCoroutine (LiquidTransformCoroutine (delay));
			}
		}
		
		/// <summary>
		/// Transforms to human form.
		/// </summary>
		public virtual void HumanTransform ()
		{
			//instantiate human show form particle
			if (TransformParticle != null) {
				InstantiateTansformParticle (TransformParticle, false);
			}
			
			if (LiquidForm != null) {
				LiquidForm.localScale = defaultLiquidScale;
				LiquidForm.gameObject.SetActive (false);
			}
			
			if (HumanForm != null) {
				HumanForm.gameObject.SetActive (true);
			}
		}
	}
}
