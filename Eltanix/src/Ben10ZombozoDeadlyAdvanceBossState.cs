/*
 * Deadly advance for Zombozo: plays the deadly smoke on entry and moves the boss forward along z
 * each unpaused frame at the player controller's configured run speed, read once at entry. Hit
 * triggers are ignored by an empty override.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10ZombozoDeadlyAdvanceBossState : BossEnemyState
    {
        protected float Speed;
        protected float ActualPosition;

        public override void StartState()
        {
            base.StartState();
            ((Ben10ZombozoBossController)BossController).SmokeDeadly.Play();
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.Config.MoveConfig.RunSpeed;
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(0, 0, side);

            }
        }

        public override void OnHitTrigger()
        {
        }
    }
}
