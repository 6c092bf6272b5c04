/*
 * Holds an atlas and a sprite id, fetches the sprite from the SpriteProvider singleton and caches
 * it. GetSprite loads only when nothing is cached, while Init reloads by default.
 */
using UnityEngine;

namespace Eltanix
{
	/// <summary>
	/// Provides a way to control sprite assets
	/// </summary>
	[System.Serializable] public class LoadableSprite 
	{
		#region members

		public SpriteAtlas AtlasId;
		public string SpriteId;
		
		protected Sprite Sprite;

		#endregion
		
		#region public methods
		
		public void Init(bool forceInit = true)
		{
			LoadSprite(forceInit);
		}

		public Sprite GetSprite()
		{
			LoadSprite();
			return Sprite;
		}
		
		public void LoadSprite(bool forceLoad = false)
		{
			// If the provider returns null, the cache stays empty, so the next GetSprite asks
			// again.
			if(Sprite == null || forceLoad)
			{
				Sprite = Singleton<SpriteProvider>.Instance.GetAtlasSprite(AtlasId, SpriteId);
			}
		}
		#endregion
	}
}
