/*
 * Jump state. It carries the boss forward at the character's run speed for JumpTime seconds, then
 * returns it to GoUp.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoJumpState : BossEnemyState
    {
        public float JumpTime;

        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Debug.LogError("LAGARTO SALTA");
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;

            // Fast characters get a shorter jump: with a run speed of 25, a JumpTime of 2 becomes
            // 1.5.
            if (Speed > 20)
            {
                JumpTime -= 0.5f;
            }
        }

        public virtual void Update()
        {
            if (!IsPaused)
            {
               // The run speed is read again every frame, so the boss follows run-speed changes
               // made during the jump.
               Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed; 
                float movement = Time.deltaTime * Speed;
                JumpTime -= Time.deltaTime;
                BossController.transform.position += new Vector3(0, 0, movement);
                if (JumpTime <= 0)
                {
                    ChangeState((int)BossStateEnum.GoUp);
                }
            }
        }
    }
}
