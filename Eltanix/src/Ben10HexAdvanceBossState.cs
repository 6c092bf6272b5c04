/*
 * Advance state for the Hex boss. StartState turns Distance from an offset into an absolute target
 * z and takes the go-back speed. Each unpaused frame moves the boss forward until it reaches that
 * z, then switches to GroundShoot.
 */
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexAdvanceBossState : BossEnemyState
    {
        public float Distance;

        protected float Speed;
        protected float ActualPosition;

        public override void StartState()
        {
            base.StartState();

            ActualPosition = BossController.gameObject.transform.position.z;
            // Distance is overwritten with the target: a boss at z 100 with Distance 20 aims for z
            // 120.
            Distance = ActualPosition + Distance;
            Speed = BossController.BossData.GoBackSpeed;
        }

        // Update is called once per frame
        public virtual void Update()
        {
            if (!IsPaused)
            {
                float movement = Time.deltaTime * Speed;
                BossController.transform.position += new Vector3(0, 0, movement);

                if (BossController.transform.position.z >= Distance)
                {
                    ChangeState((int)BossStateEnum.GroundShoot);
                }
            }
        }
    }
}
