/*
 * Confirmation popup for leaving or restarting a level. The pause controller's OnRestartQuit event
 * sets the mode and the animation flag. QuitRestart then closes the window, and in the callback
 * passed to Close it either restores base attack and defense and quits, or clears chest rewards
 * and collected chests and restarts. Both back actions just close it.
 */
using UnityEngine;

namespace Eltanix
{
	public class UIQuitWithBoosters : UIWindowController
	{
		private bool Exit;
		private bool WithAnimation;

		public override void BindEvents()
		{
			base.BindEvents();
			UIPauseController.OnRestartQuit += ConfigPopUp;
		}

		public override void UnBindEvents()
		{
			base.UnBindEvents();
			UIPauseController.OnRestartQuit -= ConfigPopUp;
		}

		public override void BackButtonPressed(bool thereArePopUpsInQueue)
		{
			ClosePopUp();
		}

		public virtual void Back()
		{
			ClosePopUp();
		}

		private void ConfigPopUp(bool exit, bool withAnimation) {
			Exit = exit;
			WithAnimation = withAnimation;
		}

		public virtual void QuitRestart()
		{
			// Exit defaults to false, so if no OnRestartQuit event has arrived first, this takes
			// the restart path.
			if (Exit) {
				Close(!WithAnimation, delegate(UIWindowController windowController) {
					Ben10CharacterManager.Instance.RestoreBaseAttackAndDefense();
					Ben10GameManager.Instance.QuitLevel();
				});
			} else {
				Close(!WithAnimation, delegate(UIWindowController windowController) {

					Ben10GameManager.Instance.ChestManager.CleanRewardList();
					Ben10GameManager.Instance.Ben10ScoreManager.RemoveChestsCollected();

					Ben10GameManager.Instance.RestartLevel();
				});
			}
		}
	}
}
