using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives the sprites of the sprite atlases by name. An atlas is the set of sprites stored in
/// Resources under AtlasPath + its name; it is loaded once, at LoadAtlasList for the ones that are
/// not on demand, otherwise at its first use, and freed with UnloadAtlas.
/// </summary>
public class SpriteProvider : Singleton<SpriteProvider>
{
	public string AtlasPath = "Atlas/";

	protected Dictionary<SpriteAtlas, Dictionary<string, Sprite>> LoadedAtlas = new Dictionary<SpriteAtlas, Dictionary<string, Sprite>>();

	/// <summary>
	/// Loads every atlas of the list that is not loaded on demand.
	/// </summary>
	public virtual void LoadAtlasList(List<LoaderSpriteAtlas> atlasList)
	{
		foreach (LoaderSpriteAtlas loader in atlasList)
		{
			if (!loader.OnDemand)
			{
				LoadAtlas(loader.Atlas, false);
			}
		}
	}

	/// <summary>
	/// Loads the sprites of the atlas; an atlas already loaded is loaded again only with forceLoad.
	/// </summary>
	public virtual void LoadAtlas(SpriteAtlas atlas, bool forceLoad)
	{
		if (LoadedAtlas.ContainsKey(atlas) && !forceLoad)
		{
			return;
		}

		Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

		foreach (Sprite sprite in Resources.LoadAll<Sprite>(AtlasPath + atlas))
		{
			sprites[sprite.name] = sprite;
		}

		LoadedAtlas[atlas] = sprites;
	}

	public virtual void UnloadAtlas(SpriteAtlas atlas)
	{
		LoadedAtlas.Remove(atlas);
	}

	/// <summary>
	/// The sprite of the atlas with that name (the atlas is loaded if it was not), or null.
	/// </summary>
	public virtual Sprite GetAtlasSprite(SpriteAtlas atlas, string spriteName)
	{
		LoadAtlas(atlas, false);

		Sprite sprite = null;

		if (spriteName != null)
		{
			LoadedAtlas[atlas].TryGetValue(spriteName, out sprite);
		}

		return sprite;
	}
}
