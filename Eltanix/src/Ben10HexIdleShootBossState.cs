/*
 * Idle shooting state in which the boss, when MustMove is set, keeps moving along z at the
 * player's current speed only while its z lead over the player is below MaxDistanceToAdvance.
 * Update itself never changes state.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexIdleShootBossState : BossEnemyState
    {
        public float MaxDistanceToAdvance;

        public bool MustMove = true;
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
        }

        public override void OnHitTrigger()
        {
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
                float side = Time.deltaTime * Speed;

                float playerZ = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.transform.position.z;
                float minorZ = BossController.transform.position.z;
                // A true AllowMove means the lead is large enough and the boss stops. Example:
                // with a limit of 20, boss z 50 and player z 35, the lead is 15, AllowMove is
                // false and the boss advances.
                bool AllowMove = (minorZ - playerZ) >= this.MaxDistanceToAdvance;

                if (MustMove == true && AllowMove == false)
                {
                    BossController.transform.position += new Vector3(0, 0, side);
                }
                
            }
        }
    }
}
