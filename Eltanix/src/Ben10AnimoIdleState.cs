/*
 * Keeps the Animo boss idle, playing its greeting sound on entry when one is set, then sends it to
 * the advance state once IdleTime has run out.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoIdleState : BossEnemyState
    {
        public float IdleTime;

        public override void StartState()
        {
            base.StartState();
            if ( ((Ben10AnimoBossController)BossController).AnimoHelloSFX !=null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(((Ben10AnimoBossController)BossController).AnimoHelloSFX);
            }

           
        }

        public virtual void Update()
        {
            if (!IsPaused)
            {
                // IdleTime counts down only while not paused.
                IdleTime -= Time.deltaTime;

                // A zero or negative IdleTime moves on at the first unpaused frame.
                if (IdleTime <= 0)
                {
                    ChangeState((int)BossStateEnum.Advance);
                }
            }
        }
    }
}
