/*
 * Front attack for the Wildvine character that shows tentacles while it runs and delays the camera
 * shake. The run, hurt and return collision actions and floor hits are overridden with empty
 * bodies, so these events do nothing in this state. Tentacles are shown before the base start and
 * hidden before the base finish. FinishState also turns off the drop attack effect when
 * MustStopMovement is set.
 */
using UnityEngine;
using System.Collections;
using ElvaLia;

namespace Eltanix
{
    public class Ben10WildvineFrontAttackEnemyPlayerState : Ben10AttackEnemyPlayerState
    {
        /// <summary>
        /// Seconds waited before the base camera shake runs, in scaled time through WaitForSeconds.
        /// </summary>
        public float DelayCameraShake;

        protected override void OnCollisionActionRun(CollisionData data)
        {

        }

        protected override void OnCollisionActionHurt(CollisionData data)
        {

        }

        protected override void OnCollisionActionReturn(CollisionData data)
        {

        }

        public override void OnHitFloor(CollisionData collisionData)
        {
        }

        protected override void StartActions()
        {
            ((Ben10WildvineGameCharacter)PlayerController.CurrentCharacter).ShowTentacles();
            base.StartActions();
        }

        protected override void EnableCameraShake()
        {
            // Runs as a coroutine on this component, so the shake follows the delay instead of
            // firing at once.
            StartCoroutine(EnableCameraShakeCoroutine());
        }

        protected IEnumerator EnableCameraShakeCoroutine()
        {
            yield return new WaitForSeconds(DelayCameraShake);
            base.EnableCameraShake();
        }

        protected override void FinishActions()
        {
            ((Ben10WildvineGameCharacter)PlayerController.CurrentCharacter).HideTentacles();
            base.FinishActions();
        }

        public override void FinishState()
        {
            // The drop attack effect is switched off only on this path, before the base finish
            // runs.
            if (MustStopMovement)
            {
                ((Ben10GameCharacter)PlayerController.CurrentCharacter).ActiveDropAttackEffect(false);
            }
            base.FinishState();
        }

    }
}
