using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    /// <summary>
    /// Advance state that destroys its enemy once the enemy comes within DistanceToAutodestroy of
    /// the player along z.
    /// </summary>
    public class Ben10EnemyChickenAdvanceState : EnemyAdvanceState
    {
        public float DistanceToAutodestroy;

        protected bool IsActive = true;

        protected override void Update()
        {
            if (IsActive)
            { 
                base.Update();
                if (IsOnRange())
                {
                    // Clearing IsActive first means DestroyObject runs once, and base.Update stops
                    // too.
                    IsActive = false;
                    EnemyController.DestroyObject();
                }
            }
        }
        
        protected bool IsOnRange()
        {
            bool result = false;
            Vector3 enemyPos = EnemyController.transform.position;
            Vector3 ben10Pos = Ben10GameManager.Instance.PlayerManager.PlayerController.transform.position;

            // Enemy z 20 and player z 15 give 5; with DistanceToAutodestroy 5 it is in range.
            result = ((enemyPos.z - ben10Pos.z) <= DistanceToAutodestroy);

            return result;
        }
    }
}
