/*
 * Idle state that counts IdleTime down each unpaused frame and, once it reaches zero, requests a
 * change to the Idle state.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexIdleBossState : BossEnemyState
    {
        public float IdleTime;

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                IdleTime -= Time.deltaTime;
                if (IdleTime <= 0f)
                {
                    this.ChangeState((int)BossStateEnum.Idle, true);

                }
            }
        }
    }
}
