/*
 * Adds x and y distance limits that gate per-state sounds.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class Ben10EnemyConfig : EnemyConfig
    {
        public float minDistanceToPlaySoundX = 6f;
        public float minDistanceToPlaySoundy = 6f;
    }
}
