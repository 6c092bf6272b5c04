/*
 * Makes the Animo boss shoot. On entry it schedules a projectile through the controller for one
 * second later and triggers the first animation. Then, on each unpaused frame, it moves forward at
 * the player's current speed until ShootingTime runs out and it switches to advancing.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10AnimoShootState : BossEnemyState
    {
        protected float Speed;
        public float ShootingTime;
        public override void StartState()
        {
            base.StartState();
            // This value is replaced by the read in Update before it is ever used for movement.
            Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
            ((Ben10AnimoBossController)BossController).InstantiateProjectiles();
            ((Ben10AnimoBossController)BossController).AnimoAnimator.SetTrigger(AnimationTriggers[0]);
            Debug.LogError("ANIMO DISPARA");

        }
        /// <summary>
        /// Hits are ignored while shooting.
        /// </summary>
        public override void OnHitTrigger()
        {
        }

        // Update is called once per frame
        public virtual void Update()
        {

            if (!IsPaused)
            {
                // Matches the player's current speed every frame while the shooting timer runs.
                Speed = Ben10GameManager.Instance.Ben10PlayerManager.PlayerController.Data.CurrentSpeed;
                // Movement scales with frame time: at speed 20 and 0.02 s per frame the boss moves
                // 0.4 units in z.
                float movement = Time.deltaTime * Speed;
               
                ShootingTime -= Time.deltaTime;

                BossController.transform.position += new Vector3(0, 0, movement);
                if (ShootingTime <=0)
                {
                    ChangeState((int)BossStateEnum.Advance);
                }
            }
        }
    }
}
