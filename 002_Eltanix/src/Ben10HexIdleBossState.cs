using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    /// <summary>
    /// Resets Lives to 3 every time this state is entered, which undoes any earlier damage.
    /// </summary>
    public class Ben10HexIdleBossState : BossEnemyState
    {
        public float IdleTime;

        public override void StartState()
        {
            base.StartState();
            ((Ben10HexBossController)BossController).BossData.Lives = 3;
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                IdleTime -= Time.deltaTime;
                if (IdleTime <= 0f)
                {
                    // Switches to its own state id when the timer expires, so the countdown
                    // continues from whatever IdleTime has become.
                    this.ChangeState((int)BossStateEnum.Idle, true);

                }
            }
        }
    }
}
