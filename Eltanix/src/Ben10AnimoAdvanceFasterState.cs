/*
 * Each unpaused frame this boss state pushes the boss forward along +z. The speed is fixed when
 * the state starts: the boss data's go-back speed plus the current character's run speed. For
 * example, 10 + 15 gives 25 units per second.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoAdvanceFasterState : BossEnemyState
    {
        protected float Speed;

        public override void StartState()
        {
            base.StartState();
            Debug.LogError("LAGARTO AVANZA RAPIDO");
            Speed = BossController.BossData.GoBackSpeed + Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.CurrentCharacter.Config.MoveConfig.RunSpeed;
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);

        }

        public virtual void Update()
        {
            if (!IsPaused)
            {
                float movement = Time.deltaTime * Speed;

                BossController.transform.position += new Vector3(0, 0, movement);
            }
        }
    }
}
