/*
 * Attack state that picks a side animation from where the enemy stands relative to the player's
 * lane, and turns the enemy during the attack. StartState raises lookAttackPoint, which lets
 * Update call base.Update and slerp the enemy toward LookAtPoint. StartActions picks AttackLane,
 * runs the base actions, lowers lookAttackPoint and schedules ReturnToPosition one second later.
 * Once move is set, Update stops calling base.Update and turns the enemy toward Vector3.back
 * instead.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyAttackSidesState : EnemyAttackState
    {
        /// <summary>
        /// Set in StartActions and read by SetAnimationTrigger to choose the trigger pair.
        /// </summary>
        public AttackLaneEnum AttackLane;
        private bool move;

        protected bool lookAttackPoint;
        private float speed = 2f;

        public float SpeedLookAttackPoint = 3;

        public override void Update()
        {
            // All five conditions must hold for the look-at turn; with both move and
            // lookAttackPoint false, as right after StartActions, Update does nothing.
            if(IsStarted && !IsFinished && !IsPaused && lookAttackPoint && !move)
            {
                base.Update();

                if(EnemyObject != null)
                {
                    Quaternion rot = Quaternion.LookRotation(LookAtPoint - EnemyObject.position);
                    EnemyObject.rotation = Quaternion.Slerp(EnemyObject.rotation, rot, SpeedLookAttackPoint * Time.deltaTime);
                }
            }
            else if (move)
            {
                if (EnemyObject != null)
                {
                    Quaternion rot = Quaternion.LookRotation(Vector3.back - EnemyObject.position);
                    EnemyObject.rotation = Quaternion.Slerp(EnemyObject.rotation, rot, speed * Time.deltaTime);
                }
            }
        }
        public override void StartState()
        {
            base.StartState();

            lookAttackPoint = true;
        }

        protected override void StartActions()
        {
            // The player's lane is read once, when actions start, so this attack keeps its lane
            // even if the player moves.
            this.AttackLane = this.GetAttackLane(Singleton<GameManager>.Instance.PlayerManager.PlayerController.Data.ActualLane);
            move = false;
            base.StartActions();

            lookAttackPoint = false;

            // Invoke finds the method by its string name, so renaming ReturnToPosition silently
            // stops the return turn.
            Invoke("ReturnToPosition", 1.0f);
        }

        protected override void SetAnimationTrigger()
        {
            if (EnemyController == null || AnimationTriggers == null || AnimationTriggers.Count == 0)
            {
                return;
            }

            if (EnemyController.Animator == null)
            {
                return;
            }

            int triggersLength = AnimationTriggers.Count;
            int triggerIndex = 0;

            // Each lane uses two adjacent slots, the higher one at health 1 or less: Front 0/1,
            // Left 2/3, Right 4/5; a Left attack at health 1 reads index 3.
            if (this.AttackLane == AttackLaneEnum.Front)
            {
                if (EnemyController.EnemyConfig.Health <= 1)
                {
                    triggerIndex = 1;
                }
                else
                {
                    triggerIndex = 0;
                }
            }
            else if (this.AttackLane == AttackLaneEnum.Left)
            {
                if (EnemyController.EnemyConfig.Health <= 1)
                {
                    triggerIndex = 3;
                }
                else
                {
                    triggerIndex = 2;
                }
            }
            else if (this.AttackLane == AttackLaneEnum.Right)
            {
                if (EnemyController.EnemyConfig.Health <= 1)
                {
                    triggerIndex = 5;
                }
                else
                {
                    triggerIndex = 4;
                }
            }

            // A list too short for the chosen index, or an empty entry, plays no trigger.
            if (triggerIndex < triggersLength)
            {
                string trigger = AnimationTriggers[triggerIndex];

                if(!string.IsNullOrEmpty(trigger))
                {
                    EnemyController.Animator.SetTrigger(trigger);
                }
            }
        }

        protected AttackLaneEnum GetAttackLane(int PlayerLane)
        {
            int actualLane = this.EnemyController.GetActualLane();

            if (actualLane == PlayerLane)
            {
                return AttackLaneEnum.Front;
            }
            // Enemy lane 0 against player lane 1 returns Right; enemy lane 2 against player lane 1
            // returns Left.
            if (actualLane < PlayerLane)
            {
                return AttackLaneEnum.Right;
            }
            if (actualLane > PlayerLane)
            {
                return AttackLaneEnum.Left;
            }

            return AttackLaneEnum.Front;
        }

        private void ReturnToPosition()
        {
            move = true;
        }
    }
}
