/*
 * Advances the boss at the player's current speed. That speed is read once at StartState, stored
 * in AdvanceDeadlySpeed (replacing any inspector value) and then in Speed. OnHitTrigger is
 * overridden with an empty body, so the base hit reaction does not run in this state.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoDeadlyAdvance : BossEnemyState
    {
        public float AdvanceDeadlySpeed;
        protected float Speed;
        protected float ActualPosition;

        public override void StartState()
        {
            base.StartState();
            AdvanceDeadlySpeed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);

            ((Ben10AnimoBossController)BossController).DustParticle.Play();

            Speed = AdvanceDeadlySpeed;
        }

        // Update is called once per frame
        public virtual void Update()
        {

            if (!IsPaused)
            {
                // The boss moves forward by that speed times the frame time, e.g. 20 × 0.02 = 0.4
                // units per frame.
                float movement = Time.deltaTime * Speed;

                BossController.transform.position += new Vector3(0,0, movement);
            }
        }
        
        public override void OnHitTrigger()
        {
        }
    }
}
