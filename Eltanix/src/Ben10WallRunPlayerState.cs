/*
 * Wall-running state that moves the character along a wall and turns inputs into attacks when the
 * enemy detector finds a target. Lane change, jump and roll inputs each check the detector at a
 * location tied to that input and switch to an attack state on a hit. Otherwise they fall back to
 * a wall lane change, a wall jump or the base behaviour. Update moves the controller forward and
 * up toward HeightWallPosition until WallRunDistance runs out, unless the wall run is infinite.
 * FixedUpdate also ends the run once WallRunTime has passed in the air. StartActions caches the
 * detector and the start z, so FinishState can report the distance run through OnWallRunEnd.
 */
using UnityEngine;
using ElvaLia;
using System;

namespace Eltanix
{
    public class Ben10WallRunPlayerState : WallRunPlayerState
    {
        //Refs
        protected Ben10EnemyDetector EnemyDetector;

        /// <summary>
        /// Set from the y of the last wall-run-enabled module hit plus its WallRunHeigth; Update
        /// climbs toward it.
        /// </summary>
        protected float HeightWallPosition;

        /// <summary>
        /// Start z, used by FinishState to compute the distance covered.
        /// </summary>
        protected float InitPlayerZPos;

        /// <summary>
        /// Length of the sideways ray in CheckWallOnDirection.
        /// </summary>
        public float MaxDistanceBetweenWalls = 7f;

