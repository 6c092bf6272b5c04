/*
 * Advance state for the Zombozo boss, driven by the boss's z lead over the player. It moves at the
 * character's run speed while the lead is between 40 and 42, at GoBackSpeed when the lead is 40 or
 * less, and does not move at 42 or more. The passive variant also fires its clown buddy's first
 * animation trigger on entry.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoAdvanceBossState : BossEnemyState
    {
        protected float Speed;

        protected float MaxDistanceToAdvance = 42.0f;
        protected float MinDistanceToAdvance = 40.0f;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;
            if (BossController is Ben10ZombozoPasiveBossController)
            {
                ((Ben10ZombozoPasiveBossController)BossController).ClownBuddyAnimator.SetTrigger(AnimationTriggers[0]);
            }
        }


        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;

                float playerZ = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.z;
                float minorZ = BossController.transform.position.z;
                bool AllowMove = (minorZ - playerZ) >= this.MaxDistanceToAdvance;

                // Example: with the player at z 100 and the boss at z 139, the lead is 39 ≤ 40, so
                // this frame uses GoBackSpeed; at z 141 the run speed is used; at z 142 nothing
                // moves.
                if (minorZ - playerZ <= MinDistanceToAdvance)
                {
                    side = Time.deltaTime * BossController.BossData.GoBackSpeed;
                }
                else
                {
                    side = Time.deltaTime * Speed;
                }

                if (!AllowMove)
                {
                    BossController.transform.position += new Vector3(0, 0, side);
                }
                
            }
        }

        
    }
}
