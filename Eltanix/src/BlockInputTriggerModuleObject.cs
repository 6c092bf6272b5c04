/*
 * Trigger that turns the player's input listening on or off through the player controller. A
 * controller hit always applies the setting after the base collision handling. A launch applies it
 * only when the level being initialised is "LVL_0001" or "LVL_0002".
 */
using UnityEngine;

namespace Eltanix {
	public class BlockInputTriggerModuleObject : ElvaLia.TriggerModuleObject
	{
        #region VARS DECLARATION

        /// <summary>
        /// True restores input listening; false disables it.
        /// </summary>
        public bool InputsEnabled;
        /// <summary>
        /// Only read when InputsEnabled is true. It also marks inputs to be restored when the game
        /// is unpaused.
        /// </summary>
        public bool ReturnInput;

        #endregion

        #region BASE METHODS

        public override void Collide(ControllerColliderHit hit)
        {
            base.Collide(hit);

            this.CheckListenEvents();
        }

        public override void LaunchTrigger()
        {
            base.LaunchTrigger();            

            string _LevelIdToInit = Ben10GameManager.Instance.CurrentGameplayGameMode.LevelIdToInit;

            if(!string.IsNullOrEmpty(_LevelIdToInit))
            {
                // In all other levels the launch does nothing beyond the base behaviour.
                if(_LevelIdToInit.Equals("LVL_0001") || _LevelIdToInit.Equals("LVL_0002"))
                {                        
                    this.CheckListenEvents();
                }
            }
        }

        #endregion

        #region PRIVATE METHODS

        private void CheckListenEvents()
        {
            if(this.InputsEnabled)
            {
                Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.RestoreListenEvent();
                if(this.ReturnInput)
                {
                    // Set in addition to restoring listening, not instead of it.
                    Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.RestoreInputsWhenUnpaused = true;
                }
            }
            else
            {
                Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.DisableListenEvent();
            }

        }

        #endregion
    }
}
