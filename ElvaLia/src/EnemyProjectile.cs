using UnityEngine;

namespace ElvaLia
{
	/// <summary>
	/// Shot fired by an enemy: flies toward the player (negative z) at Speed and is removed after
	/// MaxLifeTime seconds or when it hits something.
	/// </summary>
	public class EnemyProjectile : ModuleObject
	{
		public float Speed = 20.0f;
		public float MaxLifeTime = 3.0f;

		protected float CurrentLifeTime = 0;

		protected virtual void Update()
		{
			CurrentLifeTime += Time.deltaTime;

			if (CurrentLifeTime >= MaxLifeTime)
			{
				Destroy(gameObject);
			}
			else
			{
				transform.position += Vector3.back * Speed * Time.deltaTime;
			}
		}

		public override void Collide(Collider collider)
		{
			base.Collide(collider);
			Destroy(gameObject);
		}
	}
}
