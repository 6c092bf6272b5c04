/*
 * Casts its boss to the Zombozo controller to read the greeting clip, so this state expects that
 * boss type. The countdown runs only on unpaused frames, so pausing freezes the timer.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Plays the greeting sound, if one is set, then waits IdleTime before advancing.
    /// </summary>
    public class Ben10ZombozoIdleBossState : BossEnemyState
    {
        public float IdleTime;

        public override void StartState()
        {
            base.StartState();
            if (((Ben10ZombozoBossController)BossController).HelloSFX != null)
            {
                Ben10GameManager.Instance.SoundManager.PlaySound(((Ben10ZombozoBossController)BossController).HelloSFX);
            }
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                // IdleTime is decremented in place and never reset on entry, so a later return
                // starts from whatever time is left.
                IdleTime -= Time.deltaTime;
                if (IdleTime <= 0f)
                {
                    this.ChangeState((int)BossStateEnum.Advance, true);

                }
            }
        }
    }
}
