using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Prepare to attack, when the enemy is completed in the next state, attacks the player
    /// </summary>
    public class Ben10EnemyPrepareAttackSidesState : EnemyPrepareToAttackState
    {

    }
}
