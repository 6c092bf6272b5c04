/*
 * Death state for the Hex boss: runs the base entry, then disables the Hex collider so the boss no
 * longer registers collisions.
 */
using ElvaLia;
using UnityEngine;

namespace Eltanix
{
    public class Ben10HexDieBossState : BossEnemyState
    {
        
        public override void StartState()
        {
            base.StartState();

          
            ((Ben10HexBossController)BossController).HexCollider.enabled = false;
          
        }
    }
}
