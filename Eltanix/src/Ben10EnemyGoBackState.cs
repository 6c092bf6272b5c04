using System.Collections.Generic;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Retreat state that pushes the enemy along +z each frame until Distance reaches
    /// TotalDistance, then goes to Damage if health is 0 or less, otherwise to Idle. StartActions
    /// switches on the environment detector, so obstacles hit while retreating take damage.
    /// FinishActions turns the BoxCollider back on after CheckIfPlayerPased disabled it, and
    /// reactivates the Idle and Idle2 detectors.
    /// </summary>
    public class Ben10EnemyGoBackState : EnemyGoBackState
    {
        public AnimationCurve MoveCurve;

        public float CurveHeight = 3;

        private float CurrentTime;

        protected override void StartActions()
        {
            base.StartActions();

            if ((this.EnemyController as Ben10EnemyController).EnviromentDetector != null)
                (this.EnemyController as Ben10EnemyController).EnviromentDetector.gameObject.SetActive(true);
        }

        /// <summary>
        /// Hitting the player during the retreat does nothing.
        /// </summary>
        public override void OnHitPlayer(bool applyPushIfPossible = true)
        {
            //Avoid state
        }

        protected override void FinishActions()
        {
            base.FinishActions();

            if ((this.EnemyController as Ben10EnemyController).GetComponent<BoxCollider>() != null)
            {
                (this.EnemyController as Ben10EnemyController).GetComponent<BoxCollider>().enabled = true;
            }
            Ben10EnemyDetectors ben10EnemyDetectors = (this.EnemyController as Ben10EnemyController).GetComponent<Ben10EnemyDetectors>();

            if (ben10EnemyDetectors != null)
            {
                List<EnemyStatesEnum> s = new List<EnemyStatesEnum>();
                s.Add(EnemyStatesEnum.Idle2);
                s.Add(EnemyStatesEnum.Idle);
                ben10EnemyDetectors.RestoreById(s);
            }
        }

        protected override void Update()
        {
            // BackSpeed 20 and a frame of 0.05 seconds give a step of 1 unit.
            float gap = Time.deltaTime * BackSpeed;
            CurrentTime += Time.deltaTime;

            Distance += gap;

            // The check runs before moving, so the last step may overshoot TotalDistance by up to
            // one gap.
            if (Distance >= TotalDistance)
            {
                if (EnemyController.EnemyConfig.Health <= 0)
                {
                    this.ChangeState((int)EnemyStatesEnum.Damage);
                }
                else
                {
                    this.ChangeState((int)EnemyStatesEnum.Idle);
                }
            }
            else
            {
                EnemyController.transform.position += new Vector3(0, 0, gap);
            }
        }
    }
}
