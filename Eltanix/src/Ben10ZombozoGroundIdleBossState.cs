/*
 * Ground idle state for Zombozo whose entry only runs the base StartState; it has no per-frame
 * logic.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10ZombozoGroundIdleBossState : BossEnemyState
    {

        public float IdleTime;
        
        public override void StartState()
        {
            base.StartState();
            
        }
    }
}
