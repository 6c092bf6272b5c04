using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Projectile shot by a character's skill. Once active it flies along MoveDirection at
	/// Velocity, toward its destination when one is given, and is removed on collision or after
	/// MaxDistance.
	/// </summary>
	public class CharacterProjectile : MonoBehaviour
	{
		public float Velocity = 30.0f;
		public float MaxDistance = 60.0f;

		[HideInInspector]
		public Vector3 MoveDirection = Vector3.forward;
		[HideInInspector]
		public bool IsActive = false;

		protected float Distance = 0;

		/// <summary>
		/// Vector3.zero means no target: the projectile flies straight ahead.
		/// </summary>
		public void SetDestination(Vector3 destination)
		{
			if (destination != Vector3.zero)
			{
				MoveDirection = (destination - transform.position).normalized;
			}
			else
			{
				MoveDirection = Vector3.forward;
			}
		}

		public virtual void SetActive(bool active)
		{
			IsActive = active;
			Distance = 0;
			gameObject.SetActive(active);
		}

		protected virtual void Update()
		{
			if (IsActive)
			{
				float moveDistance = Time.deltaTime * Velocity;
				transform.position += MoveDirection * moveDistance;
				Distance += moveDistance;

				if (Distance >= MaxDistance)
				{
					DestroySelf();
				}
			}
		}

		protected virtual void OnCollisionEnter(Collision collision)
		{
			if (IsActive)
			{
				CollisionActions(collision);
			}
		}

		protected virtual void CollisionActions(Collision collision)
		{
			DestroySelf();
		}

		protected virtual void DestroySelf()
		{
			IsActive = false;
			Destroy(gameObject);
		}
	}
}
