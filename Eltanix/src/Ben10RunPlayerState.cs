/*
 * Drives the running state. Each frame Update speeds the player up to MaxSpeed, pulls it toward
 * the centre of its current lane and applies a small downward push. FixedUpdate watches for loss
 * of ground and for holes that a flying character can cross, and it sets CurrentVerticalMovement,
 * which Update then moves by. Lane, jump, roll and tap input become attack, shoot or skill states
 * when the enemy detector finds a fitting target; otherwise the base running behaviour handles
 * them. Start, finish and pause switch the shadow and steps effect on and off together.
 */
using UnityEngine;
using ElvaLia;
using System.Collections.Generic;
namespace Eltanix
{
    public class Ben10RunPlayerState : RunPlayerState
    {
        /// <summary>
        /// Used in Update as a raw per-frame displacement, not scaled by deltaTime.
        /// </summary>
        public float VerticalMovement = -0.05f;
        protected float CurrentVerticalMovement = -0.05f;
        /// <summary>
        /// Seconds the player may stay off the ground before FixedUpdate enters Fall.
        /// </summary>
        public float OffsetToNotifyDie = 0.1f;

        /// <summary>
        /// Follows the same side-attack flow as the roll state, with two extra gates:
        /// CanBreakBoxesBySide must accept the found objects, and the nearest enemy's
        /// AttackPosition must be within 5 units in x. If either gate fails, the state still
        /// changes, to ChangeLaneLeft or ChangeLaneRight, and the objects have already been queued
        /// for destruction by then.
        /// </summary>
        public override void OnChangeLane(ChangeLaneDirection _direction)
        {
            if (null != PlayerController && PlayerController.CanChangeLane(_direction, false))
            {
                if (PlayerController.Config.AttackConfig.MoveAttack)
                {
                    if (_direction == ChangeLaneDirection.Left)
                    {
                        if (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontLeft) != null)
                        {
                            List<DestructibleObject> Enemies = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FrontLeft, "Enemy");
                            PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(Enemies);

                            // Example: with the player at x 0 and the enemy's AttackPosition at x
                            // 3, the offset is 3, which is at most 5, so a lane attack is allowed;
                            // at x 6 it is not.
                            bool canLaneAttack = CheckIfEnemieIsSoFar(((DestructibleObject)PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontLeft)).AttackPosition.position);

                            if (CanBreakBoxesBySide(Enemies) && canLaneAttack)
                            {
                                ChangeState((int)Ben10PlayerStateEnum.LeftAttack, true);
                            }
                            else
                            {
                                ChangeState((int)Ben10PlayerStateEnum.ChangeLaneLeft, true);
                            }
                        }
                        else
                        {
                            base.OnChangeLane(_direction);
                        }
                    }
                    else if (_direction == ChangeLaneDirection.Right)
                    {
                        if (PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontRight) != null)
                        {
                            List<DestructibleObject> Enemies = PlayerController.GetComponentInChildren<Ben10EnemyDetector>().EnemiesAtLocation<DestructibleObject>(EnemyLocation.FrontRight, "Enemy");
                            PlayerController.GetComponentInChildren<Ben10EnemyDetector>().AddObjectsToDestroy(Enemies);

                            bool canLaneAttack = CheckIfEnemieIsSoFar(((DestructibleObject)PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.FrontRight)).AttackPosition.position);

