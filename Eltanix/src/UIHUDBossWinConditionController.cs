/*
 * Boss-level win-condition HUD. After each base update it redraws the hit buttons from the boss
 * mission, turning a button Off when its index is among the recorded hits and On otherwise.
 */
using UnityEngine;
using System.Collections.Generic;
using Eltanix;

public class UIHUDBossWinConditionController : UIWinConditionController 
{
	public List<UIHUDBossHitButtonController> HitButtons;

	public override void WinConditionUpdated ()
	{
		base.WinConditionUpdated ();
		UpdateButtons();
	}

	protected override Ben10WinConditionType GetWinConditionType ()
	{
		// LVL_0060 maps to HexHit and LVL_0075 maps to AnimoHit; LVL_0030 and every other level
		// keep BossHit.
		Ben10WinConditionType type = Ben10WinConditionType.BossHit;
		if (Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit == "LVL_0060") {
			type = Ben10WinConditionType.HexHit;
		} else if (Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit == "LVL_0075") {
			type = Ben10WinConditionType.AnimoHit;
		} else if (Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit == "LVL_0030") {
			type = Ben10WinConditionType.BossHit;
		}
		return type;
								
	}

	protected virtual void UpdateButtons()
	{
		if(MissionController == null)
		{
			// The mission controller is looked up lazily on first use.
			LoadMissionController();
		}

		if(MissionController != null && MissionController is BossHitMissionController)
		{
			BossHitMissionController bossMission = (BossHitMissionController)MissionController;

			// With no recorded hits, the buttons keep whatever state they had. Example: three
			// buttons with hits {1} give On, Off, On.
			if(bossMission.BossButtonsHits != null && bossMission.BossButtonsHits.Count > 0)
			{
				int count = HitButtons.Count;
				for(int i = 0; i < count; i ++)
				{
					BossHitButtonState buttonState = BossHitButtonState.On;
					if(bossMission.BossButtonsHits.Contains(i))
					{
						buttonState = BossHitButtonState.Off;
					}

					SetButtonState(i, buttonState);
				}
			}
		}
	}

	protected virtual void SetButtonState(int index, BossHitButtonState newState)
	{
		// Indices outside HitButtons are ignored.
		if(HitButtons != null && index >= 0 && index < HitButtons.Count)
		{
			UIHUDBossHitButtonController button = HitButtons [index];
			button.SetState(newState);
		}
	}
}
