/*
 * Moves the player to the "EndUnderground" tag in timed steps. Launch fires the "SpecialOut"
 * animator trigger, and one second later the player is respawned there with the HUD fade on. After
 * another 0.4 seconds the fade is turned off.
 */
using UnityEngine;

namespace Eltanix
{
    public class MovePlayerToPositionTriggerModuleObject : ElvaLia.TriggerModuleObject
    {
        #region BASE METHODS

        public override void LaunchTrigger()
        {
            Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.Animator.SetTrigger("SpecialOut");

            // Invoke looks the method up by name, so renaming Respawn or DisableFade breaks the
            // sequence silently.
            Invoke("Respawn", 1f);
        }

        #endregion

        #region CUSTOM METHODS
        protected void Respawn()
        {
            Ben10GameManager.Instance.RespawnPlayerToTag("EndUnderground");

            ((UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay).ActiveFade(true);
            // Roughly 1.4 seconds after launch in total.
            Invoke("DisableFade", 0.4f);

        }

        public virtual void DisableFade()
        {
            ((UIHUDGameplay)Ben10GameManager.Instance.CurrentGameplayGameMode.UIHUDGameplay).ActiveFade(false);
        }

        #endregion
    }
}
