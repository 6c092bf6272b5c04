/*
 * Runs the rolling attack: on entry it marks the player as in attack position, shows the shadow,
 * swaps in the attack roll speed and distance, weights animator layer 1 when layers are combined
 * and turns the attack trail on; FinishActions undoes the layer weight and trail. Collisions with
 * walls, enemies, destructible boxes and bosses are resolved here, while any other hit goes to
 * base handling. Depending on the boss id, the current character and AvoidAttack, a hit damages
 * the target, throws it, reports it as avoided or sends the boss into its Attack state, and the
 * player moves to the matching follow-up state.
 */
namespace Eltanix
{
    using System;
    using ElvaLia;
    using UnityEngine;

    public class Ben10RollAttackPlayerState : RollPlayerState
    {
        /// <summary>
        /// Key for the particle config that ActivateTrail switches on and off; an empty name makes
        /// ActivateTrail do nothing.
        /// </summary>
        public string TrailName = "attack_trail";

        #region Actions

        public override void OnHitModuleObject(CollisionData collisionData)
        {
            if (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null && (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.WALL || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.ENEMY || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.DESTRUCTIBLE_BOX || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.BOSS))
            {
                // The attack path needs a current character and AvoidAttack off; otherwise the
                // avoid path below runs.
                if (((Ben10PlayerController)PlayerController).CurrentCharacter != null && !PlayerController.Config.AttackConfig.AvoidAttack)
                {
                    // The "Boss_Hex" module object is not damaged: the player bounces into
                    // FrontHitAttack and the boss controller found in its parents switches to
                    // Attack.
                    if (collisionData.ModuleObject.Config.Id.Equals("Boss_Hex"))
                    {
                        PlayerController.Data.AttackPosition = false;
                        ChangeState((int)Ben10PlayerStateEnum.FrontHitAttack, true);

                        (collisionData.ModuleObject.gameObject.GetComponentInParent<Ben10BossEnemyController>()).ChangeState((int)BossStateEnum.Attack);
                    }
                    else
                    {
                        // AttackPosition, set true in StartActions, is cleared once the roll hits
                        // something it attacks.
                        PlayerController.Data.AttackPosition = false;

                        // FourArm's character unique ability - Throw enemies
                        if (((Ben10PlayerController)PlayerController).CurrentCharacter.Id.Equals("FourArms"))
                        {
                            // Find nearest enemy to throw at
                            var throwAt = Vector3.zero;

                            // The throw target stays Vector3.zero when no enemy is found at THROW.
                            if (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.THROW))
                            {
                                throwAt = ((DestructibleObject)PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.THROW)).AttackPosition.position;
                            }

                            // Throwing box
                            if (collisionData.HitInfo.gameObject.GetComponent<Ben10DestructibleBoxController>())
                            {
                                // A hit destructible box is thrown at the target rather than
                                // damaged.
                                collisionData.HitInfo.gameObject.GetComponent<Ben10DestructibleBoxController>().ThrowObject(throwAt);
                            }
                            else
                            {
                                var enemy = collisionData.HitInfo.gameObject.GetComponent<Ben10EnemyController>();

                                if (enemy != null)
                                {
                                    // A throwable enemy loses the character's attack value from
                                    // its config health before being thrown, for example 10 health
                                    // and attack 3 leaves 7; others are hurt through GetHurt.
                                    if (enemy.CanBeThrow)
                                    {
                                        enemy.EnemyConfig.Health -= PlayerController.CurrentCharacter.Level.Attack;
                                        enemy.ThrowEnemy(throwAt);
                                    }
                                    else
                                    {
                                        ((DestructibleObject)enemy).GetHurt(PlayerController.CurrentCharacter.Level.Attack);
                                    }
                                }
                            }

                            // FourArms always ends in ThrowObjects, even when the hit object is
                            // neither a box nor an enemy.
                            ChangeState((int)Ben10PlayerStateEnum.ThrowObjects, true);
                        }
                        else
                        {
                            // Other characters damage any DestructibleObject by their level's
                            // attack and bounce into FrontHitAttack.
                            if (collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>() != null)
                            {
                                collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>().GetHurt(PlayerController.CurrentCharacter.Level.Attack);
                            }

                            ChangeState((int)Ben10PlayerStateEnum.FrontHitAttack, true);
                        }
                    }
                }
                else
                {
                    // Avoid path: a non-boss enemy is notified as avoided and the player enters
                    // AvoidEnemyFront; hitting "Boss_Hex" here leaves the state unchanged.
                    if (collisionData.HitInfo.gameObject.GetComponent<EnemyController>() != null)
                    {
                        if (!collisionData.ModuleObject.Config.Id.Equals("Boss_Hex"))
                        {
                            PlayerController.Data.AttackPosition = false;
                            ((DestructibleObject)collisionData.HitInfo.gameObject.GetComponent<EnemyController>()).NotifyAvoided();
                            ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyFront, true);
                        }


                    }
                    else
                    {
                        // Anything else, such as a destructible box, is still damaged and the
                        // player bounces.
                        var destructibleBox = collisionData.HitInfo.gameObject.GetComponent<Ben10DestructibleBoxController>();
                        if (destructibleBox != null)
                            destructibleBox.GetHurt(PlayerController.CurrentCharacter.Level.Attack);
                        
                        ChangeState((int)Ben10PlayerStateEnum.FrontHitAttack, true);

                    }
                }
            }
            else
            {
                base.OnHitModuleObject(collisionData);
            }
        }

        #endregion Actions

        protected override void StartActions()
        {
            if (((Ben10PlayerController)PlayerController) != null)
                ((Ben10PlayerController)PlayerController).EnableShadow(true);

            // Set before base.StartActions so it holds throughout the attack roll.
            PlayerController.Data.AttackPosition = true;

            base.StartActions();

            // Replaces the roll speed and distance with the attack-specific values once the base
            // start logic has run.
            RollSpeed = PlayerController.Config.AttackConfig.RollAttackSpeed;
            MaxRollDistance = PlayerController.Config.AttackConfig.RollAttackDistance;

            if (PlayerController.Config.AttackConfig.CombileLayers)
                SetAnimatorLayerWeight(1, 1);

            ActivateTrail(true);
        }

        public override void OnRoll()
        {
            // We can't change to other roll state
        }

        protected override void FinishActions()
        {
            base.FinishActions();
            // The layer weight is reset unconditionally, even when CombileLayers was off at entry.
            SetAnimatorLayerWeight(1, 0);

            ActivateTrail(false);
        }

        protected void ActivateTrail(bool activate)
        {
            // The trail is only toggled when a controller, character, particle controller and
            // non-empty TrailName exist and the config is a CharacterTrailConfig with an instance;
            // otherwise the call does nothing.
            if (PlayerController != null && PlayerController.CurrentCharacter != null && PlayerController.CurrentCharacter.ParticlesController != null && !string.IsNullOrEmpty(TrailName))
            {
                var particleConfig = PlayerController.CurrentCharacter.ParticlesController.GetParticleConfig(TrailName);

                if (particleConfig != null && particleConfig is CharacterTrailConfig)
                {
                    var trailConfig = (CharacterTrailConfig)particleConfig;

                    var trailInstance = trailConfig.GetTrailInstance();

	                if (trailInstance != null)
	                {
	                    trailInstance.gameObject.SetActive(activate);
	                }
                }
            }
        }
   }
}
