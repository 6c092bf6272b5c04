/*
 * Performs a downward attack. On start it locks onto the nearest destructible below, keeping the
 * player's own x, and each frame moves straight toward that point at the attack speed; with no
 * target it falls as a normal drop. Hitting a danger object either damages the queued
 * destructibles and switches to the drop-hit attack, or, when attacks are avoided and the object
 * cannot be broken, notifies the enemy and falls away. Other hits use the base drop handling.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
	public class Ben10DropAttackPlayerState : DropPlayerState
	{
        protected Ben10EnemyDetector EnemyDetector;
        /// <summary>
        /// The aim point is fixed in StartActions; IgnoreTargetPosition turns true when no detector
        /// or no destructible below exists, and Update then uses the base drop motion.
        /// </summary>
        protected Vector3 TargetPosition = new Vector3();
        protected bool IgnoreTargetPosition = false;

        public override void OnHitModuleObject(CollisionData collisionData)
        {
            if (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null && collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.DANGER)
            {
                // The attack goes ahead unless AvoidAttack is on; with it on, only a box approved
                // by CanBreakBoxesBySide can still be hit.
                if (!PlayerController.Config.AttackConfig.AvoidAttack || CanBreakBoxesBySide(collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>()))
                {
                    AttackAffectedEnemies(collisionData);
                    // Stored in a static field of Ben10AttackEnemyPlayerState; GetComponent gives
                    // null when the object has no EnemyController.
                    Ben10AttackEnemyPlayerState.TargetEnemy = collisionData.ModuleObject.GetComponent<EnemyController>();
                    ChangeState((int)Ben10PlayerStateEnum.DropHitAttack);
                }
                else
                {
                    if(collisionData.HitInfo.gameObject.GetComponent<EnemyController>() != null)
                    {
                        PlayerController.Data.AttackPosition = false;
                        collisionData.HitInfo.gameObject.GetComponent<EnemyController>().NotifyAvoided();
                    }

                    ChangeState((int)Ben10PlayerStateEnum.FallAfterAvoid);
                }
            }
            else
            {
                // Block / Box / Obstacle
                base.OnHitModuleObject(collisionData);
            }
        }

        protected override void StartActions()
        {
            base.StartActions();
            // Marks the player as attacking; hurting queued targets or avoiding an enemy clears it
            // again.
            PlayerController.Data.AttackPosition = true;
            IgnoreTargetPosition = false;
            EnemyDetector = (PlayerController as Ben10PlayerController).GetEnemyDetector();
            if (EnemyDetector != null)
            {
                ModuleObject enemyAtLocation = EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.FALL);
                if (enemyAtLocation != null && enemyAtLocation is DestructibleObject)
                {
                    DestructibleObject targetEnemy = enemyAtLocation as DestructibleObject;
                    Debug.LogError("[Ben10DropAttackPlayerState] AttackPosition Pre: " + TargetPosition);
                    TargetPosition = targetEnemy.AttackPosition.position;
                    // Only y and z come from the enemy's AttackPosition, so the dive never moves
                    // the player sideways.
                    TargetPosition = new Vector3(PlayerController.transform.position.x, TargetPosition.y, TargetPosition.z);
                    Debug.LogError("[Ben10DropAttackPlayerState] AttackPosition Pos: " + TargetPosition);
                }
                else
                {
                    Debug.LogError("[Ben10DropAttackPlayerState] No Enemy Near");
                    IgnoreTargetPosition = true;
                }
            }
            else
            {
                Debug.LogError("[Ben10DropAttackPlayerState] No Enemy Detector");
                IgnoreTargetPosition = true;
            }
            if(PlayerController.CurrentCharacter != null)
            {
                PlayerController.CurrentCharacter.ActivateAttackEffects(ChangeLaneDirection.Bottom, true);
            }
		}

		protected override void Update()
		{
            if (IgnoreTargetPosition)
            {
                base.Update();
            }
            else if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
			{
				float deltaTime = Time.deltaTime;

				// Normalizing and then scaling keeps the speed at AttackSpeed however far away the
				// target is; at the target itself, the zero vector gives no movement.
				Vector3 moveDirection = (TargetPosition - PlayerController.transform.position);
                moveDirection = moveDirection.normalized;
                moveDirection *= PlayerController.Config.AttackConfig.AttackSpeed;
                Debug.LogError("[Ben10DropAttackPlayerState] AttackPosition Update: " + TargetPosition);

                // For example, AttackSpeed 20 and a 0.02 s frame move the player 0.4 units toward
                // the target.
                PlayerController.CharacterController.Move(moveDirection * deltaTime);
			}
		}

        protected virtual void AttackAffectedEnemies(CollisionData collisionData)
        {
            var destructibleObjects = new List<DestructibleObject>();
            // Reads the detector's queue, which some entering states fill through
            // AddObjectsToDestroy; a null or empty queue hurts nothing.
            destructibleObjects = EnemyDetector.ObjectsToDestroy;

            if (destructibleObjects != null && destructibleObjects.Count > 0)
            {
                foreach (var target in destructibleObjects)
                {
                    PlayerController.Data.AttackPosition = false;
                    // Each queued object takes the current character level's Attack value.
                    target.GetHurt(PlayerController.CurrentCharacter.Level.Attack, true);
                }
            }
        }

        public virtual bool CanBreakBoxesBySide(DestructibleObject obj)
        {
            bool ret = false;
            // Only a Ben10DestructibleBoxController passes, and only while AvoidAttack is set;
            // null or any other type returns false.
            if(obj is Ben10DestructibleBoxController && PlayerController.Config.AttackConfig.AvoidAttack)
            {
                ret = (obj as Ben10DestructibleBoxController).CanBeDestroyedWithBen;
            }
            return ret;
        }
    }
}
