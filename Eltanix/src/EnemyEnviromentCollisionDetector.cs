/*
 * Lets a thrown or retreating enemy damage what it hits. It applies 1 damage to a collided
 * DestructibleObject and 1 to the assigned Object on every collision.
 */
using System;
using UnityEngine;
using ElvaLia;

namespace Eltanix
{
    public class EnemyEnviromentCollisionDetector : MonoBehaviour
    {
        public DestructibleObject Object;

        private void OnCollisionEnter(Collision col)
        {
            if (col.gameObject.GetComponent<DestructibleObject>() != null)
            {
                col.gameObject.GetComponent<DestructibleObject>().GetHurt(1);
            }

            if (Object != null)
            {
                Object.GetHurt(1);
            }
        }
    }
}
