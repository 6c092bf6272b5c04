/*
 * Kill-enemies-by-type win-condition HUD that reuses the kill-enemies display.
 */
using UnityEngine;
using Eltanix;

public class UIHUDEnemiesByTypeWinConditionController : UIHUDEnemiesWinConditionController 
{
	public override void Init (bool forceLoad = false)
	{
		base.Init(forceLoad);

		if(!IsInitialized || forceLoad)
		{
			// Invoke looks LoadWinCondition up by name and runs it half a second later.
			Invoke("LoadWinCondition", 0.5f);
		}
	}

	protected override Ben10WinConditionType GetWinConditionType ()
	{
		return Ben10WinConditionType.KillEnemiesByType;
	}
}
