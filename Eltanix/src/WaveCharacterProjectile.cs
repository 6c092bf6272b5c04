using UnityEngine;
using ElvaLia;

namespace Eltanix
{
	/// <summary>
	/// Wave projectile class.
	/// </summary>

	public class WaveCharacterProjectile : CharacterProjectile
	{
		public float FallSpeed = 0.3f;

		/// <summary>
		/// Seconds until the wave destroys itself; reset whenever the wave is activated.
		/// </summary>
		public float LifeTime;
		
		public AudioClip SFX;

		protected float CurrentLifeTime;

		/// <summary>
		/// The sound plays on Awake, at instantiation, not on each SetActive.
		/// </summary>
		private void Awake ()
		{
			if (SFX != null) {
				Ben10GameManager.Instance.SoundManager.PlaySound (SFX);
			}
		}

		/// <summary>
		/// Sets the state.
		/// </summary>
		/// <param name="active">If set to <c>true</c> active.</param>
		public override void SetActive (bool active)
		{
			if (active) {
				CurrentLifeTime = LifeTime;
			}
			
			base.SetActive (active);
		}

		/// <summary>
		/// Actions after a collision has occurred
		/// </summary>
		/// <param name="collision">Collision.</param>
		protected override void CollisionActions (Collision collision)
		{
		}

		/// <summary>
		/// Update this instance, move the character.
		/// </summary>
		protected override void Update ()
		{
			if (IsActive) {
				float deltaTime = Time.deltaTime;
				float moveDistance = deltaTime * Velocity;

				//count down the time to destroy
				CurrentLifeTime -= deltaTime;
				
				//check if in air, set move down
				RaycastHit hit;
				// Looks one unit straight down; with no ground or platform there, the wave drops
				// at FallSpeed scaled by Velocity.
				if (Physics.Raycast (transform.position, Vector3.down, out hit, 1)) {
					ModuleObject module = hit.collider.gameObject.GetComponentInParent <ModuleObject> ();
					if (module != null &&
						(module.Config.ObjectType == ModuleObjectConfig.PLATFORM ||
						 module.Config.ObjectType == ModuleObjectConfig.FLOOR)) {
						//dont fall if platform
						MoveDirection.y = 0;
					} else {
						//fall if not touching platform
						MoveDirection.y = -FallSpeed;
					}
				} else {
					//fall if not touching platform
					MoveDirection.y = -FallSpeed;
				}
				
				//move the object
				transform.position += MoveDirection * moveDistance;
				
				//cound down to destroy the wave
				if (CurrentLifeTime <= 0) {
					// Checked after moving, so the wave makes one last move in the update where
					// its lifetime runs out.
					DestroySelf ();
				}
			}
		}


		public virtual void OnTriggerEnter (Collider collider)
		{
			ColliderActions (collider);
		}
		
		/// <summary>
		/// Actions after a component trigger occurs.
		/// </summary>
		/// <param name="collider">Collider.</param>
		protected virtual void ColliderActions (Collider collider)
		{
			if (collider != null &&
				collider.gameObject != null) {
				// A gate is activated even if the same collider is also an enemy or box.
				if (collider.gameObject.GetComponent<GateModuleObject> () != null) {
					collider.gameObject.GetComponent<GateModuleObject> ().ApplyAction ();
				}

				EnemyController enemyController = collider.gameObject.GetComponent<EnemyController> ();
				if (enemyController != null) {
					enemyController.ShootCollided ();
				} else {
					Ben10DestructibleBoxController boxController = collider.gameObject.GetComponent<Ben10DestructibleBoxController> ();
					if (boxController != null) {
						boxController.GetHurt (1, true);
					}
				}
			}
		}
	}
}
