/*
 * Runs the player at maximum velocity while in a skill run state and decides what collisions and
 * inputs do during it. For the character with id "Upgrade", lane change, jump and roll inputs
 * switch to transform states when the detector's nearest target carries a
 * Ben10UpgradeTransformableObject, and hitting such a wall or obstacle starts the transformation.
 * For other characters, a wall or obstacle hit damages a destructible target by SkillHurt and a
 * boss hit puts the boss into its Attack state. StartActions and FinishActions pair up to set and
 * restore the speed and animator layer weight.
 */
namespace Eltanix
{
    using ElvaLia;
    using UnityEngine;

    public class Ben10MultiLayerRunPlayerState : Ben10RunPlayerState
    {
        /// <summary>
        /// Damage dealt to a destructible wall or obstacle hit by a character other than "Upgrade".
        /// </summary>
        public int SkillHurt = 5;
        /// <summary>
        /// Only when this and the config's CombileLayers are both true is animator layer 1 weighted
        /// during the state.
        /// </summary>
        public bool ForceUseCombineLayers = true;

        /// <summary>
        /// Speed saved on entry and restored on exit.
        /// </summary>
        protected float previousSpeed;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Id == "Upgrade")
            {
                // The nearest enemy at CHANGE_LANE_LEFT is looked up twice, once as the condition
                // and once to inspect its components.
                if (_direction == ChangeLaneDirection.LEFT && 
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_LEFT) != null)
                {
                    var enemy = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_LEFT);

                    // A target without the transformable component gets the normal lane change.
                    if (enemy.GetComponent<Ben10UpgradeTransformableObject>() != null)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeLeftToTransform, true);
                    }
                    else
                    {
                        base.OnChangeLane(_direction);
                    }
                }
                else if (_direction == ChangeLaneDirection.RIGHT &&
                    PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_RIGHT) != null)
                {
                    var enemy = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.CHANGE_LANE_RIGHT);

                    if (enemy.GetComponent<Ben10UpgradeTransformableObject>() != null)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.ChangeRightToTransform, true);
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

        public override void OnHitModuleObject(CollisionData collisionData)
        {
            if (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Id == "Upgrade")
            {
                // Only walls and obstacles can be transformed; any other collision, or a null
                // collision, goes to base handling.
                if(collisionData !=  null && 
                    collisionData.ModuleObject != null && 
                    collisionData.ModuleObject.Config != null && (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.WALL || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.OBSTACLE))
                {
                    if(collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>() != null)
                    {
                        var transformableObject = collisionData.HitInfo.gameObject.GetComponent<Ben10UpgradeTransformableObject>();
                        // The object is marked, then handed to the character so the
                        // UpgradeTranformation state has a target to work on.
                        transformableObject.AffectedByUpgrade();

                        (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter as UpgradeGameCharacter).SetObjectToTransform(transformableObject);

                        ChangeState((int)Ben10PlayerStateEnum.UpgradeTranformation, true);
                    }
                    else
                    {
                        base.OnHitModuleObject(collisionData);
                    }
                }
                else
                {
                    base.OnHitModuleObject(collisionData);
                }
            }
            else
            {
                // Other characters: a wall or obstacle hit clears AttackPosition and never reaches
                // base handling, so a non-destructible one leaves the state unchanged.
                if (collisionData != null &&
                    collisionData.ModuleObject != null &&
                    collisionData.ModuleObject.Config != null && (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.WALL || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.OBSTACLE))
                {
                    PlayerController.Data.AttackPosition = false;
                    if (collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>() != null)
                    {
                        // The hit object takes SkillHurt damage (5 by default) before the player
                        // bounces into FrontHitAttack.
                        collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>().GetHurt(SkillHurt);
                        ChangeState((int)Ben10PlayerStateEnum.FrontHitAttack, true);
                    }
                }
                else if (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null && (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.BOSS))
                {
                    ((Ben10BossEnemyController)(collisionData.ModuleObject.gameObject.GetComponentInParent<Ben10BossEnemyController>())).ChangeState((int)BossStateEnum.Attack);
                }
                else
                {
                    // Anything that is not a wall, obstacle or boss uses base handling.
                    base.OnHitModuleObject(collisionData);
                }
            }
        }

        protected override void StartActions()
        {
            base.StartActions();

            // Layer 1 is raised to full weight here and dropped to 0 in FinishActions under the
            // same condition.
            if (PlayerController.Config.AttackConfig.CombileLayers && ForceUseCombineLayers)
                SetAnimatorLayerWeight(1, 1);

            // For example, entering at speed 12 with MaxVelocity 20 runs the state at 20 and
            // FinishActions restores 12.
            previousSpeed = CurrentSpeed;
            CurrentSpeed = PlayerController.Config.MoveConfig.MaxVelocity;
        }

        protected override void FinishActions ()
        {
            base.FinishActions();

            if (PlayerController.Config.AttackConfig.CombileLayers && ForceUseCombineLayers)
                SetAnimatorLayerWeight(1, 0);

            CurrentSpeed = previousSpeed;
        }

        public override void OnJump()
        {
            if (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Id == "Upgrade")
            {
                // Unlike the lane change path, the jump and roll checks test the result for null
                // in the same condition, so one lookup suffices.
                var enemyDetected = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.JUMP);

                if (enemyDetected != null && enemyDetected.GetComponent<Ben10UpgradeTransformableObject>() != null)
                {
                    ChangeState((int)Ben10PlayerStateEnum.JumpToTransform, true);
                }
                else
                {
                    base.OnJump();
                }
            }
            else
            {
                base.OnJump();
            }
        }

        public override void OnRoll()
        {
            if (Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Id == "Upgrade")
            {
                // A ROLL target with the transformable component moves the player to
                // FrontMoveToTransform; otherwise the roll uses base behaviour.
                var enemyDetected = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.ROLL);

                if (enemyDetected != null && enemyDetected.GetComponent<Ben10UpgradeTransformableObject>() != null)
                {
                    ChangeState((int)Ben10PlayerStateEnum.FrontMoveToTransform, true);
                }
                else
                {
                    base.OnRoll();
                }
            }
            else
            {
                base.OnRoll();
            }
        }
    }
}
