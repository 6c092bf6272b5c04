/*
 * Handles the fall part of a wall run. Lane input is only stored in TransitionOnFinish. When the
 * fall ends, ApplyTransitionOnFinish passes the stored direction to ChangeLane, which picks a side
 * attack if MoveAttack is on and the nearest enemy on that side is close enough in x, and a wall
 * jump toward that side otherwise. Jump, roll and tap act at once, choosing among up attack,
 * double jump, front attack, drop and a skill. StartActions fetches the detector and clears the
 * stored transition, so it must run before input counts.
 */
using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

//Used for transitioning TO walljump while in wallrun
namespace Eltanix
{
    /// <summary>
    /// Fall during a wall run; lane input is queued and on finish becomes a side attack or a wall
    /// jump toward that side.
    /// </summary>
    public class Ben10WallRunFallPlayerState : WallRunFallPlayerState
    {
        /// <summary>
        /// Set in StartActions. While it is null, lane input goes to the base fall handling, and
        /// jump and roll presses do nothing.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        public Ben10WallRunFallPlayerState() : base()
        {
        }
        /// <summary>
        /// A lane change that CanChangeLane refuses ends the wall run in Run at once; it is not
        /// queued.
        /// </summary>
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if(PlayerController != null && PlayerController.CanChangeLane(_direction, false))
            {
                if(EnemyDetector == null)
                {
                    base.OnChangeLane(_direction);
                }
                else
                {
                    // Only the last lane press before the fall ends counts, since each press
                    // overwrites TransitionOnFinish. A press also replaces a Shoot queued by
                    // OnTap.
                    if(_direction == ChangeLaneDirection.LEFT)
                    {
                        TransitionOnFinish = (int)Ben10PlayerStateEnum.ChangeLaneLeft;
                    }
                    else
                    {
                        TransitionOnFinish = (int)Ben10PlayerStateEnum.ChangeLaneRight;
                    }
                }
            }
            else
            {
                ChangeState((int)Ben10PlayerStateEnum.Run, true);
            }
        }
        /// <summary>
        /// A stored lane id goes to ChangeLane, and any other id goes to the base. A transition
        /// that cannot be applied leads to Run, not to Fall.
        /// </summary>
        protected override void ApplyTransitionOnFinish()
        {
            if(CanApplyTransitionOnFinish())
            {
                if (TransitionOnFinish == (int)Ben10PlayerStateEnum.ChangeLaneRight)
	            {
                    ChangeLane(ChangeLaneDirection.RIGHT);
	            }
                else if (TransitionOnFinish == (int)Ben10PlayerStateEnum.ChangeLaneLeft)
                {
                    ChangeLane(ChangeLaneDirection.LEFT);
                }
                else
                {
		            base.ApplyTransitionOnFinish();
                }
            }
            else
	        {
                ChangeState((int)Ben10PlayerStateEnum.Run, true);
	        }
        }

        public override void OnJump()
        {
            // The jump does something only with a detector, jump attacks on and double jumps
            // allowed; otherwise the input is ignored.
            if(EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack && PlayerController.Config.JumpConfig.CanDoubleJump)
            {
                // An enemy above gives UpAttack; with nothing there, the second jump is a
                // DoubleJump.
                if(PlayerController.Config.AttackConfig.JumpAttack && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.TOP) != null)
                {
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.DoubleJump, true);
                }
            }
        }

        public override void OnRoll()
        {
            if(EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                // The returned object is used directly as a condition, so this relies on its
                // type's implicit bool conversion.
                if(EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.BOTTOM))
                {
                    // Queues the enemies below so the roll attack can destroy them all.
                    List<DestructibleObject> _enemies = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.BOTTOM, "Enemy");
                    // The list is filled before the state change, so the detector already holds
                    // these enemies when FrontAttack is entered.
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(_enemies);
                    ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                }
                else
                {
                    // With no enemy below, the roll becomes a Drop. With DropAttack off or no
                    // detector, the roll press is ignored.
                    ChangeState((int)Ben10PlayerStateEnum.Drop, true);
                }
            }
        }
        
        public override void OnTap()
        {
            // Both CanDoSkill and IsSkillAvailable must be true, or the tap is ignored.
            if(PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
                // This character fires its skill at once; others queue the skill state for when
                // the fall ends.
                if (PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
                {
                    PlayerController.CurrentCharacter.DoSpecialSkill();
                }
                else {
                    TransitionOnFinish = (int)Ben10PlayerStateEnum.Shoot;
                }
            }
        }
	    protected override void StartActions()
	    {
		    base.StartActions();
            // The base start runs first, so the queued transition is reset only after it has run.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
            // Clears any transition queued in an earlier run of this state.
            TransitionOnFinish = DefaultTransitionOnFinish;
	    }

        /// <summary>
        /// No CanChangeLane check is made here; OnChangeLane already made it when the input was
        /// stored. Only a missing controller leads to Run.
        /// </summary>
        protected virtual void ChangeLane(ChangeLaneDirection _direction)
        {
            if(PlayerController != null)
            {
                if(EnemyDetector == null)
                {
                    base.OnChangeLane(_direction);
                }
                else
                {
                    if (_direction == ChangeLaneDirection.LEFT)
                    {
                        if (PlayerController.Config.AttackConfig.MoveAttack)
                        {
                            ModuleObject enemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT);
                            if (enemy != null)
                            {
                                // The distance uses the enemy's own transform, not its attack
                                // position, and only the x axis.
                                float enemyX = enemy.gameObject.transform.position.x;
                                // The right side allows 2 more units than the left. Example: width
                                // 3 gives 3 on the left and 5 on the right; a farther enemy gets a
                                // wall jump instead.
                                if (enemyX - PlayerController.transform.position.x < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth)
                                {
                                    ChangeState((int)Ben10PlayerStateEnum.LeftAttack, true);
                                }
                                else
                                {
                                    // An enemy beyond the reach is not attacked; the player
                                    // wall-jumps toward it instead, the same as when no enemy is
                                    // found or MoveAttack is off.
                                    ChangeState((int)Ben10PlayerStateEnum.WallRunJumpLeft, true);
                                }
                            }
                            else
                            {
                                ChangeState((int)Ben10PlayerStateEnum.WallRunJumpLeft, true);
                            }
                        }
                        else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.WallRunJumpLeft, true);
                        }
                    }
                    else
                    {
                        if (PlayerController.Config.AttackConfig.MoveAttack)
                        {
                            ModuleObject enemy = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT);
                            if (enemy != null)
                            {
                                float enemyX = enemy.gameObject.transform.position.x;
                                // Example: player x 0, track width 3, enemy x -4.5 gives 4.5,
                                // which is below 5, so RightAttack runs. An enemy at x -5 gives 5,
                                // which is not below 5, so WallRunJumpRight runs.
                                if (PlayerController.transform.position.x - enemyX < (Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth + 2))
                                {
                                    ChangeState((int)Ben10PlayerStateEnum.RightAttack, true);
                                }
                                else
                                {
                                    ChangeState((int)Ben10PlayerStateEnum.WallRunJumpRight, true);
                                }
                            }
                            else
                            {
                                ChangeState((int)Ben10PlayerStateEnum.WallRunJumpRight, true);
                            }
                        }
                        else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.WallRunJumpRight, true);
                        }
                    }
                }
            }
            else
            {
                // A missing controller sends the state straight to Run.
                ChangeState((int)Ben10PlayerStateEnum.Run, true);
            }
        }
    }
}
