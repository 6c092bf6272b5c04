/*
 * Handles input while the player is in a double jump. A lane swipe becomes a side attack when an
 * enemy is close enough, a roll becomes a drop attack or a plain drop, and a further jump is
 * ignored. StartActions caches the enemy detector and turns on the character's double-jump
 * effects, and FinishState turns them off before the base teardown.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class Ben10DoubleJumpPlayerState : DoubleJumpState
    {
        /// <summary>
        /// Cached in StartActions; while it is null, swipes fall back to the plain lane change and
        /// rolls are ignored.
        /// </summary>
        protected Ben10EnemyDetector EnemyDetector;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // When the lane change is refused, the input is dropped, attack or not.
            if (PlayerController != null && PlayerController.CanChangeLane(_direction))
            {
                if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
                {
                    if (_direction == ChangeLaneDirection.Left)
                    {
                        var enemyTop = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT);
                        if (enemyTop != null)
                        {
                            var enemyTopX = enemyTop.gameObject.transform.position.x;
                            // A left attack needs enemy x minus player x below TrackWidth. With
                            // TrackWidth 3, an enemy at x 2 and the player at 0 give 2 < 3, so it
                            // attacks; a negative difference also passes.
                            if (enemyTopX - PlayerController.transform.position.x < Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth)
                            {
                                ChangeState((int)Ben10PlayerStateEnum.LeftAttack);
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
                    else if (_direction == ChangeLaneDirection.Right)
                    {
                        var enemyBottom = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT);
                        if (enemyBottom != null)
                        {
                            var enemyBottomX = enemyBottom.gameObject.transform.position.x;
                            // The right side compares player x minus enemy x with TrackWidth + 2.
                            // With TrackWidth 3, the player at 0 and an enemy at -4 give 4 < 5, so
                            // it attacks.
                            if ((PlayerController.transform.position.x - enemyBottomX) < (Ben10GameManager.Instance.CurrentMenuGameMode.TrackWidth + 2))
                            {
                                ChangeState((int)Ben10PlayerStateEnum.RightAttack);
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
            // Dont double jump in double jump
        }

        public override void OnRoll()
        {
            // Without a detector, or with DropAttack off, the roll is ignored and the double jump
            // carries on.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.DropAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL))
                {
                    ChangeState((int)Ben10PlayerStateEnum.DropAttack);

                    // After the state change, the falling-zone destructibles are handed to the
                    // detector; the drop attack hurts whatever ObjectsToDestroy holds when it hits
                    // a danger object.
                    var destructibleObjects = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FALL);
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(destructibleObjects);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Drop);
                }
            }
        }

        public override void OnTap()
        {
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
            }
        }

        protected override void StartActions()
        {
            base.StartActions();
            EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();

            ((PlayerController as Ben10PlayerController).CurrentCharacter as Ben10GameCharacter).ActivateDoubleJumpEffects(true);
        }

        /// <summary>
        /// Effects go off before the base teardown, the mirror of StartActions, which turns them on
        /// after the base setup.
        /// </summary>
        public override void FinishState()
        {
            ((PlayerController as Ben10PlayerController).CurrentCharacter as Ben10GameCharacter).ActivateDoubleJumpEffects(false);
            base.FinishState();
        }
    }
}
