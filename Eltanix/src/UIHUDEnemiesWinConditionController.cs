/*
 * Kill-enemies win-condition HUD; it only supplies the KillEnemies type to the shared base
 * behaviour.
 */
using UnityEngine;
using Eltanix;

public class UIHUDEnemiesWinConditionController : UIWinConditionController 
{
	protected override Ben10WinConditionType GetWinConditionType ()
	{
		return Ben10WinConditionType.KillEnemies;
	}
}
