/*
 * Handles the jump state for the Ben10 player, turning inputs made mid-air into attacks when the
 * enemy detector finds a target and the attack config allows it. StartState runs the base start,
 * adds a character-specific water effect, redirects the finishing transition to FlyJump for flying
 * characters, starts the controller's jump check and raises OnJumpStarted. StartActions hides the
 * shadow, plays the sound and caches EnemyDetector, which the input handlers then read. When no
 * enemy is found, lane change and jump inputs fall back to base behaviour, and roll input falls
 * back to the Drop state.
 */
namespace Eltanix
{
    using System;
    using ElvaLia;
    using UnityEngine;

    public class Ben10JumpPlayerState : JumpPlayerState
    {
        /// <summary>
        /// Cached from the controller in StartActions; each input handler checks it for null and
        /// falls back to non-attack behaviour while it is unset.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        /// <summary>
        /// Static, so subscribers hear every jump start from any instance; raised at the end of
        /// StartState after the finishing transition has been chosen.
        /// </summary>
        public static event Action OnJumpStarted;

        public override void StartState()
        {
            base.StartState();

            if (PlayerController.CurrentCharacter.Id.Equals("OverFlow"))
            {
                ((Ben10OverFlowGameCharacter)PlayerController.CurrentCharacter).PlayWaterEffect(-1);
            }

            // Replaces the base finish transition so a character with CanFly ends the jump in
            // FlyJump rather than the default next state.
            if (PlayerController.Config.JumpConfig.CanFly)
                TransitionOnFinish = (int)Ben10PlayerStateEnum.FlyJump;

            ((Ben10PlayerController)PlayerController).StartCheckJump();

            // The null check avoids invoking the event when nothing is subscribed.
            if (OnJumpStarted != null)
                OnJumpStarted();
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // Lane changes are ignored entirely when there is no controller or the target lane
            // cannot be entered.
            if (PlayerController && PlayerController.CanChangeLane(_direction))
            {
                // Without MoveAttack or a detector the input is passed straight to the base lane
                // change.
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
                {
                    if (_direction == ChangeLaneDirection.LEFT && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RUN_LEFT) != null)
                    {
                        // Gathers every DestructibleObject at RUN_LEFT with the "Enemy" filter and
                        // queues them on the detector for destruction before entering the attack
                        // state.
                        var objectsToDestroyArray = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.RUN_LEFT, "Enemy");
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(objectsToDestroyArray);

                        ChangeState((int)Ben10PlayerStateEnum.LeftAttack, true);
                    }
                    else if (_direction == ChangeLaneDirection.RIGHT && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RUN_RIGHT) != null)
                    {
                        var objectsToDestroyArray = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.RUN_RIGHT, "Enemy");
                        PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(objectsToDestroyArray);

                        ChangeState((int)Ben10PlayerStateEnum.RightAttack, true);
                    }
                    else
                    {
                        base.OnChangeLane(_direction);
                    }                    
                }
                else
                {
                    base.OnChangeLane(_direction);
                }
            }
        }

        public override void OnJump()
        {
            // The nearest JUMP enemy is used as a condition first, so an up attack is only tried
            // when JumpAttack is on and a target exists.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.JUMP))
            {
                // Bosses take the UpHitAttack state; any other object type takes UpAttack.
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.JUMP).Config.ObjectType != ModuleObjectConfig.BOSS)
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                else
                    ChangeState((int)Ben10PlayerStateEnum.UpHitAttack, true);
            }
            else 
                base.OnJump();
        }

        public override void OnRoll()
        {
            // Rolling in mid-air never reaches base.OnRoll: it becomes a FrontAttack when
            // DropAttack finds a DROP target, otherwise a Drop.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.DROP))
                {
                    var objectsToDestroyArray = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.DROP, "Enemy");
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(objectsToDestroyArray);

                    ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Drop, true);
                }
            }
            else
            {
                ChangeState((int)Ben10PlayerStateEnum.Drop, true);
            }
        }

        public override void OnTap()
        {
            // A tap does nothing unless the skill is both allowed and currently available.
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
                // XLR8 runs its own special skill instead of switching to Shoot.
                if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
                {
                    PlayerController.CurrentCharacter.DoSpecialSkill();
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Shoot, true);
                }
            }
        }

        protected override void StartActions()
        {
            if (((Ben10PlayerController)PlayerController) != null)
                ((Ben10PlayerController)PlayerController).EnableShadow(false);

            base.StartActions();

            // The sound is only played for the controller whose config id is "DefaultController".
            if (SFX != null && PlayerController.Config.ControllerId.Equals("DefaultController"))
                GameManager.Instance.SoundManager.PlaySound(SFX);
            
            // Assigned after base.StartActions, so EnemyDetector is only set once the base start
            // logic has run.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
        }
    }
}
