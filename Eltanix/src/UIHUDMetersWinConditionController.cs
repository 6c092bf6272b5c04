/*
 * Meters win-condition HUD; it only supplies the Meters type to the shared base behaviour.
 */
using UnityEngine;
using Eltanix;

public class UIHUDMetersWinConditionController : UIWinConditionController 
{
	protected override Ben10WinConditionType GetWinConditionType ()
	{
		return Ben10WinConditionType.Meters;
	}
}
