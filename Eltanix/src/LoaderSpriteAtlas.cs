/*
 * Serializable pair of a SpriteAtlas value and an OnDemand flag.
 */
using UnityEngine;
using System;

[Serializable]
public struct LoaderSpriteAtlas
{
	public SpriteAtlas Atlas;
	public bool OnDemand;
}
