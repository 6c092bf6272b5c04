/*
 * Hurt reaction. StartState applies GetHurt to the controller, takes the boss data's advance
 * speed, fires the animation and plays the explosion particles. Each unpaused frame the boss
 * drifts along z while HurtTime counts down.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoHurtState : BossEnemyState
    {
        public float HurtTime;

        protected float Speed;


        private void Update()
        {
            if (!IsPaused)
            {
                float movement = Time.deltaTime * Speed;

                BossController.transform.position += new Vector3(0, 0, movement);
                HurtTime -= Time.deltaTime;
                // When the timer runs out, the boss returns to Advance if any lives remain,
                // otherwise it goes to DieAdvance. For example, with HurtTime 1.5 and 0 lives
                // left, DieAdvance follows after about 1.5 seconds of unpaused play.
                if (HurtTime <= 0)
                {
                    if (BossController.BossData.Lives > 0)
                    {
                        ChangeState((int)BossStateEnum.Advance);
                    }
                    else
                    {
                        ChangeState((int)BossStateEnum.DieAdvance);
                    }
                }
            }
        }

        public override void StartState()
        {
            base.StartState();
            BossController.GetHurt();
            Speed = BossController.BossData.AdvanceSpeed;
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);
             
            ((Ben10AnimoBossController)BossController).ExplosionParticle.Play();

            Debug.LogError("LAGARTO SE HACE DAÑO");
        }
    }
}
