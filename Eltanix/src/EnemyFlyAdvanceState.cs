/*
 * Descending state: StartState records the player's position and takes AdvanceSpeed as FlySpeed.
 * Update then lowers the enemy until it is within 4 units above that recorded height and switches
 * to Idle.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// This class defines the parameters for a continuous advance state of an enemy
    /// </summary>
    public class EnemyFlyAdvanceState : EnemyState
    {
        public float FlyHeight = 100f;
        protected float FlySpeed;

        protected Vector3 FinalPosition;

        public override void StartState()
        {
            // The target is fixed at start, so later player movement does not change where the
            // descent ends.
            this.FinalPosition = Ben10GameManager.Instance.Ben10PlayerManager.Ben10PlayerController.transform.position;
            this.FlySpeed = this.EnemyController.EnemyConfig.AdvanceSpeed;
            base.StartState();
        }

        protected override void FinishActions()
        {
            base.FinishActions();
        }

        protected virtual void Update()
        {
            float gap = Time.deltaTime * this.FlySpeed;

            // With the player at y 0, an enemy at y 10 with a step of 1 stops at y 4 or below.
            if (EnemyController.transform.position.y <= FinalPosition.y+4)
            {
                this.ChangeState((int)EnemyStatesEnum.Idle);
            }
            else
            {
                EnemyController.transform.position += new Vector3(0, -gap, 0);
            }
        }
    }
}
