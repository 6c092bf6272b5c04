/*
 * Coins win-condition HUD; it only supplies the Coins type to the shared base behaviour.
 */
using UnityEngine;
using Eltanix;

public class UIHUDCoinsWinConditionController : UIWinConditionController 
{
	protected override Ben10WinConditionType GetWinConditionType ()
	{
		return Ben10WinConditionType.Coins;
	}
}
