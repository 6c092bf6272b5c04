/*
 * Atlas names numbered from 0 in order, so inserting one shifts every later value.
 */
using System;

[Serializable]
public enum SpriteAtlas
{
	TeamSelection,
	HUD,
	Cards,
	Generic,
	HUDPortrait,
	Archievement,
	AlienGates,
	AtlasPopup,
	Rewards,
	Store,
	Characters,
	Map,
	Missions_Icons,
	Adventure,
	Map2,
	Map3,
	Loading,
	Items,
	Map4, 
	Map5,
	Map6
}