                            if (CanBreakBoxesBySide(Enemies) && canLaneAttack)
                            {
                                ChangeState((int)Ben10PlayerStateEnum.RightAttack, true);
                            }
                            else
                            {
                                ChangeState((int)Ben10PlayerStateEnum.ChangeLaneRight, true);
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
        /// <summary>
        /// UpAttack is chosen only when the nearest enemy below is an EnemyController whose
        /// AttackPosition lies within 1 unit in x of the player. An EnemyController outside that
        /// band sends the player straight to the Jump state instead of base.OnJump. With no
        /// detector or no enemy below, base.OnJump is used.
        /// </summary>
        public override void OnJump()
        {
            if (PlayerController.Config.AttackConfig.JumpAttack)
            {
                Ben10EnemyDetector detector = (PlayerController as Ben10PlayerController).GetEnemyDetector();

                if (null != detector)
                {
                    ModuleObject obj = detector.GetNearestEnemyAtLocation(EnemyLocation.Down);

                    if (null != obj && obj is EnemyController)
                    {
                        EnemyController enemy = obj as EnemyController;

                        if (null != enemy && CheckIfFrontEnemy(enemy.AttackPosition))
                        {                            
                            ChangeState((int)Ben10PlayerStateEnum.UpAttack, true);
                        }
                        else
                        {
                            ChangeState((int)Ben10PlayerStateEnum.Jump, true);
                        }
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
            else
            {
                base.OnJump();
            }
        }
        /// <summary>
        /// CanRoll gates only the plain roll paths. A front enemy that is not aligned per
        /// CheckIfFrontEnemy still gets base.OnRoll without a CanRoll check, while an aligned one
        /// gets FrontAttack.
        /// </summary>
        public override void OnRoll()
        {
            if (PlayerController.Config.AttackConfig.RollAttack)
            {
                if (null != PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Front))
                {
                    if (CheckIfFrontEnemy(((DestructibleObject)PlayerController.GetComponentInChildren<Ben10EnemyDetector>().GetNearestEnemyAtLocation(EnemyLocation.Front)).AttackPosition))
                    {
                        ChangeState((int)Ben10PlayerStateEnum.FrontAttack, true);
                    }
                    else
                    {
                        base.OnRoll();
                    }
                }
                else
                {
                    if (PlayerController.Config.RollConfig.CanRoll)
                    {
                        base.OnRoll();
                    }
                }
            }
            else
            {
                if (PlayerController.Config.RollConfig.CanRoll)
                {
                    base.OnRoll();
                }
            }
        }
        /// <summary>
        /// Nothing happens unless CanDoSkill and IsSkillAvailable are both set. The character with
        /// Id "XLR8" uses its skill in place and keeps running; any other character enters Shoot,
        /// whose StartActions calls DoSpecialSkill.
        /// </summary>
        public override void OnTap()
        {
            if (PlayerController.Config.AttackConfig.CanDoSkill && PlayerController.Config.AttackConfig.IsSkillAvailable)
            {
                if (null != PlayerController.CurrentCharacter && PlayerController.CurrentCharacter.Id.Equals("XLR8"))
                {
                    PlayerController.CurrentCharacter.DoSpecialSkill();
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.Shoot, true);
                }
            }
        }

        /// <summary>
        /// Shows the shadow and restarts the steps effect, then resets the speed to RunSpeed so a
        /// state entered at another speed resumes normal running. FinishActions undoes the visual
        /// parts.
        /// </summary>
        protected override void StartActions()
        {
            if (null != PlayerController as Ben10PlayerController)
            {
                (PlayerController as Ben10PlayerController).EnableShadow(true);

                if (null != (PlayerController as Ben10PlayerController).StepsEffect)
                {
                    (PlayerController as Ben10PlayerController).StepsEffect.gameObject.SetActive(true);
                    (PlayerController as Ben10PlayerController).StepsEffect.Play();
                }
            }

            if (PlayerController.Data.CurrentSpeed != PlayerController.Config.MoveConfig.RunSpeed)
            {
                PlayerController.Data.CurrentSpeed = PlayerController.Config.MoveConfig.RunSpeed;
            }
            CurrentVerticalMovement = VerticalMovement;
            base.StartActions();
        }

        protected override void FinishActions()
        {
            if (null != PlayerController as Ben10PlayerController)
            {
                (PlayerController as Ben10PlayerController).EnableShadow(false);

                if (null != (PlayerController as Ben10PlayerController).StepsEffect)
                {
                    (PlayerController as Ben10PlayerController).StepsEffect.Stop();
                    (PlayerController as Ben10PlayerController).StepsEffect.gameObject.SetActive(false);
                }
            }

            base.FinishActions();
        }

        /// <summary>
        /// Stops the steps effect on pause and plays it again on resume; the shadow is left as it
        /// is.
        /// </summary>
        public override void PauseState(bool pause)
        {
            if (null != (PlayerController as Ben10PlayerController).StepsEffect)
            {
                if (pause == true)
                {
                    (PlayerController as Ben10PlayerController).StepsEffect.Stop();
                }
                else
                {
                    (PlayerController as Ben10PlayerController).StepsEffect.Play();
                }
            }

            base.PauseState(pause);
        }

        protected override void FixedUpdate()
        {
            if (IsStarted && !IsFinished && !IsPaused && null != PlayerController)
            {

                bool isGrounded = PlayerController.CharacterController.collisionFlags == CollisionFlags.Below || !IsMinSlopeToFall();
                // Over a hole that a flying character can cross, a player who is not grounded
                // neither advances nor resets the fall timer, and vertical drift is zeroed below
                // so the player keeps its height.
                bool isHole = HoleBehindChecker();

                PlayerController.Data.TouchingFloor = isGrounded;

                if (!isGrounded && !isHole)
                {
                    // Leaving the ground must last OffsetToNotifyDie seconds, 0.1 by default,
                    // before Fall, so short bumps are ignored. The timer is reset when the
                    // ground returns.
                    OffsetBeforeNotify += Time.deltaTime;
                    if (OffsetBeforeNotify >= OffsetToNotifyDie)
                    {
                        IsStarted = false;
                        ChangeState((int)Ben10PlayerStateEnum.Fall, true);
                        OffsetBeforeNotify = 0;
                    }
                }
                else if (isGrounded)
                {
                    OffsetBeforeNotify = 0;
                }

                if (isHole)
                {
                    CurrentVerticalMovement = 0;
                }
                else
                {
                    CurrentVerticalMovement = VerticalMovement;
                }
            }
        }

        /// <summary>
        /// Speed grows by Acceleration per second and is capped at MaxSpeed. The move vector has
        /// three parts: x steers toward the lane centre, y is the vertical push chosen in
        /// FixedUpdate, and z is this frame's forward distance.
        /// </summary>
        protected override void Update()
        {
            if (IsStarted && !IsFinished && !IsPaused && null != PlayerController && null != PlayerController.CharacterController)
            {
                float deltaTime = Time.deltaTime;
                float acceleration = Acceleration * deltaTime;
                CurrentSpeed += acceleration;
                if (CurrentSpeed > MaxSpeed)
                {
                    CurrentSpeed = MaxSpeed;
                }
                float deltaSpeed = CurrentSpeed * deltaTime;

                // The lane centre is InitialXOffset + (ActualLane − 1) × TrackWidth, so lane 1
                // sits at InitialXOffset. Example: offset 0, lane 2 and width 3 give a target x of
                // 3. From x 1.5, at speed 12 and deltaTime 0.02, the step is 1.5 × 0.02 × 4 =
                // 0.12, shrinking as the gap closes.
                float x = ((PlayerController.Data.InitialXOffset + ((PlayerController.Data.ActualLane - 1) *
                       PlayerController.Data.TrackWidth)) - PlayerController.transform.position.x) * deltaTime * (CurrentSpeed / 3);
                PlayerController.CharacterController.Move(new Vector3(x, CurrentVerticalMovement, deltaSpeed));
            }
        }

        /// <summary>
        /// Returns true for a null or empty list and whenever AvoidAttack is off. With AvoidAttack
        /// on, the first Ben10DestructibleBoxController in the list decides through
        /// CanBeDestroyedWithBen; later boxes and other objects are not examined.
        /// </summary>
        public virtual bool CanBreakBoxesBySide(List<DestructibleObject> objects)
        {
            bool res = true;
            if (null != objects && objects.Count > 0)
            {
                foreach (DestructibleObject obj in objects)
                {
                    if (obj is Ben10DestructibleBoxController && PlayerController.Config.AttackConfig.AvoidAttack)
                    {
                        res = (obj as Ben10DestructibleBoxController).CanBeDestroyedWithBen;
                        break;
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// The base handling runs first; a wall run follows only when CanDoWallRun and IsSideMoving
        /// both accept the hit.
        /// </summary>
        protected override void OnCollisionActionReturn(CollisionData data)
        {
            base.OnCollisionActionReturn(data);
            if (CanDoWallRun(data) && IsSideMoving(data.HitInfo.normal))
            {
                // A normal with positive x means the touched surface faces +x, so the wall is on
                // the player's left.
                if (data.HitInfo.normal.x > 0)
                {
                    ChangeState((int)Ben10PlayerStateEnum.WallRunLeft, true);
                }
                else
                {
                    ChangeState((int)Ben10PlayerStateEnum.WallRunRight, true);
                }
            }
        }
        /// <summary>
        /// Casts a 15-unit ray down from the player controller and keeps the ModuleObject hit
        /// nearest to this transform. It reports a hole when that object has a CollisionConfig and
        /// is a HoleTriggerModuleObject. The result is true only if JumpConfig.CanFly is also set,
        /// so characters that cannot fly get false here.
        /// </summary>
        public virtual bool HoleBehindChecker()
        {
            bool holeFinded = false;
            Vector3 position = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position;
            RaycastHit[] raycasts = Physics.RaycastAll(position, Vector3.down, 15.0f);

            if (null != raycasts && raycasts.Length > 0)
            {
                float minDistance = float.MaxValue;
                ModuleObject objHitP = null;
                Vector3 pointHit = Vector3.zero;
                for (int i = 0, l = raycasts.Length; i < l; i++)
                {
                    RaycastHit rayHit = raycasts[i];
                    ModuleObject obj = GameObjectUtils.GetComponentInHierarchy<ModuleObject>(rayHit.collider.gameObject);
                    if (null != obj)
                    {
                        float distance = Vector3.Distance(rayHit.point, this.transform.position);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            objHitP = obj;
                            pointHit = rayHit.point;
                        }
                    }
                }

                if (null != objHitP && pointHit != Vector3.zero && null != objHitP.CollisionConfig)
                {
                    if (objHitP.Config.ObjectType != ModuleObjectConfig.TRIGGER || objHitP.Config.ObjectType != ModuleObjectConfig.DANGER)
                    {
                        if (objHitP is HoleTriggerModuleObject)
                        {
                            holeFinded = true;
                        }
                    }
                }
            }
            return holeFinded && PlayerController.Config.JumpConfig.CanFly;
        }
        /// <summary>
        /// The same ground ray test as in the roll state: false means floor was found within
        /// MinSlopeToFall below the current character.
        /// </summary>
        protected virtual bool IsMinSlopeToFall()
        {
            bool res = true;
            Vector3 position = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.CurrentCharacter.transform.position;
            RaycastHit[] raycasts = Physics.RaycastAll(position, Vector3.down, Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.MinSlopeToFall);
            if (null != raycasts && raycasts.Length > 0)
            {
                float minDistance = float.MaxValue;
                ModuleObject objHitP = null;
                Vector3 pointHit = Vector3.zero;
                for (int i = 0, l = raycasts.Length; i < l; i++)
                {
                    RaycastHit rayHit = raycasts[i];
                    ModuleObject obj = GameObjectUtils.GetComponentInHierarchy<ModuleObject>(rayHit.collider.gameObject);
                    if (null != obj)
                    {
                        float distance = Vector3.Distance(rayHit.point, this.transform.position);
                        if (distance < minDistance)
                        {
                            minDistance = distance;
                            objHitP = obj;
                            pointHit = rayHit.point;
                        }
                    }
                }

                if (null != objHitP && pointHit != Vector3.zero && null != objHitP.CollisionConfig)
                {
                    if (objHitP.Config.ObjectType != ModuleObjectConfig.TRIGGER && objHitP.Config.ObjectType != ModuleObjectConfig.DANGER)
                    {
                        res = false;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// float.CompareTo returns −1, 0 or 1, so the test requires the player's x to be strictly
        /// greater than enemy x − 1 and strictly less than enemy x + 1. Example: an enemy at x 2
        /// accepts player x values between 1 and 3, and a player exactly at 3 is rejected.
        /// </summary>
        public virtual bool CheckIfFrontEnemy(Transform enemyTransform)
        {
            bool res = false;
            float offset = 1.0f;
            float enemyPos = enemyTransform.position.x;
            float playerPos = PlayerController.transform.position.x;
            res = (playerPos.CompareTo(enemyPos - offset) >= 1 && !(playerPos.CompareTo(enemyPos + offset) > -1));

            return res;
        }
        /// <summary>
        /// True when the horizontal distance between the player controller and enemyPos is at most
        /// 5 units, false beyond that; y and z are ignored.
        /// </summary>
        public virtual bool CheckIfEnemieIsSoFar(Vector3 enemyPos)
        {
            bool res = true;
            float playerPos = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position.x;
            float enemyXPos = enemyPos.x;
            float offset = Mathf.Abs(enemyXPos - playerPos);

            if (offset > 5.0f)
            {
                res = false;
            }

            return res; 
        }
    }
}
