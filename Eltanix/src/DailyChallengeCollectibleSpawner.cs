/*
 * A component whose only member, OnEnable, is empty, so it spawns nothing itself.
 */
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class DailyChallengeCollectibleSpawner : MonoBehaviour
    {
        private void OnEnable()
        {
        }
    }
}
