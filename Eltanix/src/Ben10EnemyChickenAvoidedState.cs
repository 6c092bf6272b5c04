/*
 * On avoidance, plays the controller's destruction effects and then removes the enemy's
 * GameObject.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyChickenAvoidedState : EnemyAvoidedState
    {
        protected override void StartActions()
        {
            base.StartActions();

            this.EnemyController.DestroyObject();

            GameObject.Destroy(EnemyController.gameObject);
        }
    }
}
