/*
 * Base pickup whose Collect passes the pickup itself to the score manager reached through the
 * GameManager singleton.
 */
using UnityEngine;

namespace ElvaLia
{ 
	public class Collectible : CollisionReceiver 
	{
		[HideInInspector]
		public int CollectibleType = 0;
		
		public AudioClip CollectSound = null;
        public int Amount = 1;

		public virtual void     Collect             ()
		{
			Singleton<GameManager>.Instance.ScoreManager.CollectObject(this);
		}
	}
}
