/*
 * Frontal attack state that turns the enemy toward LookAtPoint while attacking, then, one second
 * after StartActions, turns it toward Vector3.back at speed. The move flag set by the delayed
 * ReturnToPosition switches Update between the two turns, and base.Update runs only in the look-at
 * branch. SetAnimationTrigger falls back to the base trigger while the player's first active state
 * is one of five listed hurt or transform states.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyAttackState : EnemyAttackState
    {
        private bool move;

        protected bool lookAttackPoint;
        private float speed = 1f;

        public float SpeedLookAttackPoint = 1;

        public override void Update()
        {
            // Unlike the side attack, StartActions keeps lookAttackPoint true, so the look-at turn
            // continues until move is set.
            if (IsStarted && !IsFinished && !IsPaused && lookAttackPoint && !move)
            {
                base.Update();

                if (EnemyObject != null)
                {
                    Quaternion rot = Quaternion.LookRotation(LookAtPoint - EnemyObject.position);
                    EnemyObject.rotation = Quaternion.Slerp(EnemyObject.rotation, rot, SpeedLookAttackPoint * Time.deltaTime);
                }
            }
            else if(move)
            {
                Quaternion rot = Quaternion.LookRotation(Vector3.back - EnemyObject.position);
                EnemyObject.rotation = Quaternion.Slerp(EnemyObject.rotation, rot, speed * Time.deltaTime);
            }
        }

        protected override void SetAnimationTrigger()
        {
            bool specialTriggersEnabled = true;
            // Only the first entry of the player's ActiveStates is checked.
            if (Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.AlienKamenHit || Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.AlienXDownHurt || Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.AlienXDownRecover || Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.AlienXStart || Singleton<PlayerManager>.Instance.PlayerController.ActiveStates[0].Id == (int)Ben10PlayerStateEnum.CurrentHurt)
            {
                specialTriggersEnabled = false;
            }
            if (AnimationTriggers != null && AnimationTriggers.Count > 0 && specialTriggersEnabled)
            {
                // The order is the reverse of the side attack: index 0 at health 1 or less, index
                // 1 otherwise.
                if (EnemyController.EnemyConfig.Health <= 1)
                {
                    EnemyController.Animator.SetTrigger(this.AnimationTriggers[0]);
                }
                else
                {
                    EnemyController.Animator.SetTrigger(this.AnimationTriggers[1]);
                }
            }
            else
            {
                base.SetAnimationTrigger();
            }
        }


        public override void StartState()
        {
            base.StartState();
            lookAttackPoint = true;
        }

        protected override void StartActions()
        {
            lookAttackPoint = true;
            move = false;
            base.StartActions();
           
            // Invoke uses the method's string name, so renaming ReturnToPosition breaks the
            // delayed switch.
            Invoke("ReturnToPosition", 1.0f);
        }

        private void ReturnToPosition()
        {
            move = true;
        }

        public override void ResetToIdle()
        {
            base.ResetToIdle();          
        }
    }
}
