/*
 * Keeps the boss ahead of the player along z, moving it forward each unpaused frame at a speed
 * chosen from the boss-to-player gap. StartState reads the character's run speed once, fires the
 * first animation trigger, starts the dust particles and enables the advance audio loop.
 * FinishState disables that loop before the base teardown runs.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoAdvanceState:BossEnemyState
    {
        protected float MaxDistanceToAdvance = 42;
        protected float MinDistanceToAdvance = 40;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);

            ((Ben10AnimoBossController)BossController).DustParticle.Play();
            ((Ben10AnimoBossController)BossController).AdvanceLoop.enabled = true;
        }

     

        public override void FinishState()
        {
             ((Ben10AnimoBossController)BossController).AdvanceLoop.enabled = false;
            base.FinishState();
        }

        public virtual void Update()
        {
            if (!IsPaused)
            {
                float movement = Time.deltaTime * Speed;

                float zPosPlayer = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.z;

                float zPosBoss = BossController.transform.position.z;

                // The gap is boss z minus player z, so it is positive while the boss is ahead of
                // the player.
                bool maxDistanceReached = (zPosBoss - zPosPlayer) >= MaxDistanceToAdvance;
              

                // With the defaults, a gap of 39 moves at the go-back speed and a gap of 41 at the
                // run speed. At 42 or more the boss holds still until the player closes in.
                if ((zPosBoss - zPosPlayer) <= MinDistanceToAdvance)
                {
                    movement = Time.deltaTime * BossController.BossData.GoBackSpeed;
                }
                else
                {
                    movement = Time.deltaTime * Speed;
                }

                if (!maxDistanceReached)
                {
                    BossController.transform.position += new Vector3(0, 0, movement);
                }
            }
        }
    }
}
