/*
 * Holds the current and previous player data; construction and Reset both clear them to null
 * through Init.
 */
using UnityEngine;

namespace Eltanix
{
	public class GameState
	{
		public Ben10PlayerData CurrentPlayerData;
		public Ben10PlayerData PreviousPlayerData;
		
		public GameState()
		{
			Init();
		}
		
		public virtual void Init()
		{
			CurrentPlayerData = null;
			PreviousPlayerData = null;
		}
		
		public virtual void Reset()
		{
			Init();
		}
	}
}
