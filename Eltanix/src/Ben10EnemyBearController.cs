using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyBearController : Ben10EnemyController
    {
        public override int GetActualLane()
        {
            // Example: x 7.5 gives pos 6, rounded 6, divided by 3 is 2, so lane 1.
            float pos = transform.position.x-1.5f;
            int result = Mathf.RoundToInt(pos) / 3;
            return result - 1;
        }
    }
}
