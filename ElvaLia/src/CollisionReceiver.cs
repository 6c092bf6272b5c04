using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Something the player can touch. The player's CollisionManager finds the receivers in the
	/// hierarchy of what it touched and calls Collide: with the trigger collider for a trigger,
	/// with the controller hit for a solid contact. Subclasses override Collide to react.
	/// </summary>
	public class CollisionReceiver : MonoBehaviour
	{
		/// <summary>
		/// One of the CollisionReceiverType values; when left at None it is taken from the kind of
		/// receiver in Awake.
		/// </summary>
		public int CollisionReceiverType = ElvaLia.CollisionReceiverType.None;

		/// <summary>
		/// Switches the collider off after the first contact, so the player passes through.
		/// </summary>
		public bool DisableColliderOnCollide = false;

		private Collider receiverCollider;

		/// <summary>
		/// The receiver's own collider, found on the object or its children unless one is set.
		/// </summary>
		public Collider Collider
		{
			get
			{
				if (receiverCollider == null)
				{
					receiverCollider = GetComponent<Collider>();
					if (receiverCollider == null)
					{
						receiverCollider = GetComponentInChildren<Collider>();
					}
				}
				return receiverCollider;
			}
			set
			{
				receiverCollider = value;
			}
		}

		protected virtual void Awake()
		{
			if (CollisionReceiverType == ElvaLia.CollisionReceiverType.None)
			{
				CollisionReceiverType = GetDefaultReceiverType();
			}
		}

		protected virtual int GetDefaultReceiverType()
		{
			int receiverType = ElvaLia.CollisionReceiverType.ModuleObject;
			if (this is Collectible)
			{
				receiverType = ElvaLia.CollisionReceiverType.Collectible;
			}
			else if (this is EnemyProjectile)
			{
				receiverType = ElvaLia.CollisionReceiverType.Projectile;
			}
			return receiverType;
		}

		/// <summary>
		/// The player entered this receiver's trigger.
		/// </summary>
		public virtual void Collide(Collider collider)
		{
			DisableColliderIfNeeded();
		}

		/// <summary>
		/// The player's controller ran into this receiver.
		/// </summary>
		public virtual void Collide(ControllerColliderHit hit)
		{
			DisableColliderIfNeeded();
		}

		protected virtual void DisableColliderIfNeeded()
		{
			if (DisableColliderOnCollide && Collider != null)
			{
				Collider.enabled = false;
			}
		}
	}
}
