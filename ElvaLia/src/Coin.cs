/*
 * Spins each frame by Rotation; any collision collects it, reporting it to the score manager, then
 * destroys its object.
 */
using UnityEngine;

namespace ElvaLia
{ 
	public class Coin : Collectible 
	{
		public Vector3 Rotation;
		
		private void Update()
		{
			transform.Rotate(Rotation);
		}
		
		public override void Collect()
		{
			base.Collect ();
            Destroy(this.gameObject);
        }

        public override void Collide (Collider collider)
		{
			base.Collide(collider);
			Collect();
		}
	}
}