        public static event Action<float> OnWallRunEnd;

        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            // Without a detector, or with MoveAttack off, lane input goes straight to the wall
            // lane-change logic.
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.MoveAttack)
            {
                // The ModuleObject result converts to bool through Unity's object test, so this is
                // true for a live, non-null enemy.
                if (_direction == ChangeLaneDirection.RIGHT && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.RIGHT_WALL))
                {
                    ChangeState((int)Ben10PlayerStateEnum.RightAttack);
                } else if (_direction == ChangeLaneDirection.LEFT && EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.LEFT_WALL))
                {
                    ChangeState((int)Ben10PlayerStateEnum.LeftAttack);
                } else
                {
                    OnWallChangeLane(_direction);
                }
            } else
            {
                OnWallChangeLane(_direction);
            }
        }

        public override void OnHitModuleObject(CollisionData data)
        {
            if (data.ModuleObject.Config.IsWallRunEnabled)
            {
                // Hits on modules that are not wall-run enabled leave the previous target height
                // in place.
                HeightWallPosition = data.ModuleObject.transform.position.y + data.ModuleObject.Config.WallRunHeigth;
            }
        }

        public override void OnJump()
        {
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.JumpAttack)
            {
                // A jump checks the OBSTACLE box, while a roll checks the AIR box.
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.OBSTACLE))
                {
                    ChangeState((int)Ben10PlayerStateEnum.UpAttack);
                } else
                {
                    base.OnJump();
                }
            } else
            {
                base.OnJump();
            }
        }

        public override void OnRoll()
        {
            if (EnemyDetector != null && PlayerController.Config.AttackConfig.RollAttack)
            {
                if (EnemyDetector.GetNearestEnemyAtLocation(EnemyLocation.AIR))
                {
                    ChangeState((int)Ben10PlayerStateEnum.FrontAttack);
                } else
                {
                    base.OnRoll();
                }
            } else
            {
                base.OnRoll();
            }
        }

        public override void OnTap()
        {
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {

            }
        }

        protected override void FixedUpdate()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                // Grounded only when the flags equal Below exactly, so a move touching below and a
                // side at once counts as not grounded.
                bool isGrounded = PlayerController.CharacterController.collisionFlags == CollisionFlags.Below;
                if (CurrentTime > WallRunTime && !isGrounded)
                {
                    ApplyTransitionOnFinishWall();
                }
            }
        }

        protected override void StartActions()
        {
            if (((Ben10PlayerController)PlayerController) != null) ((Ben10PlayerController)PlayerController).EnableShadow(false);
            base.StartActions();
            // Fetched on each start, after base.StartActions.
            EnemyDetector = ((Ben10PlayerController)PlayerController).GetEnemyDetector();
            InitPlayerZPos = ((Ben10PlayerController)PlayerController).transform.position.z;
        }

        public override void FinishState()
        {
            float currentZPos = ((Ben10PlayerController)PlayerController).transform.position.z;
            // With a start z of 100 and an end z of 142, listeners receive 42. The event is raised
            // before base.FinishState.
            if (OnWallRunEnd != null) OnWallRunEnd(currentZPos - InitPlayerZPos);
            base.FinishState();
        }

        protected override void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused)
            {
                if (PlayerController != null && PlayerController.CharacterController != null)
                {
                    float dt = Time.deltaTime;
                    CurrentTime += dt;
                    // Distance is checked before moving, so the frame that brings it to zero still
                    // moves and the next frame ends the run.
                    if (WallRunDistance <= 0 && !PlayerController.Config.WallRunConfig.InfiniteWallRun)
                    {
                        ApplyTransitionOnFinishWall();
                    } else
                    {
                        float yOffSet = 0f;
                        if (PlayerController.transform.position.y < HeightWallPosition)
                        {
                            // The climb closes a share of the remaining gap. With a target y of 5,
                            // a current y of 3, dt 0.02 and speed 10, the step is 2 × 0.02 × 5 =
                            // 0.2.
                            yOffSet = (HeightWallPosition - PlayerController.transform.position.y) * dt * (PlayerController.Data.CurrentSpeed / 2);
                        }
                        float zOffSet = dt * PlayerController.Data.CurrentSpeed;
                        // The x component is FixVelocityToWall as is, not scaled by dt like y and
                        // z.
                        PlayerController.CharacterController.Move(new Vector3(FixVelocityToWall, yOffSet, zOffSet));
                        WallRunDistance -= zOffSet;
                    }
                }
            }
        }

        public virtual void OnWallChangeLane(ChangeLaneDirection _direction)
        {
            // Input toward the wall already being run on does nothing.
            if (_direction != CurrentWallDirection)
            {
                if (_direction == ChangeLaneDirection.LEFT)
                {
                    // If another wall-run wall lies within MaxDistanceBetweenWalls on that side,
                    // the player changes lane onto it. Otherwise the player jumps off.
                    if (CheckWallOnDirection(_direction))
                    {
                        ChangeState((int)Ben10PlayerStateEnum.WallRunChangeLaneLeft);
                    } else
                    {
                        ChangeState((int)Ben10PlayerStateEnum.WallRunJumpLeft);
                    }
                } else
                {
                    if (CheckWallOnDirection(_direction))
                    {
                        ChangeState((int)Ben10PlayerStateEnum.WallRunChangeLaneRight);
                    } else
                    {
                        ChangeState((int)Ben10PlayerStateEnum.WallRunJumpRight);
                    }
                }
            }
        }

        public virtual bool CheckWallOnDirection(ChangeLaneDirection direction)
        {
            bool hasWall = false;
            Vector3 direc = Vector3.zero;
            if (direction == ChangeLaneDirection.LEFT)
            {
                direc = Vector3.left;
            } else
            {
                direc = Vector3.right;
            }
            RaycastHit hit;
            // A single ray on all layers, so the first object hit decides; a non-wall object in
            // between gives no wall.
            if (Physics.Raycast(PlayerController.transform.position, direc, out hit, MaxDistanceBetweenWalls))
            {
                // GetComponentInParent also checks the hit object itself.
                ModuleObject m = hit.collider.gameObject.GetComponentInParent<ModuleObject>();
                if (m != null && m.Config.IsWallRunEnabled)
                {
                    hasWall = true;
                }
            }
            return hasWall;
        }

    }
}
