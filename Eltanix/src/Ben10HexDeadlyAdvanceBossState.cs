/*
 * Boss state that turns off and hides the Hex collider, then moves the boss forward along z each
 * unpaused frame at the current character's configured run speed.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexDeadlyAdvanceBossState : BossEnemyState
    {

        public float AdvanceDeadlySpeed;

        protected float Speed;
        protected float ActualPosition;

        public override void StartState()
        {
            base.StartState();
            ((Ben10HexBossController)BossController).HexCollider.enabled = false;
            ((Ben10HexBossController)BossController).HexCollider.gameObject.SetActive(false);
            // Speed is read once at entry, unlike the shoot states, which reread the player's
            // current speed each frame.
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;
        }

        public virtual void Update()
        {
            if (!this.IsPaused)
            {
                float side = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(0, 0, side);

            }
        }

        /// <summary>
        /// Empty override, so hits are ignored during the advance.
        /// </summary>
        public override void OnHitTrigger()
        {

        }
    }
}
