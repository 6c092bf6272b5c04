using System;
using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Sits on the player with its CharacterController. Every trigger the player enters and every
	/// collider the controller runs into is handed to the CollisionReceivers in that object's
	/// hierarchy, and then reported with the receiver's type to the player controller.
	/// </summary>
	public class CollisionManager : MonoBehaviour
	{
		/// <summary>
		/// A trigger was entered: receiver type and receiver, once for each receiver found.
		/// </summary>
		public static event Action<int, CollisionReceiver> OnTriggerDetected;

		/// <summary>
		/// The controller ran into a collider: type of its receiver (None for a plain collider)
		/// and the hit.
		/// </summary>
		public static event Action<int, ControllerColliderHit> OnCollisionDetected;

		protected virtual void OnTriggerEnter(Collider collider)
		{
			NotifyCollisionToTrigger(collider);
		}

		protected virtual void OnControllerColliderHit(ControllerColliderHit hit)
		{
			NotifyCollisionToController(hit);
		}

		protected virtual void NotifyCollisionToTrigger(Collider collider)
		{
			if (collider != null && collider.gameObject)
			{
				CollisionReceiver[] collisionReceivers = GameObjectUtils.GetComponentsInHierarchy<CollisionReceiver>(collider.gameObject, true, true);
				if (collisionReceivers != null)
				{
					foreach (CollisionReceiver cr in collisionReceivers)
					{
						// Collide runs first, so listeners see the receiver after the contact.
						cr.Collide(collider);
						if (OnTriggerDetected != null)
						{
							OnTriggerDetected(cr.CollisionReceiverType, cr);
						}
					}
				}
			}
		}

		protected virtual void NotifyCollisionToController(ControllerColliderHit hit)
		{
			if (hit != null && hit.gameObject)
			{
				int receiverType = CollisionReceiverType.None;
				// Only the receiver holding the collider (or its nearest parent) is told, so the other
				// objects of a module are not touched by a hit on its floor.
				CollisionReceiver collisionReceiver = hit.gameObject.GetComponentInParent<CollisionReceiver>();
				if (collisionReceiver != null)
				{
					collisionReceiver.Collide(hit);
					receiverType = collisionReceiver.CollisionReceiverType;
				}
				if (OnCollisionDetected != null)
				{
					OnCollisionDetected(receiverType, hit);
				}
			}
		}
	}
}
