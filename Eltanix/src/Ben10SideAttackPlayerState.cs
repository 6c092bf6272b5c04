/*
 * Drives a sideways lunge attack. On start it finds the nearest enemy on the side being moved to,
 * locks it and steers the character toward that enemy's attack point; with no enemy it falls back
 * to the inherited lane-change movement. Update moves the character each frame until it reaches
 * the target's depth, then applies the queued transition. Jump, roll and lane inputs during the
 * lunge only change which transition that is. Collisions decide whether the hit becomes an attack,
 * an avoid move or is passed to the base class. The PlayerController's AttackPosition flag is
 * raised in StartActions and cleared on each hand-off.
 */
using System.Collections.Generic;
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10SideAttackPlayerState : Ben10ChangeLanePlayerState
    {
        /// <summary>
        /// When true and the attack config's CombileLayers is also set, StartActions sets animator
        /// layer 1 to full weight; FinishActions resets that layer to 0 regardless of this flag.
        /// </summary>
        public bool MustCombineLayer = true;
        public float MinHeightToAirAttack = 1f;
        /// <summary>
        /// Name looked up among the current character's particle configs by ActivateTrail; an empty
        /// name makes trail toggling do nothing.
        /// </summary>
        public string TrailName = "attack_trail";
        
        /// <summary>
        /// Attack point of the locked enemy, possibly capped to one TrackWidth along x; it is
        /// steered toward only when IgnoreTargetPosition is false.
        /// </summary>
        protected Vector3 TargetPosition;
        protected float JumpSpeed, JumpHeight;
        protected AnimationCurve JumpCurve;
        protected float CurrentTime, LastHeight;
        /// <summary>
        /// Set when no enemy is found on the chosen side, which makes Update fall back to the base
        /// lane-change movement.
        /// </summary>
        protected bool IgnoreTargetPosition;

        public Ben10SideAttackPlayerState() : base()
        {
        }
        public override void OnJump()
        {
            // Queues code 2 as the transition to apply when the lunge ends, instead of
            // interrupting it; StartActions sets AttackOnAir only when nothing is queued.
            TransitionOnFinish = 2;
        }

        public override void OnRoll()
        {
            TransitionOnFinish = 3;
        }

        public override void OnDoubleTap()
        {
            base.OnDoubleTap();
        }

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // Right input queues code 5 and any other direction code 6; the current lunge keeps
            // going.
            if (_direction == ChangeLaneDirection.RIGHT)
            {
                TransitionOnFinish = 5;
            }
            else
            {
                TransitionOnFinish = 6;
            }
        }
        public override void OnHitModuleObject(CollisionData collisionData)
        {
            // A hit lacking data, a module object or its config goes straight to the base handler,
            // as do object types other than enemy and destructible box.
            if (collisionData != null && collisionData.ModuleObject != null && collisionData.ModuleObject.Config != null)
            {
                // Attack
                if (collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.ENEMY || collisionData.ModuleObject.Config.ObjectType == ModuleObjectConfig.DESTRUCTIBLE_BOX)
                {
                    if (PlayerController != null)
                    {
                        // Parsed as (character present and AvoidAttack off) or (a box that can be
                        // broken from the side), so with AvoidAttack on only such boxes are
                        // attacked.
                        if (((Ben10PlayerController)PlayerController).CurrentCharacter != null && !PlayerController.Config.AttackConfig.AvoidAttack
                            || CanBreakBoxesBySide(collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>()))
                        {
                            PlayerController.Data.AttackPosition = false;
                            AttackModuleObject(collisionData);
                        }
                        else
                        {
                            // Non-attack path: if the hit object has no EnemyController, nothing
                            // happens here and the lunge continues.
                            EnemyController enemy = collisionData.HitInfo.gameObject.GetComponent<EnemyController>();
                            if (enemy != null)
                            {
                                // Ordinary enemies are released from the lock taken in
                                // StartActions and told they were avoided; the Boss_Hex enemy
                                // skips both, but the player still dodges toward the side it was
                                // moving.
                                if (!collisionData.ModuleObject.Config.Id.Equals("Boss_Hex"))
                                {
                                    PlayerController.Data.AttackPosition = false;
                                    enemy.LockState(false);
                                    (collisionData.HitInfo.gameObject.GetComponent<EnemyController>() as DestructibleObject)
                                        .NotifyAvoided();
                                    if (CurrentChangeDirection ==
                                        ChangeLaneDirection.LEFT)
                                    {
                                        ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyLeft, true);
                                    }
                                    else
                                    {
                                        ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyRight, true);
                                    }
                                }
                                else {
                                    if (CurrentChangeDirection ==
                                        ChangeLaneDirection.LEFT)
                                    {
                                        ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyLeft, true);
                                    }
                                    else
                                    {
                                        ChangeState((int)Ben10PlayerStateEnum.AvoidEnemyRight, true);
                                    }
                                }
                            }
                        }
                    }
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

        /// <summary>
        /// This empty override keeps the inherited fixed-step logic from running, so movement comes
        /// only from Update.
        /// </summary>
        protected override void FixedUpdate()
        {
            // Do nothing
        }

        protected override void StartActions()
        {
            if (PlayerController != null)
            {
                ((Ben10PlayerController) PlayerController).EnableShadow(true);
            }
            if (PlayerController.Config.AttackConfig.CombileLayers && MustCombineLayer)
            {
                SetAnimatorLayerWeight(1,1);
            }

            base.StartActions();
            IgnoreTargetPosition = false;
            PlayerController.Data.AttackPosition = true;
            // The detector is fetched on every start because StartActions, AttackAffectedEnemies
            // and FinishActions all use it.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
            if (PlayerController != null)
            {
                ModuleObject enemy = null;
                ActivateTrail(true);
                // The lunge uses the attack speed in place of the normal lane speed, and the lane
                // being left is saved as PreviousLane.
                ChangeLaneSpeed = PlayerController.Config.AttackConfig.AttackSpeed;
                PlayerController.Data.PreviousLane = PlayerController.Data.ActualLane;
                if (CurrentChangeDirection == ChangeLaneDirection.LEFT)
                {
                    enemy =
                        EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT);
                    if (enemy != null)
                    {
                        ((DestructibleObject) enemy).LockState(true);
                        TargetPosition = ((DestructibleObject) enemy).AttackPosition.position;
                        // Caps the x distance. For example, with player x 0, TrackWidth 3 and
                        // target x 5, the target x becomes 3 while y and z are kept.
                        if ((TargetPosition.x - PlayerController.transform.position.x) > PlayerController.Data.TrackWidth)
                        {
                            TargetPosition = new Vector3(PlayerController.transform.position.x + PlayerController.Data.TrackWidth, TargetPosition.y, TargetPosition.z);
                        }
                    }
                    else
                    {
                        // No enemy on that side: TargetPosition is left unchanged and Update uses
                        // the base movement.
                        IgnoreTargetPosition = true;
                    }
                }
                else
                {
                    enemy =
                        EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT);
                    if (enemy != null)
                    {
                        ((DestructibleObject) enemy).LockState(true);
                        TargetPosition = ((DestructibleObject) enemy).AttackPosition.position;
                        // Mirror cap for the other side: with player x 0, TrackWidth 3 and target
                        // x -5, the target x becomes -3.
                        if ((PlayerController.transform.position.x - TargetPosition.x) >
                            PlayerController.Data.TrackWidth)
                        {
                            TargetPosition = new Vector3(PlayerController.transform.position.x - PlayerController.Data.TrackWidth, TargetPosition.y, TargetPosition.z);
                        }
                    }
                    else
                    {
                        IgnoreTargetPosition = true;
                    }
                } 

                // Turns the character to face a target more than 5 units ahead in z; FinishState
                // restores the identity rotation.
                if (TargetPosition.z - PlayerController.gameObject.transform.position.z > 5)
                {
                    PlayerController.gameObject.transform.LookAt(TargetPosition);
                }

                // Per-attack values are reset here so a repeated lunge does not carry over the
                // previous lunge's time or height.
                CurrentChangeLaneSpeed = ChangeLaneSpeed;
                CurrentTime = 0.0f;
                LastHeight = 0.0f;
                JumpHeight = 10.0f;
                JumpSpeed = PlayerController.Config.AttackConfig.AttackSpeed;
                JumpCurve = PlayerController.Config.AttackConfig.MoveAttackCurve;
                // Defaults the exit to AttackOnAir only if no input has already queued another
                // transition.
                if (TransitionOnFinish == (int)Ben10PlayerStateEnum.None)
                {
                    TransitionOnFinish = (int)Ben10PlayerStateEnum.AttackOnAir;
                }
            }
        }

        public override void FinishState()
        {
            base.FinishState();
            // After the base teardown, the character returns to the lane centre, loses any LookAt
            // turn and hides its trail.
            BackToCenterLane();
            PlayerController.gameObject.transform.rotation = Quaternion.identity;
            ActivateTrail(false);
        }
        protected override void ApplyTransitionOnFinish()
        {
            // Clears AttackPosition before handing off, so the flag is off whichever transition
            // follows.
            PlayerController.Data.AttackPosition = false;
            base.ApplyTransitionOnFinish();
        }

        protected override void Update()
        {
            // If the target is ignored, the inherited lane-change update runs. Otherwise the
            // character moves straight toward TargetPosition, but only while the state is started,
            // not finished, not paused and has a CharacterController.
            if (IgnoreTargetPosition)
            {
                base.Update();
            } else if (IsStarted && !IsFinished && !IsPaused && PlayerController != null && PlayerController.CharacterController != null)
            {
                float delta = Time.deltaTime;
                CurrentTime += delta;
                
                Vector3 localTargetPosition =
                            TargetPosition - PlayerController.transform.position;
                // Normalising makes the step independent of distance: at CurrentChangeLaneSpeed 20
                // and a 0.02 s frame, the character moves 0.4 units toward the target.
                localTargetPosition = localTargetPosition.normalized;
                    
                PlayerController.CharacterController.Move(localTargetPosition * delta * CurrentChangeLaneSpeed);

                // The lunge ends once the character's z reaches the target's z minus Offset, even
                // if x still differs.
                if (PlayerController.transform.position.z >= TargetPosition.z - Offset) {
                    ApplyTransitionOnFinish();
                }
            }
        }

        protected override void FinishActions()
        {
            base.FinishActions();
            // Empties the detector's list of objects to destroy so the next attack starts fresh,
            // then drops animator layer 1 back to weight 0.
            EnemyDetector.ClearObjectsToDestroy();
            SetAnimatorLayerWeight(1, 0);
        }

        protected virtual void AttackModuleObject(CollisionData collisionData)
        {
            // Three outcomes are possible. The Boss_Hex enemy gets a side hit and its boss
            // controller switches to Catch; a destructible box is hurt with the current
            // character's attack; anything else damages every object the detector has queued. Each
            // outcome ends in a left or right state chosen from CurrentChangeDirection.
            if (collisionData.ModuleObject.Config.Id.Equals("Boss_Hex"))
            {
                if (CurrentChangeDirection ==
                    ChangeLaneDirection.LEFT)
                {
                    ChangeState((int)Ben10PlayerStateEnum.LeftHitAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.RightHitAttack, true);
                }
                // GetComponentInParent searches the hit module object itself and then its parents
                // for the boss controller.
                collisionData.ModuleObject.gameObject.GetComponentInParent<Ben10BossEnemyController>().ChangeState((int)BossStateEnum.Catch);
            }
            else if (collisionData.HitInfo.gameObject.GetComponent<Ben10DestructibleBoxController>() != null) {
                collisionData.HitInfo.gameObject.GetComponent<DestructibleObject>().GetHurt(PlayerController.CurrentCharacter.Level.Attack, true);
                // Only the character whose Id is Eltanix uses the box-specific hit states; other
                // characters use the plain hit attack.
                bool isBen10Alien = Ben10GameManager.Instance.PlayerManager.PlayerController.CurrentCharacter.Id == "Eltanix";

                if (CurrentChangeDirection == ChangeLaneDirection.LEFT) {

                    if (isBen10Alien)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.LeftHitBoxAttack, true);
                    }
                    else {
                        ChangeState((int)Ben10PlayerStateEnum.LeftHitAttack, true);
                    }
                }
                else  {
                    if (isBen10Alien)
                    {
                        ChangeState((int)Ben10PlayerStateEnum.RightHitBoxAttack, true);
                    }
                    else {
                        ChangeState((int)Ben10PlayerStateEnum.RightHitAttack, true);
                    }
                }
                
            }
            else
            {
                AttackAffectedEnemies(collisionData);
                if (CurrentChangeDirection == ChangeLaneDirection.LEFT)
                {
                    ChangeState((int)Ben10PlayerStateEnum.LeftHitAttack, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.RightHitAttack, true);
                }
            }
        }
        
        protected virtual void AttackAffectedEnemies(CollisionData collisionData)
        {
            List<DestructibleObject> objectsToDestroy = new List<DestructibleObject>();
            objectsToDestroy = EnemyDetector.ObjectsToDestroy;
            // A null or empty detector list deals no damage, but the caller still switches to a
            // hit state.
            if (objectsToDestroy != null && objectsToDestroy.Count > 0)
            {
                foreach (DestructibleObject enemy in objectsToDestroy)
                {
                    // Damage here comes from MainCharacter's level, whereas the box path uses
                    // CurrentCharacter's level.
                    enemy.GetHurt(PlayerController.MainCharacter.Level.Attack, true);
                }
            }
        }

        public virtual bool CanBreakBoxesBySide(DestructibleObject obj)
        {
            bool result = false;
            // Returns false for null, for anything other than a Ben10DestructibleBoxController, or
            // when AvoidAttack is off; otherwise the box's own CanBeDestroyedWithBen decides.
            if (obj is Ben10DestructibleBoxController && PlayerController.Config.AttackConfig.AvoidAttack)
            {
                result = ((Ben10DestructibleBoxController) obj).CanBeDestroyedWithBen;
            }

            return result;
        }

        protected void ActivateTrail(bool activate)
        {
            if (PlayerController != null && PlayerController.CurrentCharacter != null &&
                PlayerController.CurrentCharacter.ParticlesController != null && !string.IsNullOrEmpty(TrailName))
            {
                CharacterParticleConfig trail = PlayerController.CurrentCharacter.ParticlesController.GetParticleConfig(TrailName);
                // Only a trail config with a live TrailRenderer instance is toggled, by activating
                // or deactivating that renderer's GameObject.
                if(trail != null && trail is CharacterTrailConfig)
                {
                    CharacterTrailConfig trailConfig = (CharacterTrailConfig)trail;
                    TrailRenderer tr = trailConfig.GetTrailInstance();
                    if(tr != null)
                    {
                        tr.gameObject.SetActive(activate);
                    }
                }
            }
        }
    }
}
